/*
 * A wood log that follows a spline and removes itself when its path ends or when ammunition or a
 * wood stack hits it. On a collision it spawns destruction particles through the shared particle
 * manager at its own position plus an offset. Only ammunition hits also play the wood break sound.
 */
using UnityEngine;

public class ObWoodLog : SplineControl
{
    public GameObject _DestroyParticles;
    public Vector3 _ParticleOffset = Vector3.zero;
    public int _DestroyParticlePriority;

    public override void Update()
    {
        base.Update();
        // This is checked after base.Update, so the log is removed on the same frame that its
        // inherited spline state reports the end of the path.
        if (mEndReached)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        BeaverAmmunition beaverAmmunition = collision.gameObject.GetComponent<BeaverAmmunition>();
        if (beaverAmmunition != null)
        {
            DestroyLog();

            // Play the wood destructable snd.
            BeaversSoundManager.pInstance.PlayDestructableSnd(ObjectType.WOOD, DestructableState.Break);
        }
        else
        {
            ObWoodStack obWoodStack = collision.gameObject.GetComponent<ObWoodStack>();
            if (obWoodStack != null)
            {
                DestroyLog();
            }
        }
    }

    void InstantiateParticles(GameObject particles, Vector3 offset)
    {
        if (particles != null)
        {
            PrParticleManager.pInstance.CreateParticle(particles, _DestroyParticlePriority, gameObject.transform.position + offset);
        }
    }

    void DestroyLog()
    {
        Destroy(gameObject);
        // Unity's Destroy is deferred to the end of the frame, so the transform position is still
        // valid here for placing the particles.
        InstantiateParticles(_DestroyParticles, _ParticleOffset);
    }
}
