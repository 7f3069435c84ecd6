/*
 * Destroys this object once its particles can have finished: after duration plus
 * startLifetimeMultiplier seconds, for example 2 + 1.5 = 3.5 s. It does nothing without a
 * ParticleSystem.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponent<ParticleSystem>()) {
            Destroy(gameObject, gameObject.GetComponent<ParticleSystem>().main.duration + gameObject.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
        }
    }
}
