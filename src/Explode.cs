/*
 * Destroys its own GameObject destroyDelay seconds after it starts, 1 second by default, giving
 * the spawned effect a fixed lifetime.
 */
using UnityEngine;

public class Explode : MonoBehaviour
{
    [SerializeField]
    private string soundName = "Explosion";
    [SerializeField]
    private float soundRange = 100f;
    [SerializeField]
    private float destroyDelay = 1f;

    private void Start()
    {
        Destroy(gameObject, destroyDelay);
    }
}
