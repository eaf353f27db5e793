/*
 * Sets up one commander selection toggle in a toggle group: its image, its overlays and the action
 * that runs when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_CommanderButton : MonoBehaviour
{

    [SerializeField] Toggle m_Togggle;
    public Toggle Togggle { get => m_Togggle; set => m_Togggle = value; }

    [SerializeField] Image m_MainImage;
    [SerializeField] Image m_UnplayableOverlayImage;
    [SerializeField] Image m_LockedOverlayImage;

    [SerializeField] GameObject m_SelectedMarker;

    public void Init(ToggleGroup toggleGroup, System.Action buttonAction, Sprite buttonSprite, bool isPlayable, bool isUnlocked)
    {
        Togggle.group = toggleGroup;

        Togggle.onValueChanged.RemoveAllListeners();
        // The lambda ignores the new value, so buttonAction runs when the toggle turns off as well
        // as on; RemoveAllListeners keeps repeated Init calls from stacking actions.
        Togggle.onValueChanged.AddListener((bool a) =>
        {
            buttonAction.Invoke();
        });

        m_MainImage.sprite = buttonSprite;

        m_UnplayableOverlayImage.gameObject.SetActive(!isPlayable);

        // An unplayable commander shows only the unplayable overlay; isUnlocked is ignored and the
        // locked overlay stays hidden.
        if(!isPlayable)
        {
            m_LockedOverlayImage.gameObject.SetActive(false);
            return;

        }

        m_LockedOverlayImage.gameObject.SetActive(!isUnlocked);
    }

    public void InvokeButtonFunctions()
    {
        // Toggle raises onValueChanged only on a change, so this does nothing if it is already on.
        Togggle.isOn = true;
    }

}
