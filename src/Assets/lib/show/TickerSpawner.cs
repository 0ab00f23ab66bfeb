using UnityEngine;
using System.Collections;

/// <summary>
/// Shows texts (copies of a GUIText prefab) at this HUD position that rise and fade, then go.
/// </summary>
public class TickerSpawner : MonoBehaviour
{
	public GUIText prefab;
	public float lifeTime = 2f;
	public float rise = 0.1f; //in screen heights over the lifetime
	public float lineHeight = 0.04f; //texts shown together stack downwards

	private int showing = 0;

	public void Show(string text)
	{
		StartCoroutine(Rise(text));
	}

	public IEnumerator Rise(string text)
	{
		Vector3 start = transform.position - Vector3.up * lineHeight * showing;
		GUIText ticker = (GUIText)Instantiate(prefab, start, Quaternion.identity);
		ticker.text = text;
		Color color = ticker.material.color;
		showing++;

		float p = 0f;
		while(p < 1f) {
			ticker.transform.position = start + Vector3.up * rise * p;
			color.a = 1f - p;
			ticker.material.color = color;
			yield return 0;
			p += Time.deltaTime / lifeTime;
		}

		showing--;
		Destroy(ticker.gameObject);
	}
}
