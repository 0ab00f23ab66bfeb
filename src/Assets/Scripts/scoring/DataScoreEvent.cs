using UnityEngine;

/// <summary>
/// One scoring, as logged.
/// </summary>
public class DataScoreEvent {
	public string type;
	public string variant;
	public int points;
	public int combo;
	public Vector3 position;
	public float levelTime;
	public float gameTime;
	public string levelID;
	
	public DataScoreEvent(string type, string variant, int points, int combo, Vector3 position, float levelTime, float gameTime, string levelID) {
		this.type = type;
		this.variant = variant;
		this.points = points;
		this.combo = combo;
		this.position = position;
		this.levelTime = levelTime;
		this.gameTime = gameTime;
		this.levelID = levelID;
	}
	
	/// <summary>
	/// A compact record for the level log: the fields joined with ",", the position in whole units, times in tenths of seconds.
	/// </summary>
	public override string ToString() {
		return string.Format("{0},{1},{2},{3},{4},{5},{6},{7:0.0},{8:0.0},{9}",
			type, variant, points, combo,
			Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y), Mathf.RoundToInt(position.z),
			levelTime, gameTime, levelID);
	}
}
