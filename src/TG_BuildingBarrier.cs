/*
 * Positions and scales a barrier mesh around a point, and tweens the "_Slice" float of its
 * material between a hide value and a show value with DOTween. "_Speed" is set to 0 while a tween
 * runs and to 3 when it ends. Awake takes the renderer's material instance and starts it hidden,
 * so it has to run before Show or Hide. Show takes 0.15 s and Hide takes 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

public class TG_BuildingBarrier : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer m_MeshRenderer;

    private Material m_MeshMaterial;
    [SerializeField]
    private float m_HideValue = 0f;
    [SerializeField]
    private float m_ShowValue;

    private void Awake() {
        // Reading renderer.material gives this renderer its own material instance, so slice
        // changes stay on this barrier.
        m_MeshMaterial = m_MeshRenderer.material;
        m_MeshMaterial.SetFloat("_Slice", m_HideValue);
    }

    public void Show(Vector3 position, float barrierRadius) {
        // The mesh is lifted by its radius plus 0.1. For position (5, 0, 5) and radius 2, the
        // centre lands at (5, 2.1, 5) and the scale is (4, 2, 4), twice the radius across and the
        // radius high.
        transform.position = new Vector3(position.x, position.y + barrierRadius + 0.1f, position.z);
        transform.localScale = new Vector3(barrierRadius * 2, barrierRadius, barrierRadius * 2);

        float sliceValue = m_HideValue;
        // The tween drives a local copy of the value, and the material is updated from that copy
        // in OnUpdate.
        DOTween.To(() => sliceValue, x => sliceValue = x, m_ShowValue, 0.15f)
            .OnStart(() => {
                m_MeshMaterial.SetFloat("_Speed", 0f);
            })
            .OnUpdate(() => {
                m_MeshMaterial.SetFloat("_Slice", sliceValue);
            })
            .OnComplete(() => {
                m_MeshMaterial.SetFloat("_Speed", 3f);
            });
    }

    public void Hide() {
        // Hide starts from m_ShowValue, not from whatever slice value is showing now.
        float sliceValue = m_ShowValue;
        DOTween.To(() => sliceValue, x => sliceValue = x, m_HideValue, 0.3f)
            .OnStart(() => {
                m_MeshMaterial.SetFloat("_Speed", 0f);
            })
            .OnUpdate(() => {
                m_MeshMaterial.SetFloat("_Slice", sliceValue);
            })
            .OnComplete(() => {
                m_MeshMaterial.SetFloat("_Speed", 3f);
            });
    }
}
