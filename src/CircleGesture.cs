/*
 * Holds a target object and a circle count, which defaults to 1, and has no behaviour of its own.
 */
using UnityEngine;

public class CircleGesture : MonoBehaviour
{
    public GameObject targetCheatObject;
    public int numOfCirclesToShow = 1;

    public void Awake()
    {
    }
}
