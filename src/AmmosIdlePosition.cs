/*
 * Passes idle markers to BeaversManager on Awake, then stops updating.
 */
using UnityEngine;

public class AmmosIdlePosition : MonoBehaviour 
{
	public GameObject[] _IdleMarker;
	
	void Awake()
	{
		BeaversManager.pInstance.SetAmmosIdlePos(_IdleMarker);
		enabled =false;		
	}
}
