/*
 * Holds prefab fields for three particle kinds and an enum naming them; its two methods contain no
 * statements.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    
   
    public enum ParticleType { runDust, runEndDust, runWater };

    public GameObject runDustPrefab;
    public GameObject runEndDustPrefab;
    public GameObject runWaterPrefab;


    public void Init()
    {
    }
    
    public void AddParticleRunDust(Vector3 pos)
    {
    }
}
