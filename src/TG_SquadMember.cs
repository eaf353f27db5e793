/*
 * Serializable entry pairing a unit data asset with a count and caching the unit's head sprite and
 * name, shown in the inspector through Odin attributes.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using Rensarex.FFT;

[Serializable]
public class TG_SquadMember
{
    [BoxGroup("Split/INFO"), HorizontalGroup("Split"), LabelWidth(64), OnValueChanged("ChangeIcon")]
    public TG_SO_UnitData m_UnitData = null;

    [BoxGroup("Split/INFO"), HorizontalGroup("Split"), LabelWidth(64)]
    public int m_Count = 0;

    [SerializeField, ReadOnly, HorizontalGroup("Split", 58), PreviewField(Height = 58), HideLabel, PropertyOrder(-1)]
    private Sprite m_Icon = null;

    private string m_UnitName = "";

    /// <summary>
    /// Reads HeadSprite and UnitName immediately, so unitData must be non-null.
    /// </summary>
    public TG_SquadMember(TG_SO_UnitData m_UnitData, int m_Count)
    {
        this.m_UnitData = m_UnitData;
        this.m_Count = m_Count;

        m_Icon = m_UnitData.HeadSprite;
        m_UnitName = m_UnitData.UnitName;
    }

    /// <summary>
    /// Runs through OnValueChanged when m_UnitData is edited, refreshing both cached values.
    /// </summary>
    private void ChangeIcon()
    {
        m_Icon = m_UnitData.HeadSprite;
        m_UnitName = m_UnitData.UnitName;
    }
}
