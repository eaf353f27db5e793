/*
 * Drives a building's world-space overlay. It picks health-bar and icon sprites by allegiance,
 * fills or hides the health bar from current and maximum health, toggles a capture notification,
 * and exposes a text spawner for other code to use.
 */
using DG.Tweening;
using MyTools;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_BuildingUI : TG_WorldObjectUI
{
    [Header("Healthbar UI")]
    [SerializeField]
    private Image m_HealthImage = default;
    [SerializeField]
    private Sprite m_PlayerHpSprite = default;
    [SerializeField]
    private Sprite m_EnemyHpSprite = default;
    [SerializeField]
    private Sprite m_OtherHpSprite = default;

    [Header("Healthbar UI")]
    [SerializeField]
    private Image m_IconImage = default;
    [SerializeField]
    private Sprite m_PlayerIconSprite = default;
    [SerializeField]
    private Sprite m_EnemyIconSprite = default;
    [SerializeField]
    private Sprite m_OtherIconSprite = default;

    [Header("Notif UI")]
    [SerializeField]
    private GameObject m_NotifGo = default;

    [Header("Text Spawner")]
    [SerializeField]
    private TG_TextSpawner m_TextSpawner = default;

    public TG_TextSpawner TextSpawner
    {
        get
        {
            return m_TextSpawner;
        }
        set
        {
            m_TextSpawner = value;
        }
    }

    /// <summary>
    /// PLAYER and ENEMY get their own sprite pair; any other allegiance falls to the default pair.
    /// </summary>
    public void SetHealtBarImageBasedOnAllegiance(TG_Allegiance allegiance)
    {
        switch (allegiance)
        {
            case TG_Allegiance.PLAYER:
                m_HealthImage.sprite = m_PlayerHpSprite;

                m_IconImage.sprite = m_PlayerIconSprite;
                break;
            case TG_Allegiance.ENEMY:
                m_HealthImage.sprite = m_EnemyHpSprite;

                m_IconImage.sprite = m_EnemyIconSprite;
                break;
            default:
                m_HealthImage.sprite = m_OtherHpSprite;

                m_IconImage.sprite = m_OtherIconSprite;
                break;
        }
    }

    /// <summary>
    /// Negative health is clamped to 0 first. At 0 or below, the bar's parent object is hidden;
    /// otherwise the fill is the fraction current/max, so 30 of 120 fills a quarter of the bar.
    /// </summary>
    public void UpdateHealthBar(float current, float max)
    {
        current = Mathf.Max(0f, current);
        float healthPercent = (current / max);

        GameObject parentGO = m_HealthImage.transform.parent.gameObject;

        if (healthPercent <= 0f)
        {
            // Checking the active state first means SetActive is called only when the visibility
            // actually changes.
            if (parentGO.activeInHierarchy)
            {
                parentGO.SetActive(false);
            }
        }
        else
        {
            if (!parentGO.activeInHierarchy)
            {
                parentGO.SetActive(true);
            }

            m_HealthImage.fillAmount = healthPercent;
        }
    }

    /// <summary>
    /// The icon is reset to the player sprite whether the notification is shown or hidden.
    /// </summary>
    public void SetCaptureNotifVisibility(bool value)
    {
        m_NotifGo.SetActive(value);

        m_IconImage.sprite = m_PlayerIconSprite;
    }
}
