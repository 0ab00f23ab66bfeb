using UnityEngine;
using System.Collections;

[AddComponentMenu("Scenes/Pregame Logos")]
public class SceneLogos : MonoBehaviour {
	
	public GUITexture logoPartner;
	public GUITexture logoEvnerix;
	public bool fadeEvnerixLogo = false;
	
	// Use this for initialization
	public IEnumerator Start () {
		
		// Wait for 1.5 seconds
		yield return new WaitForSeconds(1.5f);
		
		// Stop here if the standalone data is not valid
		if(Global.use.build == EnumBuildTarget.EvvivanStandalone && !EvvivanCookies.dataOK)
			yield break;
		
		// Fade out the partner logo
		float partnerAlpha = 0.5f;
		// Starting at 0.5 and dropping 0.8 per second, the fade takes about 0.625 seconds; the
		// last alpha written may be slightly below zero.
		while (partnerAlpha > 0f) {
			partnerAlpha -= Time.deltaTime * 0.8f;
			
			Color partnerColor = logoPartner.color;
			partnerColor.a = partnerAlpha;
			logoPartner.color = partnerColor;
			
			yield return null;
		}
		
		// Fade out the evnerix logo
		if (fadeEvnerixLogo) {
			// Wait for 1.5 seconds
			yield return new WaitForSeconds(1.5f);
			
			float evnerixAlpha = 0.5f;
			while (evnerixAlpha > 0f) {
				evnerixAlpha -= Time.deltaTime * 0.8f;
				
				Color evnerixColor = logoEvnerix.color;
				evnerixColor.a = evnerixAlpha;
				logoEvnerix.color = evnerixColor;
				
				yield return null;
			}
			
			// Make sure the logo is turned off before loading the next level
			logoEvnerix.enabled = false;
		}
		
		// Wait for 1 second
		yield return new WaitForSeconds(1f);
		
		// Check if we are a web player on a valid domain
		if (Evvivan.instance.isWebPlayer && Global.instance.build == EnumBuildTarget.EvvivanWeb) {
			bool validDomain = false;
			
			// Check for one of the valid domains
			foreach (string url in validUrls) {
				// A match anywhere in the full URL counts; with an empty list nothing matches and
				// the login flow never starts.
				if (Application.absoluteURL.Contains(url))
					validDomain = true;
			}
			
			if (!validDomain)
				yield break;
		}
		
		// Reached only if neither the standalone data check nor the domain check stopped the
		// coroutine.
		Global.instance.FlowLogin(false);
	}
	
	// Valid domains
	public string[] validUrls;

	public int show = 0;
	// # Show list
	// 0 = logos
	// 1 = hardware warning

	void OnGUI () {
		// Only 1 draws anything here; other values leave OnGUI empty.
		switch(show) {
			case 1:
				GUIHardware();
			break;
		}
	}
	
	public void GUIHardware() {
		
		GUILayout.BeginArea(Helpers.RectCentered(250, 150),
			"System Requirements Not Met", "window");
		
		
		GUILayout.Label("Unfortunately, your computer isn't fast enough to play Jetpack Brontosaurus.  Why not try one of our other games?");
		GUILayout.Label("Specifically, your video card does not support pixel/fragment shaders.");

		GUILayout.EndArea();
	}
}
