/*
 * Drives a unit's world-space UI. It picks the health bar sprite by allegiance and scales the
 * bar's fill from current and max health, hiding the bar when health reaches zero. It toggles the
 * charm and dead marker icons and hands out buff icons from a fixed pool, where an inactive icon
 * counts as free. Missing image or icon references are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_UnitUI : TG_WorldObjectUI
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

    [Header("Spell Marker Icons")]
    [SerializeField]
    private GameObject m_CharmIcon = default;
    [SerializeField]
    private GameObject m_DeadIcon = default;

    [Header("Buff Icons")]
    [SerializeField]
    private List<TG_BuffIcon> m_BuffIcons = new List<TG_BuffIcon>();

    [Header("Text Spawner")]
    [SerializeField]
    private TG_TextSpawner m_TextSpawner = default;

    public TG_TextSpawner TextSpawner
    {
        get { return m_TextSpawner; }
        set { m_TextSpawner = value; }
    }

    public void SetHealtBarImageBasedOnAllegiance(TG_Allegiance allegiance)
    {
        if (!m_HealthImage) return;
        // Any allegiance other than PLAYER or ENEMY gets the third sprite.
        switch (allegiance)
        {
            case TG_Allegiance.PLAYER:
                m_HealthImage.sprite = m_PlayerHpSprite;
                break;
            case TG_Allegiance.ENEMY:
                m_HealthImage.sprite = m_EnemyHpSprite;
                break;
            default:
                m_HealthImage.sprite = m_OtherHpSprite;
                break;
        }
    }

    public void UpdateHealthBar(float current, float max)
    {
        if (!m_HealthImage) return;
        // Negative health is clamped to zero. A max of zero or less gives 0, which hides the bar
        // instead of dividing by zero. For example, current 30 and max 120 give a fill of 0.25.
        current = Mathf.Max(0f, current);
        float healthPercent = max > 0f ? (current / max) : 0f;

        // The parent is toggled so the bar's frame hides along with its fill. Without a parent,
        // the image itself is toggled.
        GameObject parentGO = m_HealthImage.transform.parent ? m_HealthImage.transform.parent.gameObject : m_HealthImage.gameObject;

        if (healthPercent <= 0f)
        {
            if (parentGO.activeInHierarchy)
            {
                parentGO.SetActive(false);
            }
        }
        else
        {
            if (!parentGO.activeSelf)
            {
                parentGO.SetActive(true);
            }

            m_HealthImage.fillAmount = healthPercent;
        }
    }

    public void SetCharmIconVisibility(bool value)
    {
        if (m_CharmIcon) m_CharmIcon.SetActive(value);
    }

    public void SetDeadIconVisibility(bool value)
    {
        if (m_DeadIcon) m_DeadIcon.SetActive(value);
    }

    /// <summary>
    /// Return a buff icon that is not showing any buff yet, or null when all are used.
    /// </summary>
    public TG_BuffIcon GetFreeBuffIcon()
    {
        for (int i = 0; i < m_BuffIcons.Count; i++)
        {
            // The GameObject's active state is the only in-use flag, so callers must activate the
            // returned icon to claim it. Otherwise the next call returns the same icon.
            if (m_BuffIcons[i] && !m_BuffIcons[i].gameObject.activeSelf)
            {
                return m_BuffIcons[i];
            }
        }
        return null;
    }

    public override void ResetUI()
    {
        SetCharmIconVisibility(false);
        SetDeadIconVisibility(false);
        // Deactivating every icon makes the whole pool free again before the base reset runs.
        for (int i = 0; i < m_BuffIcons.Count; i++)
        {
            if (m_BuffIcons[i]) m_BuffIcons[i].gameObject.SetActive(false);
        }
        base.ResetUI();
    }
}
