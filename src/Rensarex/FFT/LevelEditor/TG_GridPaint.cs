/*
 * Holds a RawImage and a Toggle set in the Inspector and hands them out read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_GridPaint : MonoBehaviour
    {
        [SerializeField] private RawImage m_RawImage = null;
        [SerializeField] private Toggle m_Toggle = null;

        public RawImage RawImage => m_RawImage;
        public Toggle Toggle => m_Toggle;
    }
}
