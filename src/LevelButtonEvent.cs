/*
 * Starts a level when its button is clicked. The level number is parsed from the Text on the
 * button's child at index 3 and passed to GameManager.GameStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonEvent : MonoBehaviour
{

    private GameManager gameManager;
    private int lv;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        
    }

    //点击请求条件是否满足

    public void OnClick()
    {
        lv = int.Parse(transform.GetChild(3).GetComponent<Text>().text);
       gameManager.GameStart(lv);
        Debug.Log(lv);
    }


}
