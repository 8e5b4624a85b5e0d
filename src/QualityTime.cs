/*
 * Its OnPreRender handler is empty, so the component changes no rendering.
 */
using UnityEngine;

public class QualityTime : MonoBehaviour {

	void  OnPreRender (){}
}
