// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: signs in a guest who has not paid,
// keeps the profile in memory for the run and reaches no server.
using UnityEngine;

public class Evvivan
{
	public static Evvivan instance = new Evvivan();
	public static Evvivan use = instance;

	public EvvivanProfile profile = new EvvivanProfile();
	public string versionID = "0";
	public int gameLogID = 0;

	public bool isWebPlayer
	{
		get { return Global.use.build == EnumBuildTarget.EvvivanWeb; }
	}

	public void Login()
	{
		Debug.Log("signed in as " + profile.name);
	}

	public void SaveProfile()
	{
		Debug.Log("profile saved");
	}

	public static EvvivanForm GetForm()
	{
		return new EvvivanForm();
	}
}
