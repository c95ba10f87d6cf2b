/*
 * Declares no members; the scene only attaches it to the GameManager object.
 */
using UnityEngine;

public class Intersititial : MonoBehaviour
{
}
