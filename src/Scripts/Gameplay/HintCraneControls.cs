/*
 * Pop-up that freezes game time and shows crane control tips until OK or Return is pressed. It
 * then fades out, sets timeScale back to 1 and destroys its object. The fades step by
 * Global.realDeltaTime, so they keep moving while timeScale is 0. In sandbox mode the object is
 * destroyed at Start and nothing is shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Gameplay/Hint Popups/Hint Crane Controls")]
public class HintCraneControls : MonoBehaviour {

public GUISkin skin;
public Rect rect;
private bool isDone;
private float fade;

public HintCraneControls()
{
	isDone = false;
	fade = 0.0f;
}

public void Start()
{
    if ( Global.use.isSandbox )
        UnityEngine.Object.Destroy(gameObject);
    else
        StartCoroutine(FadeIn());
}

public void OnGUI()
{
    GUI.skin = skin;
			
    // The full-screen dark label is drawn first, at half the fade alpha, so it dims the scene
    // behind the window.
    GUI.color = new Color( 0.2f, 0.2f, 0.2f, 0.5f * fade );
    GUI.Label( new Rect(  0, 0, Screen.width, Screen.height ), string.Empty, "blackoutbutton" );
    GUI.color = Color.white;
			
    Color color = GUI.color;
    color.a = fade;
    GUI.color = color;
    GUILayout.BeginArea( rect, "Controlling the Crane", "window");
    GUILayout.Label( "The crane automatically follows the mouse.");
    GUILayout.Label( "Click and hold to pick up pieces.");
    GUILayout.Label( "Drag pieces and release to stack.");
    GUILayout.Label( "Hold SPACE to view the Scab site.");
    GUILayout.FlexibleSpace();
    if ( GUILayout.Button("OK") )
        StartCoroutine(FadeOut());
    GUILayout.EndArea();
}

public void Update()
{
    if ( Input.GetKeyDown("return") )
        StartCoroutine(FadeOut());
}

public System.Collections.IEnumerator FadeIn()
{
				Time.timeScale = 0.0f;
				while ( fade < 1.0f ) {
					if ( isDone )
						yield break;
					// Dividing by 0.5 makes the fade-in take about half a second of real time; the
					// fade-out below takes about one.
					fade += Global.realDeltaTime / 0.5f;
					yield return 0;
				}
				fade = 1.0f;
                yield break;
}

public System.Collections.IEnumerator FadeOut()
{
				// isDone makes FadeOut run once even if OK and Return both fire, and it also ends
				// a FadeIn still running.
				if ( isDone )
					yield break;
				isDone = true;
				while ( fade > 0.0f ) {
					fade -= Global.realDeltaTime;
					yield return 0;
				}
				fade = 0.0f;
				Time.timeScale = 1.0f;
				UnityEngine.Object.Destroy(gameObject);
                yield break;
}

public void Main()
{
}

}
