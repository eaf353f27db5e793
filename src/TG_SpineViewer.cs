/*
 * Turns the portrait view on and off. Enable activates the viewer and its camera, and activates
 * the skeleton holder only when a skeleton data asset is set. Disable turns off the camera and the
 * holder but leaves the viewer object itself active.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Off-screen camera rendering an animated Spine portrait into a render texture shown by a RawImage.
/// </summary>
public class TG_SpineViewer : MonoBehaviour
{
    [SerializeField] private Camera m_Camera; public Camera Camera { get { return m_Camera; } set { m_Camera = value; } }
    [SerializeField] private GameObject m_SkeletonHolder;
    [SerializeField] private SkeletonDataAsset m_SkeletonDataAsset; public SkeletonDataAsset SkeletonDataAsset { get { return m_SkeletonDataAsset; } private set { m_SkeletonDataAsset = value; } }

    public void ChangeSkeletonDataAsset(SkeletonDataAsset skeletonDataAsset)
    {
        // Only stores the asset; Enable reads it to decide whether to show the holder.
        SkeletonDataAsset = skeletonDataAsset;
    }

    public void Enable()
    {
        gameObject.SetActive(true);
        if (m_Camera != null) m_Camera.gameObject.SetActive(true);
        if (m_SkeletonHolder != null) m_SkeletonHolder.SetActive(SkeletonDataAsset != null);
    }

    public void Disable()
    {
        if (m_Camera != null) m_Camera.gameObject.SetActive(false);
        if (m_SkeletonHolder != null) m_SkeletonHolder.SetActive(false);
    }
}
