/*
 * Applies a radial explosion. It finds the colliders in a sphere, pushes each object's rigidbody
 * away from the centre with a force that falls linearly to zero at the radius, and passes a
 * linearly falling damage to any ObImpact on that object. The instance registers itself in Start
 * and then disables its own updates, so it must have started before the first explosion.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour
{
	private static ExplosionManager mInstance=null;
	public ForceMode _ExplosionForceMode;
	
	//to get instance
	public static ExplosionManager pInstance
	{
		get { return mInstance; }
	}
	
	void Start () 
	{
		mInstance = this ;
		this.enabled = false ; //disable this script
	}
	
	public void ExplodeObject(float explosionForce, Vector3 pos,float explosionRadius,float damageAtRadius, float damageAtCenter)
	{
		Collider[] Colliders = Physics.OverlapSphere(pos,explosionRadius) ;
		
		
		// damageAtRadius is a percentage of the centre damage: 10 with 50 at the centre gives 5 at
		// the edge.
		float damageAmtAtRadius = (damageAtRadius/100.0f) * damageAtCenter ;
	
		Rigidbody BlowObj = null;
		GameObject blowObject = null;
		foreach (Collider ObjCollider in Colliders)
		{
			blowObject = ObjCollider.gameObject;
			Vector3 ObjWorldCenter =  blowObject.transform.position;
			float distanceApart = Vector3.Distance(ObjWorldCenter, pos);
			
				
			// OverlapSphere matches colliders that only touch the sphere, but the distance is
			// taken from the object's pivot, so this drops pivots that lie outside the radius.
			if(distanceApart <= explosionRadius)
			{
				BlowObj = blowObject.GetComponentInChildren<Rigidbody>();
				if(BlowObj)
				{
					// Linear falloff: force 50, radius 10 and distance 4 give 50 - 5*4 = 30.
					float ForceToApply =  explosionForce - ( explosionForce/explosionRadius ) * distanceApart ;
					Vector3 direction = (ObjWorldCenter - pos).normalized;
					BlowObj.AddForce(direction*ForceToApply, _ExplosionForceMode) ;
	
					//handeling destruction of the objects within explosion radius
					float ImpactOnObject = damageAtCenter - ((damageAtCenter - damageAmtAtRadius)/explosionRadius) * distanceApart ;
					
					ObImpact targetImpact = blowObject.GetComponent<ObImpact>() ;
					if(targetImpact != null)
					{
						targetImpact.ReduceLife(ImpactOnObject);
					}	
					
				}
			}
		}
	}
}
