/*
 * Serializable data record pairing a damage threshold with a texture, mesh, object, particles and
 * score.
 */
using UnityEngine;

[System.Serializable]
public class DamageIndicate
{
    public float _DamageThreshold;
    public Texture _DamageTexture;
    public Mesh _DamageMesh;
    public GameObject _DamageObject;
    public GameObject _DamageParticles;
    public int _Score;
}
