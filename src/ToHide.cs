/*
 * Makes this object's material fully transparent white when it starts.
 */
using UnityEngine;

public class ToHide : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
    }
}
