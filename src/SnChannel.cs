/*
 * Each channel joins its pool by name in Awake, which creates the pool on first use, and leaves it
 * in OnDestroy; empty pools stay in the static list. mIsPlaying and mIsPaused track state apart
 * from the AudioSource. Update catches a natural end, and Stop catches a stop or a takeover. Both
 * reach SendKill, which clears the owner first, so each owner is told at most once per clip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sound channel, an AudioSource in the pool named _Pool. The static Play picks a free channel
/// of the named pool, else takes the one playing at the lowest priority below the new sound's; with
/// inForce it takes the one of lowest priority all the same. The channel does not loop unless the
/// caller sets pLoop. The owner passed to Play gets OnSnEvent (Kill) when its clip ends or is stopped.
/// </summary>
public class SnChannel : MonoBehaviour, SnIChannel
{
	public class Pool
	{
		private string mName;
		private List<SnIChannel> mChannels = new List<SnIChannel>();

		public Pool(string inName)
		{
			mName = inName;
		}

		public string pName { get { return mName; } }
		public List<SnIChannel> pChannels { get { return mChannels; } }
	}

	public string _Pool;

	private AudioSource mSource;
	private int mPriority;
	private GameObject mOwner;
	private bool mIsPlaying;
	private bool mIsPaused;

	private static List<Pool> mChannelPools = new List<Pool>();

	public static List<Pool> pChannelPools
	{
		get { return mChannelPools; }
	}

	public bool pLoop
	{
		get { return mSource.loop; }
		set { mSource.loop = value; }
	}

	public GameObject pGameObject
	{
		get { return gameObject; }
	}

	void Awake()
	{
		mSource = GetComponent<AudioSource>();
		if(mSource == null)
		{
			mSource = gameObject.AddComponent<AudioSource>();
		}
		// _Pool must already hold its name when Awake runs, because the channel is filed under
		// that string and only that string.
		GetPool(_Pool, true).pChannels.Add(this);
	}

	void OnDestroy()
	{
		Pool pool = GetPool(_Pool, false);
		if(pool != null)
		{
			pool.pChannels.Remove(this);
		}
	}

	void Update()
	{
		// A paused source reports isPlaying false. Without the mIsPaused check, PauseAll would
		// make every paused channel look finished and send Kill.
		if(mIsPlaying && !mIsPaused && !mSource.isPlaying)
		{
			mIsPlaying = false;
			SendKill();
		}
	}

	private static Pool GetPool(string inName, bool inCreate)
	{
		foreach(Pool pool in mChannelPools)
		{
			if(pool.pName == inName)
			{
				return pool;
			}
		}
		// With inCreate false an unknown name yields null, so Play, StopPool and MutePool on a
		// pool that no channel has joined do nothing.
		if(!inCreate)
		{
			return null;
		}
		Pool newPool = new Pool(inName);
		mChannelPools.Add(newPool);
		return newPool;
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce)
	{
		return Play(inClip, inPool, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce)
	{
		return Play(inClip, inPool, inPriority, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce, GameObject inOwner)
	{
		Pool pool = GetPool(inPool, false);
		if(pool == null || inClip == null)
		{
			return null;
		}
		SnChannel target = null;
		// Inactive channels are skipped, and the first idle one wins at once. Otherwise the
		// strictly lowest priority is kept, so ties go to the earlier channel. Example: busy
		// priorities 3, 1, 1 pick the first 1; a new sound of priority 2 takes it, since 1 >= 2
		// fails, but one of priority 1 gets null unless inForce.
		foreach(SnChannel channel in pool.pChannels)
		{
			if(!channel.gameObject.active)
			{
				continue;
			}
			if(!channel.mIsPlaying)
			{
				target = channel;
				break;
			}
			if(target == null || channel.mPriority < target.mPriority)
			{
				target = channel;
			}
		}
		if(target == null || (target.mIsPlaying && !inForce && target.mPriority >= inPriority))
		{
			return null;
		}
		if(target.mIsPlaying)
		{
			// Stopping before PlayClip means the old owner's Kill carries the old clip, because
			// SendKill reads mSource.clip before it is replaced.
			target.Stop();
		}
		target.PlayClip(inClip, inPriority, inOwner);
		return target;
	}

	private void PlayClip(AudioClip inClip, int inPriority, GameObject inOwner)
	{
		mSource.clip = inClip;
		// Looping is reset on every play, so a pLoop set for an earlier clip does not carry over.
		mSource.loop = false;
		mSource.Play();
		mPriority = inPriority;
		mOwner = inOwner;
		mIsPlaying = true;
		mIsPaused = false;
	}

	private void SendKill()
	{
		// The owner is cleared before the message, so a handler that stops or replays this channel
		// cannot trigger a second Kill to the same owner.
		GameObject owner = mOwner;
		mOwner = null;
		if(owner != null)
		{
			SnEvent sndEvent = new SnEvent();
			sndEvent.mType = SnEventType.Kill;
			sndEvent.mClip = mSource.clip;
			owner.SendMessage("OnSnEvent", sndEvent, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Mute(bool inMute)
	{
		mSource.mute = inMute;
	}

	public void Stop()
	{
		mSource.Stop();
		if(mIsPlaying)
		{
			mIsPlaying = false;
			mIsPaused = false;
			SendKill();
		}
	}

	public static void StopPool(string inPool)
	{
		Pool pool = GetPool(inPool, false);
		if(pool != null)
		{
			// It iterates a copy, so the list can change while the stops run their Kill handlers
			// without breaking the enumeration.
			foreach(SnIChannel channel in pool.pChannels.ToArray())
			{
				channel.Stop();
			}
		}
	}

	public static void MutePool(string inPool, bool inMute)
	{
		Pool pool = GetPool(inPool, false);
		if(pool != null)
		{
			foreach(SnIChannel channel in pool.pChannels)
			{
				// Mute is set on each existing channel only, so a channel that joins the pool
				// later starts unmuted.
				channel.Mute(inMute);
			}
		}
	}

	public static void PauseAll()
	{
		foreach(Pool pool in mChannelPools)
		{
			foreach(SnChannel channel in pool.pChannels)
			{
				// Only playing channels are paused, and PlayAll resumes only those flagged paused.
				// Stop clears the flag, so a channel stopped while paused stays silent.
				if(channel.mIsPlaying)
				{
					channel.mIsPaused = true;
					channel.mSource.Pause();
				}
			}
		}
	}

	public static void PlayAll()
	{
		foreach(Pool pool in mChannelPools)
		{
			foreach(SnChannel channel in pool.pChannels)
			{
				if(channel.mIsPaused)
				{
					channel.mIsPaused = false;
					channel.mSource.UnPause();
				}
			}
		}
	}
}
