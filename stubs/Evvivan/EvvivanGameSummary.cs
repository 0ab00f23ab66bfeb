// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: the end-of-game summary screen,
// showing the level's score and leading back to the main menu.
using UnityEngine;

public class EvvivanGameSummary : MonoBehaviour
{
	public static void Show()
	{
		ScoreKeeper.instance.SendLevelLog(); // the summary posts the level's score log
		new GameObject("Game Summary").AddComponent(typeof(EvvivanGameSummary));
	}

	public void OnGUI()
	{
		GUILayout.BeginArea(Helpers.RectCentered(564, 450), "Game Summary", "window");
		GUILayout.Label("Score: " + ScoreKeeper.instance.scoresLevel.total);
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Main Menu"))
		{
			Time.timeScale = 1;
			Application.LoadLevel("MainMenu");
		}
		GUILayout.EndArea();
	}
}
