using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Scoring/Score Keeper")]
public class ScoreKeeper : MonoBehaviour {
	/// <summary>
	/// All scoring with this instance will be shown
	/// in a debug window.
	/// </summary>
	public bool debug = false;
	
	/// <summary>
	/// All scored points can be 'normalized' to a certain 
	/// unit (for consistency), for example multiples of
	/// 50 points. A normalization amount of 0 means no normalization.
	/// </summary>
	public int normalize = 50;
	
	/// <summary>
	/// The default format to use when showing scores.
	/// </summary>
	public ScoreDisplayFormat defaultFormat = ScoreDisplayFormat.Default;
	
	/// <summary>
	/// The different combo configurations for this instance.
	/// </summary>
	public ScoreCombo[] combos = new ScoreCombo[]{new ScoreCombo()};
	
	/// <summary>
	/// Descriptions displayed to the player when certain events
	/// occur. This is used when a ScoreEvent is created.
	/// </summary>
	public ScoreText[] descriptions;
	private Hashtable descriptionsLookup = new Hashtable();
	
	/// <summary>
	/// Bonuses for special events.
	/// </summary>
	public DataScoreBonus[] bonuses;
	private Hashtable bonusesLookup = new Hashtable();
	
	[HideInInspector]
	public DataScores scoresGame;
	
	[HideInInspector]
	public DataScores scoresLevel;

	private Hashtable comboLookup = new Hashtable();
	
	/// <summary>
	/// Used to notify the manager of achievements and other goals.
	/// </summary>
	[HideInInspector]
	public GameObject manager; 
	
	/// <summary>
	/// Optional.
	/// </summary>
	[HideInInspector]
	public string levelID = string.Empty;
	
	public static ScoreKeeper instance;
	
	public void Awake() {
		// Only the first instance survives. Later ones destroy their whole GameObject and return
		// before building any lookups.
		if(instance) {
			GameObject.Destroy(gameObject);
			return;
		}
		// Keeps the scores and combos across scene loads.
		GameObject.DontDestroyOnLoad(this);
		instance = this;
		
		// load descriptions
		foreach(ScoreCombo combo in combos) comboLookup[combo.type] = combo;
		// Keys are "type-variant"; calls without a variant look up "type-" with an empty variant.
		foreach(ScoreText text in descriptions) descriptionsLookup[text.type+"-"+text.variant] = text;
		foreach(DataScoreBonus bonus in bonuses) {
			bonusesLookup[bonus.name] = bonus;
			ScoreText text = new ScoreText();
			text.type = "bonus";
			text.variant = bonus.name;
			text.description = bonus.display;
			text.extra = bonus.description;
			// Bonuses are registered after descriptions, so a bonus overwrites any ScoreText with
			// the same "bonus-name" key.
			descriptionsLookup["bonus-"+bonus.name] = text;
		}
		
		// Creates scoresGame and scoresLevel so Update and ScoreEvent have data from the first
		// frame.
		NewGame();
	}
	
	public void Start() {
		Messenger.use.Listen("game",this);
	}
	
	/// <summary>
	/// Starts a new game, which means resetting
	/// the game and level scores.
	/// </summary>
	public void NewGame() {
		scoresGame = new DataScores(this);
		NewLevel();
	}
	
	/// <summary>
	/// Starts a new level, which means just resetting
	/// the level's score.
	/// </summary>
	public void NewLevel() {
		scoresLevel = new DataScores(this);
		// zero the combo
		foreach(ScoreCombo combo in combos) {
			combo.currentCombo = 0;
			combo.currentTime  = 0;
		}
	}

	/// <summary>
	/// Returns null for a type with no combo.
	/// </summary>
	public object GetCombo(string type) {
		return comboLookup[type];
	}
	
	/// <summary>
	/// Returns the description associated with the scoring
	/// type.
	/// </summary>
	public string GetDescription(string type) {
		return GetDescription(type,string.Empty);
	}
	
	/// <summary>
	/// Returns the description associated with the scoring
	/// type or variant.
	/// </summary>
	public string GetDescription(string type, string variant) {
		ScoreText text = (ScoreText)descriptionsLookup[type+"-"+variant];
		// With no matching entry, the variant is capitalized, or the type when the variant is
		// empty.
		return (text != null) ? text.description : Helpers.Capitalize( variant == string.Empty ? type : variant );
	}
	
	/// <summary>
	/// Gets the extra text associated with the type.
	/// </summary>
	public string GetExtraText(string type) {
		return GetExtraText(type,string.Empty);
	}
	
	/// <summary>
	/// Gets the extra text associated with the type or variant.
	/// </summary>
	public string GetExtraText(string type, string variant) {
		ScoreText text = (ScoreText)descriptionsLookup[type+"-"+variant];
		return (text != null) ? text.extra : string.Empty;
	}

	/// <summary>
	/// Create a score event of this type.
	/// <summary>
	public DataScoreEvent ScoreEvent(string type, string variant, int points) {
		return ScoreEvent(type,variant,points,Vector3.zero);
	}

	/// <summary>
	/// Create a score event of this type.
	/// <summary>
	public DataScoreEvent ScoreEvent(string type, string variant, int points, Vector3 position) {
		// normal scoring stuff
		ScoreCombo combo = null;
		
		// combo stuffs
		if(comboLookup[type] != null) {
			// get the combo
			combo = (ScoreCombo)comboLookup[type];
			
			// compute and update combo data (multiplus)
			combo.currentCombo++;
			// Runs after currentCombo is incremented, so it sees the new count.
			float inc = combo.GetTimeIncrease();
			combo.AddTime( inc );
			
			// push influence on others
			float incOthers = inc * combo.influenceOthers;
			foreach(ScoreCombo other in combos) {
				if(other == combo) continue;
				// Only combos that are already running get extra time; idle ones are never started
				// from here.
				if(other.currentCombo > 0) other.AddTime( incOthers * other.influencedByOthers );
			}
			
			// compute magnifier and all other combos' mags
			float mag = combo.GetMagnifierSame();
			foreach(ScoreCombo other in combos) {
				if(other == combo) continue;
				if(other.currentCombo > 0) 
					mag += other.GetMagnifierToOthers() * combo.GetMagnifierFromOthers();
			}
			
			// apply magnifier
			mag = Mathf.Pow(mag,combo.magnifierPow);
			// The cast truncates: 30 points at mag 1.5 gives 45, and at 1.49 gives 44.
			points = (int)(points * mag);
		} else if(type != "bonus") {
			Debug.LogWarning(string.Format("Tried to score an unknown combo type: '{0}'",type));
		}
		
		// normalize score
		if(normalize != 0) {
			// Integer division drops the remainder: with normalize 50, 120 becomes 100, 49 becomes
			// 0, and -70 becomes -50.
			points = points/normalize;
			points = points * normalize;
		}
	
		// add score event for logging
		DataScoreEvent scoreEvent = new DataScoreEvent(
			type,variant,points,
			combo==null ? 0 : combo.currentCombo, 
			position,scoresLevel.time,scoresGame.time,
			levelID
		);
		
		// The same event object goes into the game log, the level log and the combo.
		scoresGame.AddEvent( scoreEvent );
		scoresLevel.AddEvent( scoreEvent );
		
		if(combo != null) combo.AddEvent( scoreEvent );
		return scoreEvent;
	}
	
	public DataScoreEvent Bonus(string name) {
		if(Global.instance.debug) Debug.Log("Scoring Bonus: "+name);
		DataScoreBonus bonus = (DataScoreBonus)bonusesLookup[name];
		if(bonus==null) {
			Debug.LogWarning("No bonus found: "+name);
			return null;
		}
		return Bonus(name,bonus.points);
	}
	
	public DataScoreEvent Bonus(string name, int points) {
		if(bonusesLookup[name] == null) Debug.LogWarning("Scoring an unknown bonus: "+name);
		return ScoreEvent("bonus",name,points,Vector3.zero);
	}
	
	public void Update() {
		// clock runs in seconds
		scoresLevel.time = scoresLevel.time + Time.deltaTime;
		scoresGame.time = scoresGame.time + Time.deltaTime;
		
		// count down times
		foreach(ScoreCombo combo in combos) {
			float prevTime = combo.currentTime;
			combo.currentTime -= Time.deltaTime;
			// Clamping to 0 lets the Approximately check below see the drop to zero.
			if(combo.currentTime < 0) combo.currentTime = 0;
			
			// zero out the combo?
			if(!Mathf.Approximately(prevTime,0) && Mathf.Approximately(combo.currentTime,0)) {
				if(manager) manager.SendMessage("Score_ComboDone",combo,SendMessageOptions.DontRequireReceiver);
				combo.Reset();
			}
		}
		
		// debugging window
		if(debug) ShowDebug();
	}
	
	public void SendLevelLog() {
		// compose based on the level log's score events
		string str = string.Empty;
		// Each event is followed by "|", so the string ends with a trailing separator; an empty
		// log sends an empty string.
		foreach(DataScoreEvent e in scoresLevel.scoreEvents)
			str += e.ToString() + "|";
		
		// create the form and send
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("gamelogid",Evvivan.instance.gameLogID);
		form.AddField("scorelog",str);
		form.Submit("player_game_log");
	}
	
	/// <summary>
	/// Manually shows the debug log.
	/// </summary>
	public void ShowDebug() {
		// Output needs both this component's debug flag and the global debug flag.
		if(!Global.instance.debug) return;
		DebugWatch.Begin("ScoreKeeper");
			DebugWatch.Add("Score Game",scoresGame.total);
			DebugWatch.Add("Score Level",scoresLevel.total);
			foreach(ScoreCombo combo in combos) combo.ShowDebug();
		DebugWatch.End();
		
		scoresGame.ShowDebug("ScoreKeeper Game");
		scoresLevel.ShowDebug("ScoreKeeper Level");
	}
	
	/// <summary>
	/// Handle events from messenger
	/// </summary>
	public void _NewGame(MessageNewGame msg) {
		NewGame();
	}
	public void _NewLevel(MessageNewLevel msg) {
		NewLevel();
	}
}

[System.Serializable]
public class ScoreText {
	public string type;
	public string variant;
	public string description;
	public string extra;
}
