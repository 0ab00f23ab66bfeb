// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: no server is reached; a submitted
// form is recorded under its action in `submitted` and logged.
using UnityEngine;
using System.Collections;

public class EvvivanForm
{
	public static Hashtable submitted = new Hashtable();
	private Hashtable fields = new Hashtable();
	private string query = "";

	public void AddField(string name, string value)
	{
		fields[name] = value;
		query += (query == "" ? "" : "&") + name + "=" + value;
	}

	public void AddField(string name, int value)
	{
		AddField(name, value.ToString());
	}

	public void Submit(string action)
	{
		submitted[action] = fields;
		Debug.Log("form " + action + ": " + query);
	}
}
