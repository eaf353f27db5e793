/*
 * Holds the brush settings panel: a slope intensity slider, and a pair of min/max random-height
 * sliders with an on/off toggle. Init sets the slider ranges and starting values from the
 * serialized limits and attaches listeners that keep the labels current. Other code reads the
 * settings through SlopeIntensity, RandomSlider and IsUsingRandomHeight. Init must run first, or
 * the sliders keep whatever range the scene gave them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_BrushIntensityUI : MonoBehaviour
    {
        [SerializeField] private GameObject m_IntensityHolder = null;

        [Header("Slope Intensity")]
        [SerializeField] private Slider m_SlopeIntensitySlider = null;
        [SerializeField] private Text m_SlopeIntensityText = null;
        /// <summary>
        /// This is the slope slider's range. The default of 0.5 must lie inside it, or the Slider
        /// clamps the starting value.
        /// </summary>
        [SerializeField] private TG_MinMax m_SlopeIntensityLimit = new TG_MinMax(0.1f, 1f);
        [SerializeField] private float m_DefaultSlopeIntensity = 0.5f;

        [Header("Random Height")]
        [SerializeField] private Toggle m_RandomHeightToggle = null;
        [SerializeField] private Slider m_RandomMinSlider = null;
        [SerializeField] private Slider m_RandomMaxSlider = null;
        [SerializeField] private Text m_RandomHeightText = null;
        [SerializeField] private TG_MinMax m_RandomHeightLimit = new TG_MinMax(0f, 1f);

        // height changes are a fraction of the grid size
        public float SlopeIntensity => m_SlopeIntensitySlider.value;
        /// <summary>
        /// Built anew on each read from the two current slider values; the listeners in Init keep
        /// min no greater than max.
        /// </summary>
        public TG_MinMax RandomSlider => new TG_MinMax(m_RandomMinSlider.value, m_RandomMaxSlider.value);

        public void Init()
        {
            m_SlopeIntensitySlider.minValue = m_SlopeIntensityLimit.minValue;
            m_SlopeIntensitySlider.maxValue = m_SlopeIntensityLimit.maxValue;
            m_SlopeIntensitySlider.value = m_DefaultSlopeIntensity;
            // The parameterless delegate ignores the slider's float argument and just refreshes
            // both labels.
            m_SlopeIntensitySlider.onValueChanged.AddListener(delegate { UpdateTexts(); });

            // Both random sliders share one range, so either one can always be pushed to the
            // other's value.
            m_RandomMinSlider.minValue = m_RandomMaxSlider.minValue = m_RandomHeightLimit.minValue;
            m_RandomMinSlider.maxValue = m_RandomMaxSlider.maxValue = m_RandomHeightLimit.maxValue;
            m_RandomMinSlider.value = m_RandomHeightLimit.minValue;
            m_RandomMaxSlider.value = m_RandomHeightLimit.maxValue;

            // keep min <= max
            m_RandomMinSlider.onValueChanged.AddListener((float value) =>
            {
                // Dragging min past max pulls max up. For example, min 0.7 with max 0.5 sets max
                // to 0.7. That change fires max's own listener, which finds 0.7 not below 0.7 and
                // only refreshes the labels.
                if (value > m_RandomMaxSlider.value) m_RandomMaxSlider.value = value;
                UpdateTexts();
            });
            m_RandomMaxSlider.onValueChanged.AddListener((float value) =>
            {
                if (value < m_RandomMinSlider.value) m_RandomMinSlider.value = value;
                UpdateTexts();
            });

            // Random height starts off each time Init runs, whatever state the toggle had in the
            // scene.
            m_RandomHeightToggle.isOn = false;
            // The random sliders got their values before their listeners existed, so the labels
            // are filled once here.
            UpdateTexts();
        }

        public void Show()
        {
            m_IntensityHolder.SetActive(true);
        }

        public void Hide()
        {
            m_IntensityHolder.SetActive(false);
        }

        public bool IsUsingRandomHeight()
        {
            return m_RandomHeightToggle.isOn;
        }

        private void UpdateTexts()
        {
            // Either label may be left unassigned; a missing one is skipped.
            if (m_SlopeIntensityText) m_SlopeIntensityText.text = "INTENSITY : " + SlopeIntensity.ToString("0.00");
            if (m_RandomHeightText) m_RandomHeightText.text = "RANDOM : " + m_RandomMinSlider.value.ToString("0.00") + " - " + m_RandomMaxSlider.value.ToString("0.00");
        }
    }
}
