/*
 * Serializable pair of a spell asset and a remaining-use counter, both set by the constructor.
 * Both properties have public setters, and nothing in this class changes the counter after
 * construction.
 */
using UnityEngine;

/// <summary>
/// Special data when the spell is in the game
/// </summary>
[System.Serializable]
public class TG_SpellInGameData
{
	[SerializeField]
	private TG_SO_SpellData m_SpellData;
	[SerializeField]
	private int m_CurrentSpellUsageRemaining;

	public TG_SO_SpellData SpellData { get => m_SpellData; set => m_SpellData = value; }
	public int CurrentSpellUsageRemaining { get => m_CurrentSpellUsageRemaining; set => m_CurrentSpellUsageRemaining = value; }

	public TG_SpellInGameData(TG_SO_SpellData spellData, int spellAmount)
	{
		SpellData = spellData;
		CurrentSpellUsageRemaining = spellAmount;
	}
}
