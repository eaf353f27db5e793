/*
 * Holds inspector-assigned references to a slot panel's deck group, relic group and scroll view,
 * and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class TG_SlotPanel : MonoBehaviour
{
    #region FIELDS AND PROPERTIES

    [Header("Transform Group")]
    [SerializeField] public Transform deckGroup;
    [SerializeField] public Transform relicGroup;
    [Space(5)]
    [SerializeField] public ScrollRect scrollRect;
    #endregion
}
