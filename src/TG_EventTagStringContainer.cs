using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Sirenix.OdinInspector;

public class TG_EventTagStringContainer
{
    public TG_EventTagStringContainer(string newEventTag)
    {
        eventTag = newEventTag;
    }
    public void ChangeEventTag(string newEventTag, bool valid)
    {
        eventTag = newEventTag;
        isValidString = valid;
    }
    public void SetValidString(bool valid)
    {
        isValidString = valid;
    }


    public string eventTag;
    public bool isValidString = true;
}
