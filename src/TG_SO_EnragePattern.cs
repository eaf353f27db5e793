/*
 * Describes a sequence of enrage chunks. Each chunk lists timer effects with a delay before
 * enraging and an enraging duration. An optional loop restarts the sequence at m_LoopStartIndex,
 * which the inspector only shows while looping is on.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_EnragePattern", menuName = "Data/Enrage/Pattern", order = 1)]
public class TG_SO_EnragePattern : ScriptableObject
{
    [Serializable]
    public class TG_EnrageChunk
    {
        /// <summary>
        /// Effects are ScriptableObject assets, so the same effect may be shared across chunks and
        /// patterns.
        /// </summary>
        public List<TG_SO_EnrageTimerEffect> m_EnrageEffects;
        public float m_TimeToEnrage = 300.0f;
        public float m_EnragingTime = 5.0f;
    }

    [SerializeField] private bool m_IsLooping = false;

    [ShowIf("m_IsLooping", true)]
    [SerializeField] private int m_LoopStartIndex = 0;

    [SerializeField] private List<TG_EnrageChunk> m_EnrageChunks = new List<TG_EnrageChunk>();

    public bool IsLooping { get => m_IsLooping; set => m_IsLooping = value; }
    public int LoopStartIndex { get => m_LoopStartIndex; set => m_LoopStartIndex = value; }
    public List<TG_EnrageChunk> EnrageChunks { get => m_EnrageChunks; set => m_EnrageChunks = value; }
}
