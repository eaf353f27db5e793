/*
 * Stores one biome value and shows its enum name as the toggle's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle : MonoBehaviour
{
    [SerializeField]
    public Text toggleNameText = null;

    [SerializeField]
    public Toggle toggle = null;

    public TG_Biome.Biome assignedBiome;

    public void Init(TG_Biome.Biome biome)
    {
        assignedBiome = biome;
        toggleNameText.text = biome.ToString();
    }
}
