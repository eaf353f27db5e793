/*
 * The abstract base for buff effect assets. Each subclass provides StartEffect, UpdateEffect and
 * EndEffect for a unit, and the base stores a serialized update tick value and a name string.
 */
using UnityEngine;

public abstract class TG_SO_BuffEffect : ScriptableObject
{
    [SerializeField]
    private float m_UpdateTick;

    /// <summary>
    /// Readable by anyone, but only subclasses can change it from code.
    /// </summary>
    public float UpdateTick
    {
        get { return m_UpdateTick; }
        protected set { m_UpdateTick = value; }
    }

    [SerializeField]
    private string newScriptableObjectName;

    public string NewScriptableObjectName
    {
        get { return newScriptableObjectName; }
        set { newScriptableObjectName = value; }
    }

    public abstract void StartEffect(TG_Unit unit);
    public abstract void UpdateEffect(TG_Unit unit);
    public abstract void EndEffect(TG_Unit unit);
}
