/*
 * Plays a sprite array on the required Image, one frame per playTimeInterval seconds; Play and
 * Stop reset elapsed time. Without looping, playback stops after the last frame and that frame
 * stays shown.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent (typeof(Image))]
public class FrameAnimtion3D : MonoBehaviour {
	public float playTimeInterval = 0.2f;
	public Sprite[] animSprite;

	public bool isPlayOnLoad = true;
	public bool isLoop = false;

	// 当前已播放的时间  
	private float playTime = 0.0f;
	private bool isPlaying = false;

	private Image animImg;

	void Start () {
		animImg = this.GetComponent<Image> ();
		if (isPlayOnLoad == true) {
			isPlaying = true;
		}
	}

	public void Play() {
		isPlaying = true;
		playTime = 0.0f;
	}

	public void Stop() {
		isPlaying = false;
		playTime = 0.0f;
	}

	public void ReStart() {
		isPlaying = false;
		playTime = 0.0f;
		// 设置为起始图  
		animImg.sprite = animSprite[0];
	}

	void Update () {
		// 如果没有在播放则不进行任何处理  
		if (isPlaying == false) {
			return;
		}
		playTime += Time.deltaTime;
		// For example, an interval of 0.2 and 0.45 seconds elapsed gives frame 2; looping
		// subtracts one full cycle, so the timing stays continuous.
		int index = (int)(playTime / playTimeInterval);
		if (index >= animSprite.Length) {
			if (isLoop == true) {
				// 重置  
				index -= animSprite.Length;
				playTime -= animSprite.Length * playTimeInterval;
			} else {
				Stop ();
			}
		} else {
			animImg.sprite = animSprite [index];
		}
	}
}
