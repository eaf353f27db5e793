/*
 * Holds the Text component that shows one entry in a requirement list.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix;
using Sirenix.OdinInspector;

public class TG_EventEditor_RequirementListElement : MonoBehaviour
{
    public Text textUI;
}
