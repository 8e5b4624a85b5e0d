/*
 * Loading screen interface that adds nothing to UiInterface's behaviour.
 */
using UnityEngine;

public class UiABLoading : UiInterface 
{
	
}
