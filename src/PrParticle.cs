/*
 * A priority-tagged particle effect that unregisters itself from the particle manager when
 * destroyed, then destroys the material instances of every renderer in its hierarchy.
 */
using UnityEngine;

public class PrParticle : MonoBehaviour
{
    public int _Priority;

    void OnDestroy()
    {
        PrParticleManager.pInstance.RemoveParticle(this);

        Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in childRenderers)
        {
            foreach (Material mat in rend.materials)
            {
                Destroy(mat);
            }
        }
    }
}
