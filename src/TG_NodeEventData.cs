/*
 * Declares a serializable class with no members.
 */
using UnityEngine;

[System.Serializable]
public class TG_NodeEventData
{
}
