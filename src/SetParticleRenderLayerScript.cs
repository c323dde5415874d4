/*
 * Once, at Start, copies sortingOrder to the renderer on this particle system's object, which sets
 * its draw order.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ParticleSystem))]
public class SetParticleRenderLayerScript : MonoBehaviour
{
    public int sortingOrder;

    void Start()
    {             
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
