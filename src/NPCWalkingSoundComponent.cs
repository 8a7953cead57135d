/*
 * Reuses or adds an FMOD StudioEventEmitter in Awake, sets its event to soundEvent, and plays it
 * on each WalkSound call.
 */
using UnityEngine;
using FMODUnity;

public class NPCWalkingSoundComponent : MonoBehaviour {
	[EventRef]
	public string soundEvent = "";
	StudioEventEmitter emitter;

	private void Awake() {
		emitter = gameObject.GetComponent<StudioEventEmitter>();
		if (emitter == null) {
			emitter = gameObject.AddComponent<StudioEventEmitter>();
		}

		emitter.Event = soundEvent;
	}

	public void WalkSound() {
		emitter.Play();
	}
}
