/*
 * Copies the name of the currently loaded map into a UI text on every physics step, and leaves the
 * text alone while no map is loaded.
 */
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.UI;

public class TG_BattleMapPrinter : MonoBehaviour
{
    [SerializeField] Rensarex.FFT.LevelEditor.TG_MapLoader m_MapLoader;
    [SerializeField] Text m_MapNameText;

    private void FixedUpdate()
    {
        if (m_MapLoader.LoadedMapData != null)
            m_MapNameText.text = m_MapLoader.LoadedMapData.MapName;
    }
}
