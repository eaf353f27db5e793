/*
 * A singleton that, in Awake, pools one instance of each projectile prefab in the database under
 * its own transform, then hands out pooled instances looked up by prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_ProjectileManager : MyTools_GenericSingleton<TG_ProjectileManager>
{
    public TG_SO_ProjectileDatabase projectileDatabase;
    [SerializeField]
    private TG_ObjectPoolerManager objectPooler = new TG_ObjectPoolerManager();

    public override void Awake() {
        base.Awake();
        // Runs after base.Awake so the singleton setup happens before pooling.
        Init(projectileDatabase.m_ProjectileList);
    }

    public void Init(List<GameObject> projectileList) {
        foreach (GameObject item in projectileList) {
            objectPooler.PoolObject(item, transform, 1);
        }
    }

    public GameObject GetPooledProjectile(GameObject projectilePrefab) {
        return objectPooler.GetPooledObject(projectilePrefab);
    }
}
