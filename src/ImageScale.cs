using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageScale : MonoBehaviour
{
    /// <summary>
    /// Scale-up holds the image 0.1 larger for its half second; scale-down brings it back to 1.
    /// </summary>
    bool isscaleup = false;
    bool isscaledown = false;

    // Start is called before the first frame update
    void Start()
    {
        
        StartCoroutine(ScaleUp());
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isscaleup)
        {
            transform.GetComponent<RectTransform>().localScale = Vector3.one * 1.1f;
        }
        if (isscaledown)
        {
            transform.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }
    public void ScaleControl()
    {

        StartCoroutine(ScaleUp());
    }



    /// <summary>
    /// Grows the image for 0.5 s, then hands over to ScaleDown for another 0.5 s.
    /// </summary>
    IEnumerator ScaleUp()
    {
        isscaleup = true;
        yield return new WaitForSeconds(0.5f);
        isscaleup = false;
        StartCoroutine(ScaleDown());
    }

    IEnumerator ScaleDown()
    {
        isscaledown = true;
        yield return new WaitForSeconds(0.5f);
        isscaledown = false;
    }
}
