/*
 * Plays the game's audio through three sources. audio_BGM loops the background music, audio_add
 * carries the good and unbelievable cues, and audio_source carries the countdown, win, loss, shot
 * and hit cues. Each method swaps the clip on its source and plays it, so a new cue cuts off any
 * cue still sounding on the same source. Cues on different sources overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip audio_bgm;
    public AudioClip audio_countdowm;
    public AudioClip audio_good;
    public AudioClip audio_unbelievable;
    public AudioClip audio_success;
    public AudioClip audio_loser;
    public AudioClip audio_shoot;
    public AudioClip audio_hit;
    public AudioSource audio_source;
    public AudioSource audio_add;
    public AudioSource audio_BGM;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Audio_BGM()
    {
        audio_BGM.clip = audio_bgm;
        // Only the music source is set to loop; the other clips play once.
        audio_BGM.loop = true;
        audio_BGM.Play();
    }
    public void Audio_CountDowm()
    {
        audio_source.clip = audio_countdowm;
        audio_source.Play();
    }
    public void Audio_Good()
    {
        Debug.Log("89aaa");
        audio_add.clip = audio_good;
        audio_add.Play();
    }
    public void Audio_Unbelievable()
    {
        Debug.Log("10aaa");
        audio_add.clip = audio_unbelievable;
        audio_add.Play();
    }
    public void Audio_Success()
    {
        audio_source.clip = audio_success;
        audio_source.Play();
    }
    public void Audio_Loser()
    {
        audio_source.clip = audio_loser;
        audio_source.Play();
    }
    public void Audio_Shoot()
    {
        audio_source.clip = audio_shoot;
        audio_source.Play();
    }
    public void Audio_Hit()
    {
        audio_source.clip = audio_hit;
        audio_source.Play();
    }
    public void Audio_StopBGM()
    {
        audio_BGM.clip = audio_bgm;
        audio_BGM.Stop();
    }
}
