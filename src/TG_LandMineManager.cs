using System.Collections.Generic;
using UnityEngine;

// This singleton will hold references to all the possibilities of land mine objects
public class TG_LandMineManager : MyTools_GenericSingleton<TG_LandMineManager>
{
    private TG_ObjectPoolerManager m_ObjectPoolerManager = new TG_ObjectPoolerManager();

    [SerializeField]
    private Transform m_LandMineHolder;

    [SerializeField]
    private LayerMask m_GroundLayer;

    public void SpawnLandMine(TG_SO_LandMineData landMineData, Vector3 spawnPosition)
    {
        GameObject landMineToPool = landMineData.Prefab;
        GameObject pooledMine = m_ObjectPoolerManager.GetPooledObject(landMineToPool);

        // No free pooled instance exists, so five more are pooled under the holder before
        // retrying. The prefab must carry a TG_LandMineController.
        if (pooledMine == null)
        {
            m_ObjectPoolerManager.PoolObject(landMineToPool, m_LandMineHolder, 5);
            pooledMine = m_ObjectPoolerManager.GetPooledObject(landMineToPool);
        }
        
        pooledMine.GetComponent<TG_LandMineController>().Init(landMineData, spawnPosition);
    }

    public List<Vector3> GetRandomLandMinePos(Vector3 midPoint, float spawnAreaRadius, float landMineRadius, int landMineCount)
    {
        // Diameters are passed because the grid step is one mine diameter.
        List<Vector3> possibleSpawnPoints = GetPossibleSpawnPoints(midPoint, spawnAreaRadius * 2, landMineRadius * 2);

        List<Vector3> landMineSpawnPos = new List<Vector3>();
        // 1 has been spawned when midPoint was passed
        // Indexing from 1 till landMineCount instead since spawnCount - 1 has degenerated to 0
        landMineSpawnPos.Add(midPoint);

        // List.Remove uses exact Vector3 equality. Raycast points rarely equal midPoint exactly,
        // so this usually leaves the list unchanged.
        possibleSpawnPoints.Remove(midPoint);

        // With landMineCount of 1 or less, only midPoint is returned. If more mines are asked for
        // than there are points, indexing the empty list throws ArgumentOutOfRangeException.
        for (int index = 1; index < landMineCount; index++)
        {
            int randomIndex = Random.Range(0, possibleSpawnPoints.Count);
            Vector3 spawnPoint = possibleSpawnPoints[randomIndex];

            // Removing the chosen point means no position is handed out twice.
            possibleSpawnPoints.RemoveAt(randomIndex);
            landMineSpawnPos.Add(spawnPoint);
        }

        return landMineSpawnPos;
    }

    // The midpoint is the center of the clone
    // This function will return an array of spawnPoint(s) Vector3 with its respective y-axis 
    private List<Vector3> GetPossibleSpawnPoints(Vector3 midPoint, float spawnAreaDiameter, float landMineDiameter)
    {
        // Acquire possible land mine spawn positions in the spawn area
        List<Vector3> possibleSpawnPoints = new List<Vector3>();

        // amount of row and col
        int numberOfPointsPerRow = Mathf.RoundToInt(spawnAreaDiameter / landMineDiameter);

        // -x and -z from world origin point
        float originX = midPoint.x - spawnAreaDiameter / 2;
        // The grid starts one diameter in from this corner. With midPoint.x 0, area 10 and mine 3,
        // the row count is round(10/3) = 3, origin is -5 and x = -2, 1, 4.
        float originZ = midPoint.z - spawnAreaDiameter / 2;
        
        // This code will acquire y-axis from a point(x, z) by firing a ray from the sky, to somewhere underground
        // and return where the position of the hit(y value)
        for (int row = 1; row <= numberOfPointsPerRow; row++)
        {
            for (int col = 1; col <= numberOfPointsPerRow; col++)
            {
                // Casts from y 100 down to y 0 against the ground layer only. A cell with no
                // ground between those heights is skipped, so the list can hold fewer than rows²
                // points.
                if (!Physics.Linecast(new Vector3(originX + landMineDiameter * row, 100, originZ + landMineDiameter * col), 
                    new Vector3(originX + landMineDiameter * row, 0, originZ + landMineDiameter * col), 
                    out RaycastHit hit,
                    (int)m_GroundLayer)) continue;
                
                Vector3 temp = hit.point;
                possibleSpawnPoints.Add(temp);
            }
        }

        return possibleSpawnPoints;
    }
}
