using UnityEngine;

/// <summary>
/// A combo of one scoring type. Each scoring of the type raises the combo,
/// adds to its time and is magnified by it; ScoreKeeper counts the time down
/// and resets the combo when it runs out.
/// </summary>
[System.Serializable]
public class ScoreCombo {
	/// <summary>
	/// The scoring type this combo follows.
	/// </summary>
	public string type = string.Empty;
	
	/// <summary>
	/// Seconds each scoring adds to the combo's time, and the most it can hold.
	/// </summary>
	public float timePerCombo = 10f;
	public float maxTime = 20f;
	
	/// <summary>
	/// Added to the points magnifier for each step of the combo after the first.
	/// </summary>
	public float magnifierPerCombo = 0.5f;
	
	/// <summary>
	/// Share of this combo's time increase passed on to the other running combos,
	/// and share of what the others pass on that this combo takes.
	/// </summary>
	public float influenceOthers = 0f;
	public float influencedByOthers = 1f;
	
	/// <summary>
	/// Added, for each step of this running combo, to the magnifier of the other types' scorings,
	/// and share of the other running combos' magnifiers this type takes.
	/// </summary>
	public float magnifierToOthers = 0f;
	public float magnifierFromOthers = 1f;
	
	/// <summary>
	/// The whole magnifier is raised to this power.
	/// </summary>
	public float magnifierPow = 1f;
	
	public int currentCombo = 0;
	public float currentTime = 0;
	
	/// <summary>
	/// Points scored in the running (or last) combo.
	/// </summary>
	public int comboPoints = 0;
	
	public float GetTimeIncrease() {
		return timePerCombo;
	}
	
	public void AddTime(float time) {
		currentTime = Mathf.Clamp(currentTime + time, 0, maxTime);
	}
	
	public float GetMagnifierSame() {
		return 1f + magnifierPerCombo * (currentCombo - 1);
	}
	
	public float GetMagnifierToOthers() {
		return magnifierToOthers * currentCombo;
	}
	
	public float GetMagnifierFromOthers() {
		return magnifierFromOthers;
	}
	
	public void AddEvent(DataScoreEvent scoreEvent) {
		if(scoreEvent.combo == 1) comboPoints = 0;
		comboPoints += scoreEvent.points;
	}
	
	public void Reset() {
		currentCombo = 0;
		currentTime = 0;
	}
	
	/// <summary>
	/// Watches the combo in the current DebugWatch group.
	/// </summary>
	public void ShowDebug() {
		DebugWatch.Add("Combo "+type, string.Format("x{0} {1:0.0}s {2} points", currentCombo, currentTime, comboPoints));
	}
}
