/*
 * Persistent store of named numeric records, each with a per-level and a whole-run value; it
 * listens on the game channel and zeroes only the level values when a new game or level starts.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Gameplay/Record Keeper")]
public class RecordKeeper : MonoBehaviour
{
	public static RecordKeeper use;
	private Hashtable records = new Hashtable();

	public void Awake()
	{
		if (use && use != this)
		{
			Destroy(gameObject);
			return;
		}
		use = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Start()
	{
		Messenger.use.Listen("game", this);
	}

	public DataRecord AddTo(string name)
	{
		// Counts one occurrence: both values rise by one, and a record not seen before starts from
		// zero.
		DataRecord r = GetRecord(name);
		r.level += 1;
		r.global += 1;
		return r;
	}

	public void Save(string name, float value)
	{
		DataRecord r = GetRecord(name);
		// Keeps the highest value seen; with level 3 and global 8, saving 5 gives level 5 and
		// global 8.
		if (value > r.level)
			r.level = value;
		if (value > r.global)
			r.global = value;
	}

	private DataRecord GetRecord(string name)
	{
		if (records[name] == null)
			records[name] = new DataRecord();
		return (DataRecord)records[name];
	}

	private void ResetLevel()
	{
		foreach (DataRecord r in records.Values)
			r.level = 0;
	}

	//--- Messages ---
	public void _NewGame(MessageNewGame msg)
	{
		ResetLevel();
	}

	public void _NewLevel(MessageNewLevel msg)
	{
		ResetLevel();
	}
}

// One record: its value this level and over all games of the run
public class DataRecord
{
	public float level = 0;
	public float global = 0;

	public float GetLevel()
	{
		return level;
	}

	public float GetGlobal()
	{
		return global;
	}
}
