/*
 * Pauses or plays this object's ParticleSystem and its children, once Start has fetched it.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    private ParticleSystem particle;

    void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    public void PauseParticle()
    {
        particle.Pause(true);
    }

    public void PlayParticle()
    {
        particle.Play(true);
    }
}
