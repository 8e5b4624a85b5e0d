/*
 * Keeps a capped list of particle effects, ordered from highest to lowest priority. CreateParticle
 * finds the insertion point, spawns the effect, and tags it with a PrParticle that holds its
 * priority. When the list then exceeds _MaxParticles, it destroys the last, lowest-priority entry.
 * The instance is set in Awake and kept across scene loads, but the list exists only after Start.
 */
using UnityEngine;

public class PrParticleManager : MonoBehaviour
{
    private static PrParticleManager mInstance;
    private System.Collections.Generic.List<PrParticle> mParticles;
    public int _MaxParticles;

    //===================================================================
    public static PrParticleManager pInstance
    {
        get { return mInstance; }
    }
    //===================================================================
    void Awake()
    {
		DontDestroyOnLoad(this.gameObject);
        mInstance = this;
    }
    //===================================================================
    void Start()
    {
        mParticles = new System.Collections.Generic.List<PrParticle>();
    }
    //===================================================================
    public GameObject CreateParticle(GameObject inParticle, int inPriority, Vector3 position)
    {
        GameObject outParticle = null;
        int count = 0;

        // Counts entries whose priority is at or above the new one, so equal priorities go after
        // existing ones: with 5, 3, 3 in the list, a new 3 goes in at index 3.
        foreach (PrParticle aParticle in mParticles)
        {
            if (inPriority > aParticle._Priority)
            {
                break;
            }
            count++;
        }


        // When every slot below the cap holds an equal or higher priority, nothing is spawned and
        // null is returned.
        if (count < _MaxParticles)
        {
            outParticle = (GameObject)Instantiate(inParticle, position, Quaternion.identity);
            PrParticle aNewParticle = outParticle.AddComponent<PrParticle>();
            aNewParticle._Priority = inPriority;
            mParticles.Insert(count, aNewParticle);
        }

        // E.g. cap 3 with priorities 5, 3, 1: adding 4 gives 5, 4, 3, 1 and the 1 is destroyed.
        // Its list entry goes at once, so a second particle in the same frame evicts another.
        if (mParticles.Count > _MaxParticles)
        {
            PrParticle aParticle = mParticles[mParticles.Count - 1];
            Destroy(aParticle.gameObject);
            mParticles.RemoveAt(mParticles.Count - 1);
        }

        return outParticle;

    }
	//===================================================================
    public void RemoveParticle(PrParticle inParticle)
    {
        // Lets an effect drop itself from the list; an entry that is not in the list is ignored.
        mParticles.Remove(inParticle);
    }
}
