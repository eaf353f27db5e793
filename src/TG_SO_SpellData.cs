/*
 * Card data asset for a spell: its effects, the targeting rules a cast point must pass, its visual
 * and sound assets, and its upgrade tree. Casting runs every effect at one point. Targeting asks
 * every rule, and the spell's radius is the largest effect radius. The Odin attributes only
 * arrange fields in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "SpellData", menuName = "Data/Spell/Container")]
public class TG_SO_SpellData : TG_SO_CardData
{
    [BoxGroup("SpellData")]
    [BoxGroup("SpellData/Properties")]
    [SerializeField] private bool m_IsDamagingSpell;

    [BoxGroup("SpellData/Effect")]
    [SerializeField] private List<TG_SO_SpellEffect> m_SpellEffects;
    
    [BoxGroup("SpellData/Targeting")]
    [SerializeField] private List<TG_SO_SpellTargeting> m_SpellTargetings;

    [BoxGroup("SpellData/Vfx")]
    [SerializeField] private GameObject m_MagicCirclePrefab;
    [BoxGroup("SpellData/Vfx")]
    [SerializeField] private GameObject m_VisualEffectPrefab;

    [BoxGroup("SpellData/Sfx")]
    [SerializeField] private AudioClip m_SpellSfx;
    
    [BoxGroup("SpellData/SPELL TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_SpellData> m_SpellUpgradeFrom;
    
    [BoxGroup("SpellData/SPELL TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_SpellData> m_SpellUpgradeChoiceData;

    public List<TG_SO_SpellEffect> SpellEffects        { get => m_SpellEffects;          set => m_SpellEffects = value; }
    public List<TG_SO_SpellTargeting> SpellTargetings  { get => m_SpellTargetings;       set => m_SpellTargetings = value; }
    public GameObject MagicCirclePrefab                { get => m_MagicCirclePrefab;     set => m_MagicCirclePrefab = value; }
    public GameObject VisualEffectPrefab               { get => m_VisualEffectPrefab;          }
    public AudioClip SpellSfx                          { get => m_SpellSfx;                    private set => m_SpellSfx = value; }
    public List<TG_SO_SpellData> SpellUpgradeFrom      { get => m_SpellUpgradeFrom;      set => m_SpellUpgradeFrom = value; }
    public List<TG_SO_SpellData> SpellUpgradeChoiceData { get => m_SpellUpgradeChoiceData; set => m_SpellUpgradeChoiceData = value; }
    public bool IsDamagingSpell                        { get => m_IsDamagingSpell;       set => m_IsDamagingSpell = value; }

    public void ActivateSpell(Vector3 spawnPoint)
    {
        // Effects run in list order at the same point, and each one decides what to spawn or
        // affect.
        for (int i = 0; i < SpellEffects.Count; ++i)
        {
            SpellEffects[i].InvokeEffect(spawnPoint);
        }
    }

    public void MarkTargetInRadius(Vector3 spellPosition)
    {
        // Only the first effect marks targets; an empty list marks nothing.
        if(SpellEffects.Count > 0)
        {
            SpellEffects[0].MarkTargetsInRadius(spellPosition);
        }
    }

    public float GetSpellRadius()
    {
        // Starting at zero means an empty list returns 0 and negative radii never win; e.g. effect
        // radii 2, 3.4 and 1 give 3.4.
        float radius = 0;
        for(int i =0; i < SpellEffects.Count; ++i)
        {
            if (SpellEffects[i].GetRadius() > radius)
            {
                radius = SpellEffects[i].GetRadius();
            }
        }
        return radius;
    }

    public int GetSpellWorldMapCost() { return ShopCost; }

    public List<TG_SO_SpellData> GetUpgradeChoices()
    {
        // Callers get null, not an empty list, when the spell has no upgrade choices.
        if (SpellUpgradeChoiceData.Count <= 0)
            return null;
        return SpellUpgradeChoiceData;
    }

    public bool IsPointTargetable(Vector3 hitPoint)
    {
        bool result = true;
        // Every rule is evaluated even after one fails, because rules such as the grid-marker ones
        // register buildings and draw markers while they check.
        for(int i =0; i < SpellTargetings.Count; ++i)
        {
            if(!SpellTargetings[i].IsPointTargetable(hitPoint))
            {
                result = false;
            }
        }

        if (!result)
            return false;
        return true;
    }
}
