/*
 * Makes this object's material fully transparent at start, and whenever a collider enters its
 * trigger it calls playControl.IsHitNull and clears isHit on GameManager and on Fight.
 */
using UnityEngine;
//控制背景靶透明
public class Bg_Transparent : MonoBehaviour
{
    PlayControl playControl;
    GameManager gameManager;
    Fight fight;
    void Start()
    {
        playControl = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayControl>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        fight = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Fight>();
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0);
    }
    void OnTriggerEnter(Collider collider)
    {
        playControl.IsHitNull();
        gameManager.isHit = false;
        fight.isHit = false;
    }
}
