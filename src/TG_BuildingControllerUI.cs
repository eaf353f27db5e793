/*
 * Empty MonoBehaviour, marked obsolete, for building selection.
 */
using MyTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("Player no longer can select other building")]
public class TG_BuildingControllerUI : MonoBehaviour
{
}
