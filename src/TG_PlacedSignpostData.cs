/*
 * Serializable record of one placed signpost: its ID, the grid indexes it covers, its direction
 * data and its world angle. Unity serializes the private fields, and the properties give plain
 * read and write access to them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_PlacedSignpostData
{
	[SerializeField]
	private string m_ID;

	[SerializeField]
	private int[] m_SignpostGridIndexes;

	/// <summary>
	/// The getter hands out this stored list itself, so adding or removing entries through
	/// DirectionDataList changes the record.
	/// </summary>
	[SerializeField]
	private List<TG_DirectionData> m_DirectionDataList = new List<TG_DirectionData>();

	[SerializeField]
	private Vector3 m_WorldAngle;

	public string ID
	{
		get => m_ID;
		set => m_ID = value;
	}
	public int[] SignpostGridIndexes
	{
		get => m_SignpostGridIndexes;
		set => m_SignpostGridIndexes = value;
	}
	public List<TG_DirectionData> DirectionDataList
	{
		get => m_DirectionDataList;
		set => m_DirectionDataList = value;
	}
	public Vector3 WorldAngle
	{
		get => m_WorldAngle;
		set => m_WorldAngle = value;
	}
}
