using UnityEngine;

/// Counts events that come in quick succession: each one restarts the timer; when it runs out the run is over.
[System.Serializable]
public class RepeatTracker {
	public float seconds;
	
	private int count = 0;
	private float timer = 0;
	
	public RepeatTracker(float seconds) {
		this.seconds = seconds;
	}
	
	public void AddCount() {
		count += 1;
		timer = seconds;
	}
	
	public void TickDown() {
		timer -= Time.deltaTime;
	}
	
	public bool TimerUp() {
		return timer <= 0;
	}
	
	public int GetCount() {
		return count;
	}
	
	public void Disable() {
		count = 0;
		timer = 0;
	}
}
