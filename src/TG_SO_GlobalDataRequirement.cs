/*
 * Base requirement asset: by default the check passes and its text is empty; subclasses can
 * override both.
 */
using UnityEngine;

public class TG_SO_GlobalDataRequirement : ScriptableObject
{
    public virtual bool CheckRequirement()
    {
        return true;
    }

    public virtual string GetRequirementText()
    {
        return "";
    }
}
