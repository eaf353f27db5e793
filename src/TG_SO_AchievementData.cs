/*
 * Inspector-edited asset describing one achievement: its ID, display name and description, the
 * achievement enum it maps to, and a stat type with a threshold value. The properties have private
 * setters, so other classes can only read the values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Achievement/Data", fileName = "AchievementData")]
public class TG_SO_AchievementData : ScriptableObject
{
    [Header("Identifier")]
    [SerializeField] int m_AchievementID;

    [SerializeField] string m_AchievementName;
    [SerializeField, TextArea] string m_AchievementDesc;

    [Header("Stats")]
    [SerializeField] TG_AchievementEnum m_AchievementEnum;
    [SerializeField] TG_Ach_StatEnum m_StatType;
    /// <summary>
    /// Threshold used by the database lookup. An entry with 10 matches a stat value of 10 or more.
    /// </summary>
    [SerializeField] int m_StatValue;

    public int AchievementID { get => m_AchievementID; private set => m_AchievementID = value; }
    public string AchievementName { get => m_AchievementName; private set => m_AchievementName = value; }
    public string AchievementDesc { get => m_AchievementDesc; private set => m_AchievementDesc = value; }
    public TG_AchievementEnum AchievementEnum { get => m_AchievementEnum; private set => m_AchievementEnum = value; }
    public TG_Ach_StatEnum StatType { get => m_StatType; private set => m_StatType = value; }
    public int StatValue { get => m_StatValue; private set => m_StatValue= value; }
}
