/*
 * An empty component with no members; the scene adds it to GameManager.
 */
using UnityEngine;

public class Example : MonoBehaviour
{
}
