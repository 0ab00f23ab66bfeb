using System.Collections;

/// <summary>
/// The scores of a game or a level: its clock, total and every score event.
/// </summary>
public class DataScores {
	public ScoreKeeper keeper;
	public float time = 0;
	public int total = 0;
	public ArrayList scoreEvents = new ArrayList();
	
	public DataScores(ScoreKeeper keeper) {
		this.keeper = keeper;
	}
	
	public void AddEvent(DataScoreEvent scoreEvent) {
		scoreEvents.Add(scoreEvent);
		total += scoreEvent.points;
	}
	
	/// <summary>
	/// Watches the time, the total and the points of each scoring type under the title.
	/// </summary>
	public void ShowDebug(string title) {
		DebugWatch.Add(title, "Time", Helpers.FormatTime(time));
		DebugWatch.Add(title, "Total", total);
		Hashtable pointsByType = new Hashtable();
		foreach(DataScoreEvent e in scoreEvents) Helpers.HashtableAddTo(pointsByType, e.type, e.points);
		foreach(string type in pointsByType.Keys) DebugWatch.Add(title, keeper.GetDescription(type), pointsByType[type]);
	}
}
