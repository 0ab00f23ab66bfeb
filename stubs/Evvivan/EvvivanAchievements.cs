// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: achievements are recorded here
// and logged instead of being sent to the portal. None are earned in sandbox.
using UnityEngine;
using System.Collections;

public class EvvivanAchievements : MonoBehaviour
{
	public static EvvivanAchievements instance;
	public ArrayList earned = new ArrayList();

	public void Awake()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator Did(int id)
	{
		if (!Global.use.isSandbox && !earned.Contains(id))
		{
			earned.Add(id);
			Debug.Log("achievement " + id);
		}
		yield break;
	}
}
