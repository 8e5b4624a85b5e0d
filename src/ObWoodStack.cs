/*
 * A wood stack that shifts up and down by _DeltaHeight. Each ammunition hit lowers it and spawns
 * particles at the first contact point. Each wood log that touches it raises it, as long as the
 * tracked height is below _MaxHeight.
 */
using UnityEngine;


public class ObWoodStack : MonoBehaviour
{
    public float _DeltaHeight = 0.0f;
    public float _MaxHeight = 3.0f;
    public GameObject _DestroyParticles;
    public Vector3 _ParticleOffset = Vector3.zero;
    public int _DestroyParticlePriority;

    Transform mTransform;
    /// <summary>
    /// This is the net offset from the start position, and it can go below zero because lowering
    /// has no floor.
    /// </summary>
    float mHeight = 0.0f;

    void Start()
    {
        mTransform = transform;
    }

    void OnCollisionEnter(Collision collision)
    {
        BeaverAmmunition beaverAmmunition = collision.gameObject.GetComponent<BeaverAmmunition>();
        if (beaverAmmunition != null)
        {
            mTransform.Translate(0, -_DeltaHeight, 0);
            mHeight -= _DeltaHeight;

            // collision here happened between the wood stack and the bullet, get the first contact point
            InstantiateParticles(_DestroyParticles, collision.contacts[0].point + _ParticleOffset);
        }
        else
        {
            ObWoodLog obWoodlog = collision.gameObject.GetComponent<ObWoodLog>();
            // The cap is checked before the step is added, so with a delta of 1 and a max of 3 the
            // stack rises at most to 3, but with a delta of 2 it can reach 4.
            if(obWoodlog != null && mHeight < _MaxHeight)
            {
                mTransform.Translate(0, _DeltaHeight, 0);
                mHeight += _DeltaHeight;
            }
        }
    }

    void InstantiateParticles(GameObject particles, Vector3 pos)
    {
        if (particles != null)
        {
            PrParticleManager.pInstance.CreateParticle(particles, _DestroyParticlePriority, pos);
        }
    }
}
