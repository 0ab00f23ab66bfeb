using UnityEngine;
using System.Collections;

/// <summary>
/// A list of recent lines drawn at a corner or edge of the screen, each gone after lifeTime seconds.
/// </summary>
public class TextTicker : MonoBehaviour
{
	public TextTickerAnchor anchor = TextTickerAnchor.BottomLeft;
	public float lifeTime = 4f;
	public float width = 300f;
	public float height = 200f;

	private ArrayList lines = new ArrayList();
	private ArrayList times = new ArrayList();

	public static TextTicker instance;

	public void Awake()
	{
		instance = this;
	}

	public void Add(string text)
	{
		lines.Add(text);
		times.Add(Time.time);
	}

	public void Update()
	{
		while(times.Count > 0 && Time.time - (float)times[0] > lifeTime) {
			lines.RemoveAt(0);
			times.RemoveAt(0);
		}
	}

	public void OnGUI()
	{
		// the anchors run TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight
		int column = (int)anchor % 3;
		bool bottom = (int)anchor >= 3;
		GUILayout.BeginArea(new Rect(column * (Screen.width - width) / 2, bottom ? Screen.height - height : 0, width, height));
		if(bottom) GUILayout.FlexibleSpace();
		foreach(string line in lines) GUILayout.Label(line);
		GUILayout.EndArea();
	}
}
