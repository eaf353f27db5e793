// Stand-in for 2DxFX (sprite shader effects): the outline effect component; a renderer effect, so it only holds `enabled`.
using UnityEngine;

public class _2dxFX_Outline : MonoBehaviour { }
