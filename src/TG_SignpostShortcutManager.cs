/*
 * Spawns a UI button for each signpost it is given. Clicking the button moves the isometric camera
 * to the position the signpost had at spawn time, which the listener captured then, so later moves
 * of the signpost are not followed.
 */
using Rensarex.FFT.IsometricCamera;
using UnityEngine;
using UnityEngine.UI;

public class TG_SignpostShortcutManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ButtonPrefab;
    [SerializeField]
    private Transform m_ButtonsHolder;

    [SerializeField]
    private TG_IsometricCamera m_IsometricCamera;

    public void SpawnSignpostShortcut(TG_Signpost signpost) {
        Vector3 signpostPos = signpost.GetPosition();

        GameObject buttonObj = GameObject.Instantiate(m_ButtonPrefab, m_ButtonsHolder, false);
        TG_SignpostShortcutButton signpostShortcutButton = buttonObj.GetComponent<TG_SignpostShortcutButton>();
        signpostShortcutButton.ShortcutButton.onClick.AddListener(() => {
            m_IsometricCamera.MoveCameraTo(signpostPos, true);
        });
    }
}
