// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: the standalone licence data.
// There is none here, so it always refuses.
public class EvvivanCookies
{
	public static bool dataOK
	{
		get { return false; }
	}

	public static string GetString(string key)
	{
		return "";
	}
}
