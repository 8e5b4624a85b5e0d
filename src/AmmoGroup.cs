using UnityEngine;

/// <summary>
/// The ammo of a level, in launch order.
/// </summary>
public class AmmoGroup : MonoBehaviour
{
	public GameObject[] _AmmoArray;
}
