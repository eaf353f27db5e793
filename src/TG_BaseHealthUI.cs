/*
 * Shows a base's icon, a "current/max" health text and a fill bar; Init sets the sprite and then
 * calls UpdateHealth, which can be called again whenever health changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_BaseHealthUI : MonoBehaviour
{
    [SerializeField] Image m_IconImage;
    [SerializeField] Text m_HealthText;
    [SerializeField] Image m_HealthBar;

    public void Init(Sprite baseSprite, float currentHealth, float maxHealth)
    {
        if (baseSprite) { m_IconImage.sprite = baseSprite; }
        UpdateHealth(currentHealth, maxHealth);
    }

    public void UpdateHealth(float currentHealth, float maxHealth)
    {
        m_HealthText.text = currentHealth.ToString() + "/" + maxHealth.ToString();
        // Example: 30 of 120 gives the text "30/120" and a fill of 0.25; maxHealth must be above
        // zero to give a usable fraction.
        m_HealthBar.fillAmount = currentHealth / maxHealth;
    }
}
