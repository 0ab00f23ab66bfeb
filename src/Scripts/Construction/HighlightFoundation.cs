/*
 * Marks an empty union foundation with the stack highlight while the highlight state is CanStack,
 * and removes it when the state changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("Construction/Highlight Foundation")]
[RequireComponent(typeof(TriggerTrackByLayer))]
public class HighlightFoundation : MonoBehaviour
{
	public Foundation foundation;
	ActionHighlight highlight;
	TriggerTrackByLayer tracker;

	public void Start ()
	{
		// Destroy is deferred to the end of the frame, so the rest of Start still runs.
		if (foundation.site.side != EnumSide.Union) Destroy(this);
		tracker = GetComponent(typeof(TriggerTrackByLayer)) as TriggerTrackByLayer;
		Messenger.use.Listen("highlights", this);
	}
	
	public void _HighlightStateChanged (MessageHighlightStateChanged msg)
	{
		DetermineState();
	}
	
	public void DetermineState()
	{
		if (HighlightManager.use.state == HighlightState.CanStack) {
			// A highlight already shown stays until the state leaves CanStack, even if a building
			// appears.
			if (!highlight) {
				if (!(foundation.building)) {
					highlight = Instantiate(ConstructionManager.use.prefabHighlightStack, transform.position, transform.rotation) as ActionHighlight;
				}
			}
		} else if (highlight) {
			highlight.Kill();
			highlight = null;
		}
	}
	
	public IEnumerator OnTriggerEnter ()
	{
		yield return null;
		DetermineState();
	}
	
	public IEnumerator OnTriggerExit ()
	{
		yield return null;
		DetermineState();
	}
}
