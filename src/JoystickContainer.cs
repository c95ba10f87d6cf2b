/*
 * Turns touches on a UI joystick into an aiming direction. OnDrag stores a vector of length at
 * most 1 in InputDirection, which MoveCamera reads each frame, and moves the knob image. Pressing
 * also lifts the arrow, and releasing centres the stick and fires through PlayControl.Shoot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 摇杆的控制
/// </summary>
public class JoystickContainer : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private PlayControl playcontrol;
    private Image jsContainer;
    private Image joystick;
    public Vector3 InputDirection;

    private void Start()
    {
        playcontrol = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        jsContainer = GetComponent<Image>();
        joystick = transform.GetChild(0).GetComponent<Image>();
        InputDirection = Vector3.zero;
    }


    public void OnDrag(PointerEventData ped)
    {
        Vector2 position = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(jsContainer.rectTransform, ped.position, ped.pressEventCamera, out position);
        position.x /= jsContainer.rectTransform.sizeDelta.x;
        position.y /= jsContainer.rectTransform.sizeDelta.y;
        // The pivot sets the local range: with pivot 0, a point 225 into a 300-wide container
        // gives 0.75 × 2 - 1 = 0.5, and with pivot 1 the range -1 to 0 is mapped by ×2 + 1.
        float x = jsContainer.rectTransform.pivot.x == 1f ? position.x * 2 + 1 : position.x * 2 - 1;
        float y = jsContainer.rectTransform.pivot.y == 1f ? position.y * 2 + 1 : position.y * 2 - 1;
        InputDirection = new Vector3(x, y, 0);
        InputDirection = InputDirection.magnitude > 1 ? InputDirection.normalized : InputDirection;
        // The knob moves at most a third of the container size, so full right input on a 300-wide
        // container puts it 100 to the right.
        joystick.rectTransform.anchoredPosition = new Vector3(InputDirection.x * (jsContainer.rectTransform.sizeDelta.x / 3), InputDirection.y * jsContainer.rectTransform.sizeDelta.y / 3);
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // OnDrag runs first so InputDirection is set before the arrow is lifted.
        OnDrag(ped);
        playcontrol.isLiftArrow = true;
        playcontrol.LiftArrow();
    }

    public void OnPointerUp(PointerEventData ped)
    {
        InputDirection = Vector3.zero;
        joystick.rectTransform.anchoredPosition = Vector3.zero;
        playcontrol.Shoot();
    }
}
