/*
 * Serializable tutorial page: a sprite, a localization id and its text.
 */
using UnityEngine;

[System.Serializable]
public class TG_BattleTutorialData
{
    public Sprite m_TutorialSprite;
    public string m_LocalizationID;
    [TextArea] public string m_TutorialText;
}
