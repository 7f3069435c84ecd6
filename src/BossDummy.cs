/*
 * Two seconds after start, it either spawns the prefab at this position or, with auto-spawn off,
 * hands the prefab to the container's SpawnOnHit. A spawned copy can have every MonoBehaviour
 * stripped so it stays inert. In every case this placeholder then destroys itself.
 */
using UnityEngine;

public class BossDummy : MonoBehaviour
{
    public GameObject spawnObject;
    public GameObject spawnContainer;
    public bool autoSpawn;
    public bool removeScript;

    void Start()
    {
        Invoke("MakeSpawn",2);
    }

    void MakeSpawn()
    {
        if (spawnObject!=null)
        {
            if (autoSpawn)
            {
                GameObject spawned = (GameObject)Instantiate(spawnObject, transform.position, Quaternion.identity);
                if (removeScript)
                {
                    if (spawned.GetComponent<MonoBehaviour>()!=null)
                    {
                        foreach(MonoBehaviour script in spawned.GetComponents<MonoBehaviour>())
                        {
                            Destroy(script);
                        }                       
                    }
                }
            }
            else if (spawnContainer != null)
            {
                spawnContainer.GetComponent<SpawnOnHit>().spawnObject = spawnObject;
            }
        }

        Destroy(gameObject);
    }
}
