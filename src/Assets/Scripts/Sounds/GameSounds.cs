using UnityEngine;
using System.Collections;

/// <summary>
/// Generic sounds for the gameplay portion of the game.  This script listens for different message
/// types and will trigger sounds accordingly.
/// </summary>
[AddComponentMenu("Sounds/Game Sound Manager")]
public class GameSounds : MonoBehaviour {
	#region Data
	/// <summary>
	/// Sound player to use for generic event sound effects.  Music and worker voices should
	/// call the appropraite function to start playing music and have the workers speak.
	/// </summary>
	public SoundPlayer player;
	/// <summary>
	/// If true, print debug information about which sounds are being played and why.
	/// </summary>
	public bool debugSoundTriggers = true;
	/// <summary>
	/// Pairs Union emotional state with a randomly picked sound.  Used for the Union worker voice.
	/// </summary>		
	public EmotionSoundPair[] unionEmotionSoundPairs;
	/// <summary>
	/// Pairs Scab emotional state with a randomly picked sound.  Used for the Scab worker voice.
	/// </summary>		
	public EmotionSoundPair[] scabEmotionSoundPairs;
	/// <summary>
	/// Lookup the wibbly dibbly string sound given a certain emotion for the Union worker
	/// Maps emotion (string) to wibbly dibbly sound (string).
	/// </summary>
	Hashtable unionEmotionSoundPairsLookup = new Hashtable();
	/// <summary>
	/// Lookup the wibbly dibbly string sound given a certain emotion for the Scab worker
	/// Maps emotion (string) to wibbly dibbly sound (string).
	/// </summary>
	Hashtable scabEmotionSoundPairsLookup = new Hashtable();
	/// <summary>
	/// Handle to the GameSounds object so other scripts can call methods to play sounds.
	/// </summary>
	public static GameSounds instance;
	#endregion

	#region Awake/Start - Initialize
	/// <summary>
	/// Get a handle to this GameSounds objects so other scripts can call methods to play sounds.
	/// </summary>
	public void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Start listening for events and build lookup tables for wibbly dibbly strings
	/// </summary>
	public void Start() {
		// Listen for events that trigger sounds
		Messenger.instance.Listen("building", this);
		Messenger.instance.Listen("collision", this);
		Messenger.instance.Listen("crane", this);
		Messenger.instance.Listen("cpuplayer", this);

		// Over time, reduce the current break intensity
		InvokeRepeating("BreakIntensityDecay", 0.1f, 0.65f);
		
		#region Wibbly Dibbly string building
		// Setup wibbly dibbly strings
		// Union
		foreach (EmotionSoundPair pair in unionEmotionSoundPairs) {
			unionEmotionSoundPairsLookup.Add(pair.emotion, pair.sound);
		}
		// Scab
		foreach (EmotionSoundPair pair in scabEmotionSoundPairs) {
			scabEmotionSoundPairsLookup.Add(pair.emotion, pair.sound);
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Low level method to play a sound.
	/// </summary>
	/// <param name="sound">
	/// Sound to play.  This is a special string with meaning in the SoundPlayer class.
	/// </param>
	/// <param name="pos">
	/// Where in the level to play the sound effect.
	/// </param>
	public void PlaySoundGeneric(string sound, Vector3 pos) {
		player.Play(sound, pos, 1f);
	}
	
	/// <summary>
	/// Reduce the break intensity of the game (where the player is speeding things along)
	/// </summary>
	public void BreakIntensityDecay(){
		if (breakIntensity > 0)
			breakIntensity--;
	}

	// Breaking intensity
	// 0 - low
	// 1 - medium
	// 2 - high
	int breakIntensity = 0;

	/// <summary>
	/// Set the number of sirens for the AI player.  Three sirens hard coded.
	/// </summary>
	/// <param name="msg">
	/// Message containing information about the AI throw.
	/// </param>
	public void _AIBeganThrow(MessageAIBeganThrow msg) {
		sirens = 3;
		InvokeRepeating("RepeatingSiren", 0, 1);
	}
	
	/// <summary>
	/// Play a repeating siren for the AI player
	/// </summary>
	public void RepeatingSiren() {
		if (sirens > 0)
			player.Play("siren", 0.5f);
		else
			CancelInvoke("RepeatingSiren");
		
		sirens--;
	}

	// How many more times should the siren noise repeat?
	int sirens = 0;

	/// <summary>
	/// Play sounds appropraite to the hook attaching to a building or car
	/// </summary>
	/// <param name="msg">
	/// Message from the game that contains information about which hook reported the event
	/// and which object the hook hit.
	/// </param>
	public void _HookAttached(MessageHookAttached msg) {
		// Hook attach sound
		Vector3 pos = msg.hook.transform.position;
		player.Play("hookAttach", pos, 5f);
			
		// Add the car honking sound
		CollisionSounds script = (CollisionSounds)msg.pickup.GetComponent(typeof(CollisionSounds));
		
		if (script && script.objectType == "Car")
			player.Play("carHorn", msg.pickup.audio, 3f);
	}
	
	/// <summary>
	/// Play sounds appropriate to the hook detaching from an object
	/// </summary>
	/// <param name="msg">
	/// Message from the game that contains information about which hook reported the event
	/// and which object the hook hit.
	/// </param>
	public void _HookDetached(MessageHookDetached msg) {
		// Hook detatch sound
		Vector3 pos = msg.hook.transform.position;
		player.Play("hookDetatch", pos, 5f);
		
		// Add the car honking sound
		CollisionSounds script = (CollisionSounds)msg.pickup.GetComponent(typeof(CollisionSounds));
		
		if (script && script.objectType == "Car") {
			if (msg.pickup.rigidbodyC.velocity.magnitude > 5f) {
				PlaySoundUntilImpact flyingSound = (PlaySoundUntilImpact)msg.pickup.gameObject.AddComponent(typeof(PlaySoundUntilImpact));
				flyingSound.callbackObject = gameObject;
				flyingSound.callbackFunction = "_CarLand";
			}
		}
	}
	
	/// <summary>
	/// After a quick turn honk, play the normal last bit of the car honk at the place where the car has landed
	/// </summary>
	/// <param name="flyingSound">
	/// Sound component of the flying car.  Used for the position of the sound.
	/// </param>
	public void _CarLand(PlaySoundUntilImpact flyingSound) {
		player.Play("carHornShort", flyingSound.transform.position);
	}
	
	/// <summary>
	/// Play building started sounds
	/// </summary>
	/// <param name="msg">
	/// Message from the game that contains information about the building.
	/// </param>
	public void _BuildingStarted(MessageBuildingStarted msg) {
		Vector3 pos = msg.building.transform.position;
		
		if (msg.property.owner == EnumSide.Union) {
			player.Play("buildingStarted", pos, 1f);
		}
		else {
			player.Play("floorScab1", pos, 1f);
		}
	}

	/// <summary>
	/// Play a sound when a floor was removed
	/// </summary>
	/// <param name="msg">
	/// Message from the game that contains information about which floor was removed.
	/// </param>
	public void _BuildingFloorRemoved(MessageBuildingFloorRemoved msg) {
		Vector3 pos = msg.building.transform.position;
		
		player.Play("floorRemoved", pos, 0.7f);
	}
	
	/// <summary>
	/// Play a sound when a floor was added
	/// </summary>
	/// <param name="msg">
	/// Message from the game that contains information about which floor was added.
	/// </param>
	public void _BuildingFloorAdded(MessageBuildingFloorAdded msg) {
		Vector3 pos = msg.building.transform.position;
		
		switch (msg.floorCount) {
		case 2:
			if (msg.property.owner == EnumSide.Union)
				player.Play("floor2", pos, 1f);
			if (msg.property.owner == EnumSide.Scab)
				player.Play("floorScab2", pos, 1f);
			break;
		case 3:
			if (msg.property.owner == EnumSide.Union)
				player.Play("floor3", pos, 1f);
			if (msg.property.owner == EnumSide.Scab)
				player.Play("floorScab3", pos, 1f);
			break;
		case 4:
			if (msg.property.owner == EnumSide.Union)
				player.Play("floor4", pos, 1f);
			if (msg.property.owner == EnumSide.Scab)
				player.Play("floorScab4", pos, 1f);
			break;
		case 5:
			if (msg.property.owner == EnumSide.Union)
				player.Play("floor5", pos, 1f);
			if (msg.property.owner == EnumSide.Scab)
				player.Play("floorScab5", pos, 1f);
			break;
		default:
			if (msg.property.owner == EnumSide.Union)
				player.Play("floor6", pos, 1f);
			if (msg.property.owner == EnumSide.Scab)
				player.Play("floorScab6", pos, 1f);
			break;
		}
	}
	
	/// <summary>
	/// Play an impact noise when a pickup hits something
	/// </summary>
	/// <param name="msg">
	/// Message from the game containing information about the collision between a
	/// pickup and another object.
	/// </param>
	public void _Impact(MessageImpact msg) {
		float volume = Helpers.RemapRange(msg.magnitude, 2f, 10f, 1f, 3f);
		Impact(msg.pickupable.transform.position);
	}

	/// <summary>
	/// Play sounds when a building is finished
	/// </summary>
	/// <param name="msg">
	/// Message from the game containing information about the building that finished.
	/// </param>
	public void _BuildingFinished(MessageBuildingFinished msg) {
		FinishBuilding(msg.building.transform.position);
	}
	
	/// <summary>
	/// Play sounds when a floor has been destroyed
	/// </summary>
	/// <param name="msg">
	/// Message from the game containing information about the floor that was destroyed.
	/// </param>
	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		// Pick the right sound effect based on the current intensity
		Vector3 pos = msg.floor.transform.position;
		if (breakIntensity < 2) {
			player.Play("breakLevelOne", pos, 1f);
			breakIntensity++;
		}
		else if (breakIntensity < 4) {
			player.Play("breakLevelTwo", pos, 1f);
			breakIntensity++;
		}
		else {
			player.Play("breakLevelThree", pos, 1f);
		}
	}
	
	/// <summary>
	/// Play a guitar chord noise.  Used specifically for a score multiplier up.
	/// </summary>
	/// <param name="pos">
	/// Position of the score multiplier up.
	/// </param>
	public void GuitarChord(Vector3 pos) {
		player.Play("guitarChord", pos, 1f);
	}
	
	/// <summary>
	/// Play a car impact noise.  Used specifically when a car impacts something (differnet than the
	/// regular impact noise).
	/// </summary>
	/// <param name="pos">
	/// Position of the impact.
	/// </param>
	public void CarImpact(Vector3 pos) {
		player.Play("carImpact", pos, 1f);
	}
	
	/// <summary>
	/// Play a generic impact sound for collisions.
	/// </summary>
	/// <param name="pos">
	/// Position of the impact.
	/// </param>
	public void Impact(Vector3 pos) {
		player.Play("impact", pos, 4f);
	}
	
	/// <summary>
	/// Play a sound when the building is complete
	/// </summary>
	/// <param name="pos">
	/// Location to play the sound effect.
	/// </param>
	public void FinishBuilding(Vector3 pos) {
		player.Play("chimes", pos, 1f);
		player.Play("fireworks", pos, 1f);
	}
	
	/// <summary>
	/// Find and play a wibbly dibbly sound, usually going in conjuction with another sound.
	/// If the specific emotion can't be found, don't play a sound, and print an error.
	/// </summary>
	/// <param name="emotion">
	/// Emotion being displayed.
	/// </param>
	public void UnionSpeak(string emotion) {
		// If we can find that emotion
		if (!string.IsNullOrEmpty((string)unionEmotionSoundPairsLookup[emotion])) {
			player.Play((string)unionEmotionSoundPairsLookup[emotion]);
		}
		else {
			Debug.LogError("Can not find union sound for emotion: " + emotion);
		}
	}
	
	/// <summary>
	/// Find and play a wibbly dibbly sound, usually going in conjuction with another sound.
	/// If the specific emotion can't be found, don't play a sound, and print an error.
	/// </summary>
	/// <param name="emotion">
	/// Emotion being displayed.
	/// </param>
	public void ScabSpeak(string emotion) {
		// If we can find that emotion
		if (!string.IsNullOrEmpty((string)scabEmotionSoundPairsLookup[emotion])) {
			player.Play((string)scabEmotionSoundPairsLookup[emotion]);
		}
		else {
			Debug.LogError("Can not find scab sound for emotion: " + emotion);
		}
	}
}
