using UnityEngine;

/// <summary>
/// A sound channel as the game holds it: loop flag, mute, stop and the object it plays on.
/// </summary>
public interface SnIChannel
{
	bool pLoop { get; set; }
	GameObject pGameObject { get; }
	void Mute(bool inMute);
	void Stop();
}
