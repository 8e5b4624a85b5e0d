/*
 * Mutes extra sound channels while the frame rate is low, but only after the first ammo launch:
 * Start gathers every channel after the first in each pool, and Update deactivates their objects
 * when frames drop below _FPSTreshold and reactivates them on recovery.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundChannelManager : MonoBehaviour 
{
	public float _FPSTreshold = 15;
	private SnIChannel[] mAdditionalChannels;
	private bool mChannelsEnabled = true;
	
	// Use this for initialization
	void Start () 
	{
		List<SnIChannel> additionalChannels = new List<SnIChannel>();
		
		foreach(SnChannel.Pool channelPool in SnChannel.pChannelPools)
		{
			List<SnIChannel> channels = channelPool.pChannels;		
			if(channels.Count > 1)
			{
				for(int i=1;i<channels.Count;i++)
				{
					additionalChannels.Add(channels[i]);
				}
			}
		}
		
		DontDestroyOnLoad(gameObject);
		mAdditionalChannels = additionalChannels.ToArray();
	}
	
	void Update()
	{
		if(!BeaversManager.pInstance._IsFirstAmmoLaunched)
			return;

		if(GrFPS.pFrameRate < _FPSTreshold)
		{
			// The flag makes each threshold crossing toggle the channels once instead of every
			// frame.
			if(mChannelsEnabled)
			{
				mChannelsEnabled = false;
				
				foreach(SnIChannel channelItem in mAdditionalChannels)
				{
					channelItem.pGameObject.active = false;
				}
			}
		}
		else if(!mChannelsEnabled)
		{
			mChannelsEnabled = true;
			
			foreach(SnIChannel channelItem in mAdditionalChannels)
			{
				channelItem.pGameObject.active = true;
			}
		}
	}
}
