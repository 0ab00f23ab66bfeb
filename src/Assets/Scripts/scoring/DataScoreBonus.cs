/// <summary>
/// A bonus scored by name (ScoreKeeper.Bonus): its display name, description and points.
/// </summary>
[System.Serializable]
public class DataScoreBonus {
	public string name;
	public string display;
	public string description;
	public int points;
}
