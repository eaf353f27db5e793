/*
 * Empty MonoBehaviour, marked obsolete, for selecting buildings.
 */
using System;
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using MyTools;

[Obsolete("Player no longer can select other building")]
public class TG_BuildingSelector : MonoBehaviour
{
}
