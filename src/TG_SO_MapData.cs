/*
 * Asset wrapper that lets map data from the level editor types be stored and picked as a
 * ScriptableObject.
 */
using Rensarex.FFT.LevelEditor;
using UnityEngine;

[CreateAssetMenu(fileName = "MapData", menuName = "Data/Map Data")]
public class TG_SO_MapData : ScriptableObject
{
    [SerializeField] private TG_MapData m_MapData = new TG_MapData();

    public TG_MapData MapData { get => m_MapData; private set => m_MapData = value; }
}
