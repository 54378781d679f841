/*
 * Spawns each prefab once per run and keeps it across scene loads; the static spawned flag stops
 * repeats.
 */
using UnityEngine;

public class WorldInit : MonoBehaviour
{
    public GameObject[] prefs;
    public static bool spawned;

    private void Awake()
    {
        if (!spawned)
        {
            foreach (var prefab in prefs) DontDestroyOnLoad(Instantiate(prefab));
            spawned = true;
        }
    }
}
