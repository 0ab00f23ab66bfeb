/*
 * Tracks the Union side's cash budget and score. FixedUpdate charges money each physics step for
 * wages and crane motion through Spend. Spend also takes one-off charges from the destruction
 * handlers, logs amounts per tag in receipts, updates the budget display and starts the one-shot
 * low and end warnings. The underscore message handlers award points through the private
 * ScoreEvent, which applies the universal multiplier, records the event with the ScoreKeeper and
 * refreshes the tickers and points display. Camera action events switch spending off and back on,
 * and a negative balance ends the game.
 */
#pragma warning disable 0168
#pragma warning disable 1718

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Gameplay/Score Manager")]
[Serializable]
public class ScoreManager : MonoBehaviour
{
	public float scoreUniversalMultiply = 1f;
	/// <summary>
	/// Starting budget. Below 1,000,000 the low-budget warning plays, and below endMoneyWarning
	/// time slows down.
	/// </summary>
	public int money = 5000000;
	public int endMoneyWarning = 250000;
	/// <summary>
	/// Wages per second, charged as costPerSecond × deltaTime, e.g. 5000 × 0.02 = 100 per physics
	/// step.
	/// </summary>
	public int costPerSecond = 5000;
	/// <summary>
	/// Per-second crane cost range, interpolated from the crane's yaw speed between rest and
	/// yawMaxSpeed.
	/// </summary>
	public float craneCostLow = 300f;
	public float craneCostHigh = 700f;
	public BlurredNumberDisplay displayBudget;
	public BlurredNumberDisplay displayPoints;
	public TickerSpawner tickerBudget;
	public TickerSpawner tickerPoints;
	public GUIText sandboxText;
	/// <summary>
	/// Accumulated spending per tag, such as "Wages", "Crane" or "City Lawsuit".
	/// </summary>
	public Hashtable receipts = new Hashtable();

	private int backgroundBuildingsDestroyed = 0;
	/// <summary>
	/// Building whose floors are feeding the stack combo; a floor added to any other building
	/// resets that combo.
	/// </summary>
	private Building currentBuildingCombo;

	private ScoreKeeper keeper;
	private Crane crane;

	private bool isGameOver = false;

	private bool didLowBudgetWarning = false;
	private bool didEndBudgetWarning = false;


	/// <summary>
	/// Set while a camera action event runs, so Spend charges nothing.
	/// </summary>
	private bool spendOverride = false;
	/// <summary>
	/// Budget at Start, which the display keeps showing in sandbox mode.
	/// </summary>
	private int moneyStart = 0;

	public static ScoreManager use;

	public void Awake()
	{
		// Exposes this instance to other components through the static use field.
		use = this;
		AttackTrack.activeTrackers = new ArrayList();
	}

	public void Start()
	{
		this.keeper = ScoreKeeper.instance;

		// Without the keeper no listeners are registered, and Start stops here.
		if(!keeper) {
			Debug.LogError("ScoreManager can't find the ScoreKeeper");
			return;
		}

		keeper.manager = this.gameObject;
		crane = ConstructionManager.use.unionSite.crane;

		Messenger.use.Listen("building", this);
		Messenger.use.Listen("crane", this);
		Messenger.use.Listen("collision", this);
		Messenger.use.Listen("gameplay", this);
		Messenger.use.Listen("camera", this);

		moneyStart = money;

		if(Global.use.isSandbox) {
			displayBudget.gameObject.active = false;
			sandboxText.enabled = true;
		}

		displayBudget.JumpTo(money);
		displayPoints.JumpTo(0);
	}

	/// <summary>
	/// Subtracts amount and truncates the balance to int, then records the untruncated amount under
	/// tag. When display isn't empty it shows a budget ticker where {0} is the full amount and {1}
	/// the amount in thousands, e.g. 250000 gives "-$250,000" and "-$250k". Nothing is charged
	/// after game over or during a camera action event.
	/// </summary>
	public void Spend(float amount, string tag, string display)
	{
		if(isGameOver || spendOverride) return;

		money = ((int)(money - amount));
		// Both coroutines start on every charge below their threshold, but their flags let each
		// one run only once.
		if(money < 1000000) StartCoroutine(LowBudgetWarning());
		if(money < endMoneyWarning) StartCoroutine(EndBudgetWarning());

		displayBudget.target = money;
		Helpers.HashtableAddTo(receipts, tag, amount);

		if(display != string.Empty) {
			string displayAmount = string.Format("-${0:0,0}", amount);
			string displayAmountk = string.Format("-${0:0,0}k", (amount/1000));
			tickerBudget.Show(string.Format(display, displayAmount, displayAmountk));
		}

	}


	/// <summary>
	/// Runs once. Each frame until the time scale reaches 0, it sets the time scale from the
	/// balance, mapping endMoneyWarning down to 0 onto 1 down to 0.5 by the RemapRange arguments,
	/// so the game slows as money runs out.
	/// </summary>
	public IEnumerator EndBudgetWarning()
	{
		if(didEndBudgetWarning) yield break;

		didEndBudgetWarning = true;
		StartCoroutine(ThrobContinous());

		while(Time.timeScale != 0) {
			Time.timeScale = Helpers.RemapRange(money, endMoneyWarning, 0, 1f, 0.5f);
			yield return null;
		}
	}

	public IEnumerator ThrobContinous()
	{
		yield return StartCoroutine(ThrobBudget(1));
	}

	/// <summary>
	/// Plays the horn sequence once, then queues the low-budget explanation after the sequence
	/// finishes.
	/// </summary>
	public IEnumerator LowBudgetWarning()
	{
		if(didLowBudgetWarning) yield break;

		didLowBudgetWarning = true;
		yield return StartCoroutine(LowBudgetHorn());
		ConversationQueue.DoExplanation("LowBudgetExplanation");
	}

	/// <summary>
	/// Starts throbs of 0.9, 1.1 and 1.9 seconds at 0, 1 and 2.2 seconds. Each throb ends before
	/// the next starts, so each one captures the display's untinted color as original.
	/// </summary>
	public IEnumerator LowBudgetHorn()
	{
		GameSounds.instance.player.Play("lowMoney");
		StartCoroutine(ThrobBudget(0.9f));
		yield return new WaitForSeconds(1);

		StartCoroutine(ThrobBudget(1.1f));
		yield return new WaitForSeconds(1.2f);

		StartCoroutine(ThrobBudget(1.9f));
		yield return new WaitForSeconds(1.2f);
	}

	/// <summary>
	/// Fades the budget text to red over 40% of duration, holds for 20%, then fades back over 40%,
	/// e.g. 0.4, 0.2 and 0.4 seconds for duration 1. The color captured at the start is restored at
	/// the end.
	/// </summary>
	public IEnumerator ThrobBudget(float duration)
	{
		Color original = displayBudget.guiText.material.color;
		Color target = Color.red;

			float p = 0f;
			while(p < 1.0f) {
				displayBudget.guiText.material.color = Color.Lerp(original, target, Mathfx.Hermite(p));
				yield return 0;
				p += (Time.deltaTime / (duration*0.4f));
			}
			displayBudget.guiText.material.color = target;
			yield return new WaitForSeconds(duration*0.2f);
			p = 0f;
			while(p < 1.0f) {
				displayBudget.guiText.material.color = Color.Lerp(target, original, Mathfx.Hermite(p));
				yield return 0;
				p += (Time.deltaTime / (duration*0.4f));
			}
			displayBudget.guiText.material.color = original;
	}

	/// <summary>
	/// Awards bonuses for the following: more Union floors than scab floors, a Union building of
	/// height 6 or more, no scab buildings, at least four background buildings destroyed by the
	/// Union, and eight or more Union buildings. A separate bonus is given when
	/// CountBuildings(true) reaches eight.
	/// </summary>
	public void CalculateBonuses()
	{
		SiteHandler union = ConstructionManager.use.unionSite;
		SiteHandler scab = ConstructionManager.use.scabSite;

		if(union.CountFloors() > scab.CountFloors()) keeper.Bonus("unionwin");

		if(union.TallestBuildingHeight() >= 6) keeper.Bonus("tallbuilding");
		if(scab.CountBuildings() == 0) keeper.Bonus("emptyscab");
		if(backgroundBuildingsDestroyed >= 4) keeper.Bonus("wreckingball");

		if(union.CountBuildings() >= 8) keeper.Bonus("expansion");
		if(union.CountBuildings(true) >= 8) keeper.Bonus("blockcomplete");
	}

	public void FixedUpdate()
	{
		if(Gameplay.use.isIntro || isGameOver) return;

		// In sandbox mode the budget display stays at the starting amount and nothing is charged.
		if(Global.use.isSandbox) {
			displayBudget.JumpTo(moneyStart);
		}
		else {
			Spend(costPerSecond * Time.deltaTime, "Wages", string.Empty);
			// Crane cost per second grows with yaw speed. By the RemapRange arguments, half of
			// yawMaxSpeed costs 500 per second with the default 300 and 700.
			float craneCost = Helpers.RemapRange(Mathf.Abs(crane.angularVelocity), 0, crane.yawMaxSpeed, craneCostLow, craneCostHigh);
			Spend(craneCost * Time.deltaTime, "Crane", string.Empty);

			// Game over is set only once: the display is clamped to 0 and a MessageTimerFinished
			// is constructed, the same message Timer builds when time runs out.
			if(money < 0 && !isGameOver) {
				displayBudget.JumpTo(0f);
				isGameOver = true;
				new MessageTimerFinished();
			}
		}

	}

	public void Score_ComboDone(ScoreCombo combo) {
		// Combo tickers appear only from the third consecutive event.
		if(combo.type == "stack" && combo.currentCombo > 2) tickerPoints.Show(string.Format("{0}x Stack Combo!", combo.currentCombo));
		if(combo.type == "finishbuilding" && combo.currentCombo > 2) tickerPoints.Show(string.Format("{0}x Complete Combo!", combo.currentCombo));
	}

	public void _Impact(MessageImpact msg) {
		if(msg.property.last != EnumSide.Union) return;
		// Only throws last touched by the Union and longer than 20 meters score, at 200 points per
		// meter. A 25.7 m throw gives 5140 points and shows "25m".
		if(msg.flightDistance <= 20) return;

		int points = (int)(msg.flightDistance * 200);

		int distance = ((int)msg.flightDistance);
		DataScoreEvent note = ScoreEvent("throw", string.Empty + distance, points, msg.pickupable.transformC.position);
		tickerPoints.Show(string.Format("{0:0}m Throw! {1:#,0}", distance, note.points));
	}

	public void _BuildingStarted(MessageBuildingStarted msg) {
		if(msg.property.owner != EnumSide.Union) return;

		string tag = string.Empty;
		string verbose = string.Empty;
		DataScoreEvent note = null;

		// "stale" buildings are re-buildings
		if(msg.building.groundFloor.buildingHistory.Count == 1) {
			tag = "fresh";
			note = ScoreEvent("newbuilding", tag, 16000, msg.building.transform.position);
			verbose = "New";
		}
		else {
			tag = "stale";
			// Rebuilt buildings earn less the more often their ground floor has been used. The
			// RemapRange arguments map history count 1..5 onto 10000..0, so a count of 3 gives
			// 5000.
			int newPoints = ((int)Helpers.RemapRange(msg.building.groundFloor.buildingHistory.Count, 1, 5, 10000, 0));
			note = ScoreEvent("newbuilding", tag, newPoints, msg.building.transform.position);
			verbose = "Recycled";
		}

		currentBuildingCombo = msg.building;
		// A new building restarts the stack combo, and a zero-point "stack" event counts its
		// ground floor as the first story.
		ScoreCombo comboStack = (ScoreCombo)keeper.GetCombo("stack");
		comboStack.Reset();
		ScoreEvent("stack", tag+"-1", 0, msg.building.transform.position);

		tickerPoints.Show(string.Format("{1} Building: {2:#,0}", note.combo, verbose, note.points));
	}

	public void _BuildingFloorAdded(MessageBuildingFloorAdded msg) {
		if(msg.property.owner != EnumSide.Union) return;

		ScoreCombo comboStack = (ScoreCombo)keeper.GetCombo("stack");
		if(currentBuildingCombo != msg.building) {
			comboStack.Reset();
			currentBuildingCombo = msg.building;
		}

		string verbose = string.Empty;
		DataScoreEvent note = null;
		if(msg.floor.buildingHistory.Count == 1) {
			// Fresh floors earn 3400 per story number, e.g. the third story gives 10200 before the
			// multiplier. A reused floor breaks the combo and earns 500 per story.
			note = ScoreEvent("stack", "fresh-"+msg.floorCount, 3400*msg.floorCount, msg.floor.transform.position);
			string plural = note.combo <= 1 ? string.Empty : " Combo";
			verbose = string.Format("{0}{1} Story{2}", msg.floorCount, Helpers.OrdinalSuffix(msg.floorCount), plural);
		}
		else {
			comboStack.Reset();
			note = ScoreEvent("stack", "stale-"+msg.floorCount, 500*msg.floorCount, msg.floor.transform.position);
			verbose = "Recycled Stack";
		}

		tickerPoints.Show(string.Format("{1}: {2:#,0}", note.combo, verbose, note.points));
	}

	public void _BuildingFinished(MessageBuildingFinished msg) {
		if(msg.property.owner != EnumSide.Union) return;

		int totalBuildings = ConstructionManager.use.unionSite.CountBuildings(true);
		int buildingPoints = 0;
		// Completion earns 10000 per floor, plus 5000 per completed Union building when there is
		// more than one. For example, 4 floors with 3 completed buildings gives 40000 + 15000 =
		// 55000.
		if(totalBuildings > 1) buildingPoints = totalBuildings * 5000;
		DataScoreEvent note = ScoreEvent("finishbuilding", string.Empty+msg.floorCount, 10000*msg.floorCount + buildingPoints, msg.building.transform.position);

		ScoreCombo combo = (ScoreCombo)keeper.GetCombo("stack");
		if(combo.currentCombo > 1) tickerPoints.Show(string.Format("{0}x Stack Combo!", combo.currentCombo));
		string buildingNumber = string.Format("{0}{1} ", totalBuildings, Helpers.OrdinalSuffix(totalBuildings));

		tickerPoints.Show(string.Format("{3} Building Complete! {2:#,0}", note.combo, msg.floorCount, note.points, buildingNumber));
	}

	public void _BackgroundDestroyed(MessageBackgroundDestroyed msg) {
		if(msg.culprit == EnumSide.Union) {
			backgroundBuildingsDestroyed++;
			// Each background floor costs 75000, so 3 floors cost 225000. The destroyed count
			// feeds the wreckingball bonus.
			Spend(msg.backgroundBuilding.floors.Length*75000, "City Lawsuit", "{1} Collateral Damage");
		}
	}

	public void _FloorDestroyed(MessageFloorDestroyed msg) {
		// Both checks can apply to one floor: a scab floor last touched by the Union is charged to
		// the budget and also scores if it is an attack victim.
		if(msg.property.owner == EnumSide.Union ||
		   msg.property.last == EnumSide.Union) {
			Spend(!msg.floor.isFinished ? 165000 : 250000, "Union Property Destroyed", "{1} Union Property");
		}

		if(msg.property.owner == EnumSide.Scab && msg.isAttackVictim) {
			int newPoints = !msg.floor.isFinished ? 24000 : 45000;
			DataScoreEvent note = ScoreEvent("attack", "building", newPoints, msg.floor.transform.position);
			if(note.combo > 1) tickerPoints.Show(string.Format("{0}x Scabotage {1:#,0}", note.combo, note.points));
			else tickerPoints.Show(string.Format("Scab Sabotage {1:#,0}", note.combo, note.points));
		}
	}

	public void _AttackFinished(MessageAttackFinished msg) {
		if(msg.side != EnumSide.Union) return;

		int points = 0;
		// Gives 50 points per damage unit, and the quality label comes from the point total. For
		// example, damage 800 gives 40000 points, which is "Strong".
		points += ((int)(msg.totalDamage * 50));

		string quality = "Average ";
		if(points > 50000) quality = "Savage";
		else if(points > 35000) quality = "Strong";
		else if(points > 25000) quality = "Good";
		else if(points < 5000) quality = "Weak";

		string verboseDamageLevel = Helpers.GenericToString(msg.totalDamage);
		// An attack with zero damage records no event.
		if(points > 0) {
			DataScoreEvent note = ScoreEvent("attack", verboseDamageLevel + "-" + msg.buildingsDestroyed, points, Vector3.zero);
			tickerPoints.Show(string.Format("{0} Strike {1:#,0}", quality, note.points));
		}
	}

	public void _CameraActionEventStarted(MessageCameraActionEventStarted msg) {
		spendOverride = true;
	}

	public void _CameraActionEventEnded(MessageCameraActionEventEnded msg) {
		spendOverride = false;
	}

	/// <summary>
	/// Scales points by scoreUniversalMultiply before recording, e.g. 16000 × 1.5 = 24000. It then
	/// logs the description and points to the text ticker and moves the points display toward the
	/// level total.
	/// </summary>
	private DataScoreEvent ScoreEvent(string type, string variant, int points, Vector3 position) {
		points = ((int)(points * scoreUniversalMultiply));

		DataScoreEvent note = keeper.ScoreEvent(type, variant, points, position);

		TextTicker.instance.Add(string.Format("{0} {1}", keeper.GetDescription(note.type, note.variant), note.points));

		displayPoints.target = keeper.scoresLevel.total;

		// Once the level total exceeds 1,000,000, every later event starts the achievement
		// coroutine again.
		if(keeper.scoresLevel.total > 1000000) EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(167));
		return note;
	}

	public void Main() {
	}
}
