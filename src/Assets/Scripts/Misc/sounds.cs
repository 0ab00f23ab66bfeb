using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
// SoundEvent
//
[System.Serializable]
public class SoundEvent {
	/// <summary>
	/// Name to call this event.
	/// </summary>
	public string name;
	/// <summary>
	/// Maximum number of instances that can play at the same time. A value of
	/// 0 means no limits.
	/// </summary>
	public int simultaneousLimit = 1;
	/// <summary>
	/// Number currently playing
	/// </summary>
	int numberPlaying = 0;
	/// <summary>
	/// Minimum amount of overlap required until the sound can be played again.
	/// If the clip is 100s and minimum overlap is 0.5, the clip player will need
	/// to wait 50 seconds after the start of the clip to play it again. If you want
	/// total overlap, set this to 0.
	/// </summary>
	public float minimumOverlap = 0;
	/// <summary>
	/// Don't play until after this time.
	/// </summary>
	float nextAllowedPlay = 0;

	/// <summary>
	/// Each of the clips
	/// </summary>
	public AudioClip[] clips;
	/// <summary>
	/// Set by GetClip and read by BeginPlay for its length, so GetClip must run before BeginPlay.
	/// One field is shared by every playing instance of this event, and EndPlay clears it.
	/// </summary>
	AudioClip currentClip;

	/// <summary>
	/// Check if it must wait for any current instances
	/// to end before playing.
	/// </summary>
	public bool CanBePlayed() {
		// 0 -> no limits
		// can't play -> overlap restrictions
		
		// 0 no limits
		if(simultaneousLimit == 0) return true;
		
		// currently playing
		if(numberPlaying >= simultaneousLimit) return false;
		
		// overlap restrictions
		if(Time.time <= nextAllowedPlay) return false;
		
		return true;
	}
	
	/// <summary>
	/// Get a clip that can be played.
	/// </summary>
	/// <returns>null if no clip</returns>
	public AudioClip GetClip() {
		// An empty clip list returns null; PlayInternal then stops before BeginPlay, so no
		// counters change.
		if(clips.Length==0) return null;
		// The int overload of Random.Range excludes the max, so with 3 clips the index is 0, 1 or
		// 2.
		currentClip = clips[UnityEngine.Random.Range(0,clips.Length)];
		
		return currentClip;
	}
	
	/// <summary>
	/// Notify that the clip started playing
	/// </summary>
	public void BeginPlay() {
		numberPlaying = numberPlaying + 1;
		// Example: a 4 s clip with minimumOverlap 0.5 started at Time.time 10 blocks replays until
		// after 12. With 0 the block ends at the current time, but CanBePlayed uses <=, so a
		// second request in the same frame is still refused.
		nextAllowedPlay = Time.time + currentClip.length * minimumOverlap;
	}
	
	/// <summary>
	/// Notify that the clip ended
	/// </summary>
	public void EndPlay() {
		numberPlaying = numberPlaying-1;
		currentClip = null;
	}
}

/// Game Sounds
[System.Serializable]
[AddComponentMenu("Sounds/Sound Player")]
public class SoundPlayer : MonoBehaviour {

	/// <summary>
	/// The default audio source to play on, unless specified on a per-play basis.
	/// Optional, will use this object otherwise.
	/// </summary>
	public AudioSource defaultAudioSource;
	
	/// <summary>
	/// The default volume, unless specified on a per-play basis.
	/// </summary>
	public float defaultVolume = 1.0F;
	
	/// <summary>
	/// Max number of sounds that can play at the same time. This needs
	/// to be capped by the number of independent AudioSources that are
	/// set to play at once.
	/// </summary>
	public int maxSoundsPlaying = 20;
	/// <summary>
	/// Counts sounds between BeginPlay and the end of their wait, across all events, and is checked
	/// against maxSoundsPlaying.
	/// </summary>
	int numberPlaying = 0;
	
	/// <summary>
	/// The sound map. Specifies names and sounds.
	/// </summary>
	public SoundEvent[] sounds;
	/// <summary>
	/// Keyed by event name; if two events share a name, the later one in the array wins.
	/// </summary>
	Hashtable lookup = new Hashtable();

	public void Awake() {
		// build sound lookup
		foreach(SoundEvent evt in sounds) lookup[evt.name] = evt;
	}
	
	//
	// Coroutines don't like params, so we need to enumerate
	// the choices available.
	//
	public void Play(string name) {
		// Unity's bool test on an Object is false for an unassigned or destroyed source, so this
		// falls back to this object's own audio component.
		StartCoroutine(PlayInternal(name,defaultAudioSource ? defaultAudioSource : audio,Vector3.zero,defaultVolume));
	}
	public void Play(string name,float volume) {
		StartCoroutine(PlayInternal(name,defaultAudioSource ? defaultAudioSource : audio,Vector3.zero,volume));
	}
	public void Play(string name,AudioSource source) {
		StartCoroutine(PlayInternal(name,source,Vector3.zero,defaultVolume));
	}
	public void Play(string name,AudioSource source,float volume) {
		StartCoroutine(PlayInternal(name,source,Vector3.zero,volume));
	}
	public void Play(string name,Vector3 position) {
		// Passing a null source makes PlayInternal use PlayClipAtPoint at the given position.
		StartCoroutine(PlayInternal(name,null,position,defaultVolume));
	}
	public void Play(string name,Vector3 position, float volume) {
		StartCoroutine(PlayInternal(name,null,position,volume));
	}
	
	//name 			- the name of the sound
	//source		- if null, plays at position. if not, plays at this source
	//position		- if source is null, uses this position for the sound.
	//				  is ignored if source present.
	//volume		- how loud the clip should be
	IEnumerator PlayInternal( string name, AudioSource source, Vector3 position, float volume ) {
		// global mute sound
		if(Global.instance.muteSound) yield break;
		
		// find this sound event
		SoundEvent sound = (SoundEvent)lookup[name];
		// The Hashtable indexer returns null for a missing key, so unknown names end up here.
		if(sound==null) {
			Debug.LogWarning("Sound Player tried to play an unknown event: "+name,this);
			yield break;
		}
		
		// make sure we can play now -- if not just bail out, we'll let the
		// other sound play
		if(!sound.CanBePlayed()) yield break;
		
	
		// don't play too many sounds at once
		if(numberPlaying >= maxSoundsPlaying) yield break;
		
		// play it!
		AudioClip clip = sound.GetClip();
		if(clip==null) yield break;
		// Per-event and global counts rise together here and fall together only after the clip's
		// full length has passed.
		sound.BeginPlay();
		numberPlaying = numberPlaying+1;
		
		// play at our specified point?
		if(source) source.PlayOneShot(clip,volume);
		
		// play in the world
		else AudioSource.PlayClipAtPoint(clip,position,volume);
		
		// wait for it to complete
		yield return new WaitForSeconds(clip.length);
		
		// done!
		sound.EndPlay();
		numberPlaying = numberPlaying-1;
		
		yield break;
	}
}
