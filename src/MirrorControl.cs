/*
 * Marks a mirror-view button as clicked: pointer down and pointer enter set playControl.isClick,
 * all four handlers log the object's name, and each calls the EventTrigger base so any triggers
 * set up on it still fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 镜子选择对镜时的射击控制
/// </summary>
public class MirrorControl : EventTrigger
{
    private PlayControl playControl;
    private void Start()
    {
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        playControl.isClick = true;
        base.OnPointerDown(eventData);
        Debug.Log("按下" + gameObject.name);

    }
    /// <summary>
    /// Pointer up and exit leave isClick as it is; nothing in this class clears it.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        

        base.OnPointerUp(eventData);
        Debug.Log("抬起" + gameObject.name);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
       
        base.OnPointerExit(eventData);
        Debug.Log("离开" + gameObject.name);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        playControl.isClick = true;
        base.OnPointerEnter(eventData);
        Debug.Log("进入" + gameObject.name);

    }

}
