/*
 * Adds an inspector context-menu command that assigns one material to every active `Renderer` on
 * this object and its children.
 */
using UnityEngine;

public class TG_ChildrenMaterialChanger : MonoBehaviour
{
    [SerializeField] private Material m_Material;

    [ContextMenu("ChangeChildrenMaterial")]
    private void ChangeChildrenMaterial()
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            renderer.material = m_Material;
        }
    }
}
