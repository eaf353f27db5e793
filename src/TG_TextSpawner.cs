/*
 * Pre-pools five floating-text objects under a holder in `Awake`. `SpawnText` takes a free one,
 * growing the pool when all are showing, and starts its rise-and-fade animation, which deactivates
 * it again when done.
 */
using UnityEngine;

public class TG_TextSpawner : MonoBehaviour
{
    [SerializeField] private Transform m_TextHolder;
    [SerializeField] private GameObject m_TextPrefab;

    private TG_ObjectPooler m_TextPooler = new TG_ObjectPooler();

    private void Awake()
    {
        m_TextPooler.PoolObject(m_TextPrefab, m_TextHolder, 5);
    }

    public void SpawnText(string content)
    {
        GameObject newText = m_TextPooler.GetPooledObject();
        // The prefab must carry `TG_FloatingText`, otherwise `GetComponent` returns null here.
        newText.GetComponent<TG_FloatingText>().Init(content);
    }

}
