/*
 * Drives a building piece's visuals. Damage shows smoke and flames based on the health ratio.
 * Finishing animates the shader's _BlendData, and on the bottom floor it also adds fireworks and
 * an awning. Destruction spawns explosion effects. Start registers the component with Messenger
 * under "buildings".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuildingVisuals : MonoBehaviour {
	
	public Renderer rendererC;

	Breakable breakable;
	BuildingPiece piece;

	ParticleGroup flames;
	ParticleGroup smoke;
	
	public float flameThreshold = 0.75f;
	public float smokeThreshold = 0.9f;

	public void Start () {
		breakable = (Breakable) GetComponent(typeof(Breakable));
		piece = (BuildingPiece) GetComponent(typeof(BuildingPiece));
		
		Messenger.instance.Listen("buildings", this);
	}

	public void OnDamaged(){
		if (!breakable) return;

		// For example, 60 of 100 health gives 0.6, which is below both 0.75 and 0.9, so flames and
		// smoke both start. Because smokeThreshold is higher, smoke appears before flames as
		// health drops.
		float healthPercentage = breakable.health / breakable.initialHealth;
		
		if (!flames) {
			if (healthPercentage < flameThreshold) {
				
				flames = (ParticleGroup) Instantiate(ConstructionManager.use.prefabFlameEffect);

				Helpers.SetParentAndPosition(flames.transform, transform);

				if (piece)
					new MessageFloorStartedBurning(piece);

			}
		}
		
		
		if (!smoke) {
			if (healthPercentage < smokeThreshold) {
				
				smoke 	= (ParticleGroup)	Instantiate(ConstructionManager.use.prefabSmokeEffect);


				Helpers.SetParentAndPosition(smoke.transform, transform);

				if (piece)
					new MessageFloorStartedSmoking(piece);

			}
		}
		
		// If health rises back above a threshold, its effect is removed. At exactly the threshold,
		// nothing is spawned or removed.
		if (flames && healthPercentage > flameThreshold) {
			flames.Destroy();
		}
		if (smoke && healthPercentage > smokeThreshold) {
			smoke.Destroy();
		}
	}


	// FINISH EFFECTS

	public void FinishEffect (float height, float radius, float angularSpeed, float particleDuration, float paintDuration) {

		// if first coat

        if (transform.position.y < 2)
			StartCoroutine(FinishParticles(height, radius, angularSpeed, particleDuration));

		// Painting always runs, but finish particles only run for pieces below height 2.
		StartCoroutine(PaintBuilding(paintDuration));
		
		// A piece with nothing downstairs gets fireworks and an awning. The awning takes
		// rendererC's material, and rendererC itself is hidden.
		if (piece.downstairs == null) {
			
            LaunchFireworks();

			Renderer awning = (Renderer) Instantiate(
				ConstructionManager.use.prefabAwningPart, 
				transform.position, 
				transform.rotation);

			awning.transform.parent = transform;
			
			rendererC.enabled = false;

			awning.material = rendererC.material;
		}
	}

    public void LaunchFireworks()
    {
        Component[] launchers = GetComponentsInChildren(typeof(FireworksLauncher));

        foreach (FireworksLauncher launcher in launchers)
            launcher.Fire();
    }

	/// <summary>
	/// Writes the same end state that PaintBuilding reaches: r and a are 1, b is 0, and g is kept.
	/// </summary>
	public void JumpToFinished () {
		Color color = rendererC.material.GetColor("_BlendData");
		color.r = 1;
		color.b = 0;
		color.a = 1;
		rendererC.material.SetColor("_BlendData", color);
	}

	public IEnumerator FinishParticles (float height, float radius, float angularSpeed, float particleDuration) {
		float timeAcquired = 0;

		Transform effect = (Transform) Instantiate(ConstructionManager.use.prefabFinishEffect, transform.position - Vector3.up * 1.5f, Quaternion.identity);

		ParticleEmitter emitter = effect.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
		// The emitter sits radius units out along local z, so rotating the effect makes it orbit
		// the piece.
		emitter.transform.localPosition = new Vector3(0, 0, radius);

		while (timeAcquired < particleDuration) {

			effect.Rotate(Vector3.up, angularSpeed * Time.deltaTime);

			// Sets the world y directly, so the effect climbs linearly from 0 to height over
			// particleDuration.
			float newHeight = height * (timeAcquired / particleDuration);

			Vector3 newPosition = effect.position;
			newPosition.y = newHeight;
			effect.position = newPosition;

			timeAcquired += Time.deltaTime;
			yield return null;
		}

		emitter.emit = false;
		// Unparenting the emitter lets its remaining particles outlive the destroyed effect
		// object.
		emitter.transform.parent = null;
		Destroy(effect.gameObject);
	}

	public IEnumerator PaintBuilding (float paintDuration) {
        
        if(animation)
            animation.Play();

		float timeAcquired = 0;

		Color blendData = rendererC.material.GetColor("_BlendData");

		while (timeAcquired < paintDuration) {
            
			float percentage = timeAcquired / paintDuration;

			rendererC.material.SetColor("_BlendData", new Color(percentage, blendData.g, 0, percentage));
			timeAcquired += Time.deltaTime;
			yield return null;
		}

		// The loop exits before the percentage reaches 1, so this sets the exact end state. If
		// paintDuration is 0 or less, the loop is skipped and this runs at once.
		rendererC.material.SetColor("_BlendData", new Color(1, blendData.g, 0, 1));
	}

    public void OnBuildingDestroyed()
    {
        if (flames)
            flames.Destroy();

        if (smoke)
            smoke.Destroy();

        Instantiate(ConstructionManager.use.prefabExplosionDust, transform.position, Quaternion.identity);
        Instantiate(ConstructionManager.use.prefabExplosionFlash, transform.position, Quaternion.identity);
        Instantiate(ConstructionManager.use.prefabExplosionSmoke, transform.position, Quaternion.identity);
    }
}
