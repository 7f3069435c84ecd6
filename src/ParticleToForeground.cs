/*
 * Puts this particle system's renderer on the LayerForeground sorting layer at order 10, above
 * lower orders in that layer.
 */
using UnityEngine;

public class ParticleToForeground : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "LayerForeground";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 10;
    }
}
