/*
 * Fades the glow's tint alpha in from zero when the object starts; Kill stops its particles and
 * destroys the object, while detached particles play out and remove themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActionHighlight : MonoBehaviour {
	public Renderer glow;
	private float initialAlpha = 0;
	private Color color;
	
	public IEnumerator Start() {
		color = glow.material.GetColor("_TintColor");
		initialAlpha = color.a;
		// The fade lasts about 1.2 seconds; the exact alpha is set after the loop because t stops
		// just short of 1.
		for(float t = 0f; t < 1; t += Time.deltaTime/1.2f) {
			color.a = initialAlpha * t;
			glow.material.SetColor("_TintColor",color);
			yield return null;
		}
		color.a = initialAlpha;
		glow.material.SetColor("_TintColor",color);
	}
	
	public void Kill() {
		foreach(ParticleEmitter emit in GetComponentsInChildren(typeof(ParticleEmitter))) {
			emit.emit = false;
		}
		foreach(ParticleAnimator anim in GetComponentsInChildren(typeof(ParticleAnimator))) {
			anim.autodestruct = true;
			anim.transform.parent = null;
		}
		Destroy(gameObject);
	}
}
