/*
 * Shows current and maximum mana as text and as a fill bar. The battle resources are initialized
 * in Awake and drawn in Start. Each FixedUpdate then polls them and redraws only when either value
 * differs from the cached pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ResourcesUI : MonoBehaviour
{
	#region Serialized Properties

	[SerializeField]
	private TG_SO_BattleResources m_BattleResources;

	[Header("Mana Properties")]
	[SerializeField]
	private Text m_ManaText;
	[SerializeField]
	private Image m_ManaBar;

	#endregion Serialized Properties

	private float m_LastMana = 0;
	private float m_LastManaMax = 0;

	void Awake()
	{
		m_BattleResources.Init();
	}

	void Start()
	{
		UpdateManaBar(m_BattleResources.GetCurrentMana(), m_BattleResources.GetMaxMana());
	}

	void FixedUpdate()
	{
		if (m_LastMana != m_BattleResources.GetCurrentMana()
			|| m_LastManaMax != m_BattleResources.GetMaxMana())
		{
			UpdateManaBar(m_BattleResources.GetCurrentMana(), m_BattleResources.GetMaxMana());

			m_LastMana = m_BattleResources.GetCurrentMana();
			m_LastManaMax = m_BattleResources.GetMaxMana();
		}
	}

	public void UpdateManaBar(float currentMana, float maxMana)
	{
		string currentManaText = Mathf.FloorToInt(currentMana).ToString();
		string maxManaText = Mathf.FloorToInt(maxMana).ToString();
		m_ManaText.text = currentManaText + "/" + maxManaText;
		// The text floors both values while the bar uses the raw ratio, so 7.6 of 10 reads "7/10"
		// with the bar 0.76 full.
		m_ManaBar.fillAmount = currentMana / maxMana;
	}
}
