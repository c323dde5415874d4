/*
 * Keeps a particle system's start size in step with world scale. Each physics step sets it to
 * startSize times the x of lossyScale, so 2 at scale 0.5 gives 1.
 */
using UnityEngine;

public class ParticleSystemRescale : MonoBehaviour
{
    private ParticleSystem _particleSystem;

    public float startSize;

    private ParticleSystem particleSystem
    {
        get
        {
            if (_particleSystem == null)
            {
                _particleSystem = GetComponent<ParticleSystem>();
            }
            return _particleSystem;
        }
    }

    void FixedUpdate ()
    {
        particleSystem.startSize = startSize * transform.lossyScale.x;
    }
}
