using UnityEngine;

/// <summary>
/// Sent as OnSnEvent to the owner of a channel's clip.
/// </summary>
public class SnEvent
{
	public SnEventType mType;
	public AudioClip mClip;
}
