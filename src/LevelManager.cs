/*
 * Draws one page of 28 level buttons from the player's progress and stores each level's star
 * count. UpdateStar compares GameManager.bestlv with the page number nowlevelpage to decide, for
 * each slot, whether that level is cleared, playable or beyond reach. For cleared levels it reads
 * the stars from GetToken.starlv, indexed by zero-based level. SaveStar stores the star count of
 * GameManager.lv both in memory and in PlayerPrefs. Both managers are looked up in Start, so
 * neither method may run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    private GameManager gameManager;
    private GetToken gettoken;
    [Header("最高可挑战的关卡")]
    public int challengingLevel;
    private int currentLevelNum;
    /// <summary>
    /// Star counts by zero-based level. It holds 50 slots, so SaveStar needs GameManager.lv in the
    /// range 1 to 50.
    /// </summary>
    private int[] thestar=new int[50];
    private GameObject[] star;
    public GameObject levelPage1;
    public GameObject button_levelprefab;
    /// <summary>
    /// Buttons of the current page in slot order. UpdateStar indexes slots 0 to 27, so at least 28
    /// are needed. Child 3 of each button holds the Text with its level number, which
    /// LevelButtonEvent parses on click.
    /// </summary>
    public GameObject[] button_level;
    private Text button_leveltext;
    // Start is called before the first frame update
    void Awake()
    {
        
    }
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        gettoken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 更新星星的数量
    /// </summary>
    public void SaveStar()
    {
        // Level lv goes to index lv-1, and the PlayerPrefs key uses the same zero-based index, so
        // level 1 is saved under "star0".
        thestar[gameManager.lv-1] = gameManager.star;
        PlayerPrefs.SetInt(string.Format("star{0}", gameManager.lv-1), gameManager.star);




    }
    /// <summary>
    /// 进入页面初始化星星数
    /// </summary>
    public void UpdateStar()
    {
        Debug.Log("长度"+gameManager.bestlv+"前"+(gameManager.nowlevelpage - 1) * 28+"后" + (gameManager.nowlevelpage * 28+1));
        // Let b be bestlv-1, the number of levels below the playable one, and s be
        // (nowlevelpage-1)*28, the number of levels on earlier pages. This branch runs when at
        // least one level on this page is cleared (b > s).
        if (gameManager.bestlv-1> (gameManager.nowlevelpage - 1) * 28)
        {
            // Here b is at most nowlevelpage*28, so the last cleared level falls on this page.
            // Otherwise the whole page is cleared.
            if (gameManager.bestlv -1< gameManager.nowlevelpage * 28+1)
            {
                Debug.Log("有一半");
               
                
                for (int i=0; i < 28; i++)
                {
                    // a is the number of cleared levels on this page. For page 2 and bestlv 35, s
                    // is 28 and a is 34-28 = 6. Slots 0 to 5 (levels 29 to 34) show stars, slot 6
                    // (level 35) is playable, and slots 7 to 27 show child 4. When a is 28, no
                    // slot takes the i == a branch.
                    int a = gameManager.bestlv - 1 - (gameManager.nowlevelpage - 1) * 28;
                    if (i < a)
                    {
                       

                        // A cleared slot shows child 0, 1 or 2 for a starlv value of 1, 2 or 3 and
                        // hides child 4. Any other value leaves the button, including its number,
                        // as it was.
                        if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 1)
                        {
                           
                            button_level[i].transform.GetChild(0).gameObject.SetActive(true);
                            button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                            // (nowlevelpage-1)*28+i+1 is the one-based level number of slot i.
                            button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();

                        }
                        else if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 2)
                        {
                            button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(1).gameObject.SetActive(true);
                            button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                        }
                        else if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 3)
                        {
                            button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(2).gameObject.SetActive(true);
                            button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                            button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                        }
                    }
                    else if (i == a)
                    {
                        // The playable level shows its number with none of children 0, 1, 2 or 4.
                        button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                    }
                    else
                    {
                        // Levels past the playable one show only child 4 beside their number.
                        button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(4).gameObject.SetActive(true);
                        button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                    }

                }
              

            }
             
            else
            {
               
                Debug.Log("都有");
                // b is past the last level of this page, so every slot is cleared and is drawn
                // from its starlv value alone.
                for (int i = 0; i < 28; i++)
                {
                    if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 1)
                    {
                        button_level[i].transform.GetChild(0).gameObject.SetActive(true);
                        button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();

                    }
                    else if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 2)
                    {
                        button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(1).gameObject.SetActive(true);
                        button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                    }
                    else if (gettoken.starlv[(gameManager.nowlevelpage - 1) * 28 + i] == 3)
                    {
                        button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(2).gameObject.SetActive(true);
                        button_level[i].transform.GetChild(4).gameObject.SetActive(false);
                        button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
                    }

                }
            }
        }
       else if (gameManager.bestlv - 1 == (gameManager.nowlevelpage - 1) * 28)
        {
            // Here b equals s, so nothing on this page is cleared. Slot 0 is the playable level
            // and slots 1 to 27 show child 4, as on page 1 with bestlv 1.
            button_level[0].transform.GetChild(0).gameObject.SetActive(false);
            button_level[0].transform.GetChild(1).gameObject.SetActive(false);
            button_level[0].transform.GetChild(2).gameObject.SetActive(false);
            button_level[0].transform.GetChild(4).gameObject.SetActive(false);
            button_level[0].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + 1).ToString();
            for (int i = 1; i < 28; i++)
            {
                button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                button_level[i].transform.GetChild(4).gameObject.SetActive(true);
                button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
            }


        
        }
        else 
        {
            Debug.Log("都没有");
            // The page lies wholly past the playable level, so every slot shows child 4.
            for (int i = 0; i < 28; i++)
            {
                button_level[i].transform.GetChild(0).gameObject.SetActive(false);
                button_level[i].transform.GetChild(1).gameObject.SetActive(false);
                button_level[i].transform.GetChild(2).gameObject.SetActive(false);
                button_level[i].transform.GetChild(4).gameObject.SetActive(true);
                button_level[i].transform.GetChild(3).GetComponent<Text>().text = ((gameManager.nowlevelpage - 1) * 28 + i + 1).ToString();
            }


        }
    }

 
}
