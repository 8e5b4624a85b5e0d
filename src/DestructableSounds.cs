/*
 * Serializable data classes that Unity can save and show in the Inspector, pairing audio clips
 * with pool names and priorities for wood and metal destructible objects.
 */
using UnityEngine;

[System.Serializable()]
public class SoundInfo
{
	public AudioClip _Clip;
	public string _Pool;
	public int _Priority;
}

[System.Serializable()]
public class DestructableSnd
{
	/// <summary>
	/// Break and fall take arrays of sounds, while tilt and ground hit take a single sound.
	/// </summary>
	public SoundInfo[] _Break;
	public SoundInfo _Tilt;
	public SoundInfo[] _Fall;
	public SoundInfo _HitGround;
}

[System.Serializable()]
public class WoodDestrctableSnd 
{
	public DestructableSnd _WoodSnd;
}

[System.Serializable()]
public class MetalDestructableSound
{
	public DestructableSnd _MetalSnd;
	public SoundInfo _StrengthReduce;
}
