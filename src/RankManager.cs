/*
 * Fills a leaderboard of up to 10 rows from the data GetToken holds. Row i is child i of rank and
 * pairs with index i of the head, username, through and starnub arrays. When there are fewer than
 * 10 entries, rows past ranknub are hidden. Each row's avatar downloads in its own coroutine, so
 * pictures can arrive after the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankManager : MonoBehaviour
{
    private GetToken getToken;
    public RawImage[] head;
    public GameObject rank;
    public Text[]username;
    public Text[] through;
    public Text[] starnub;
    public Text myrank;
    // Start is called before the first frame update
    void Start()
    {
        getToken = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GetToken>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 更新排行榜页面
    /// </summary>
    public void UpdateRank()
    {
        if (getToken.ranknub < 10)
        {
            CloseRank();
        }
        for (int i = 0; i < getToken.ranknub; i++)
        {
            rank.transform.GetChild(i).gameObject.SetActive(true);
            StartCoroutine(RankHead(getToken.rankhead[i], i));
            username[i].text= getToken.ranknickname[i];
            through[i].text= string.Format("通关数：{0}", getToken.rankthrough[i]);
            starnub[i].text = getToken.rankstar[i];
        }
        myrank.text = string.Format("当前排名：{0}", getToken.myrank);
    }

    //下载头像

   IEnumerator RankHead(string url,int nub)
    {
        // Assigns the texture only once the request is done, then disposes of the request.
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {

            head[nub].texture= www.texture;
            www.Dispose();
        }
    }

    //关闭排名
    public void CloseRank()
    {
        Debug.Log("关闭多余排名");
        for (int i = getToken.ranknub; i < 10; i++)
        {
            rank.transform.GetChild(i).gameObject.SetActive(false);




        }
    }
}
