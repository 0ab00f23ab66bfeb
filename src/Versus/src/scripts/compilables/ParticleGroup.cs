/*
 * Controls every particle emitter and animator under this object as one group, and can destroy the
 * group after a timer.
 */
using System.Collections;
using UnityEngine;

public class ParticleGroup : MonoBehaviour
{
	public bool letParticlesAutodestruct = true;
	public bool selfDestruct = false;
	public float selfDestructTimer = 0.0f;
	private ParticleEmitter[] emitters;
	private ParticleAnimator[] animators;
	
	public IEnumerator Start()
	{
		emitters = GetComponentsInChildren<ParticleEmitter>();
		animators = GetComponentsInChildren<ParticleAnimator>();

		if (selfDestruct) 
		{
			yield return new WaitForSeconds(selfDestructTimer);
			Destroy();
		}
	}
	
	public void Destroy()
	{
		SetEmit(false);
		if (letParticlesAutodestruct && animators != null)
			foreach (ParticleAnimator anim in animators)
				if (anim)
				{
					anim.autodestruct = true;
					// Detached and set to autodestruct, so particles already emitted play out
					// instead of vanishing with the group.
					anim.transform.parent = null;
				}
		Helpers.DestroyWithWarning(gameObject);
	}
	
	public void SetEmit(bool emit)
	{
		// Emitters are cached in Start, so calls made before then do nothing.
		if (emitters == null)
			return;
		foreach (ParticleEmitter emitter in emitters)
			if (emitter)
				emitter.emit = emit;
	}
}
