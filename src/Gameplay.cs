/*
 * Runs one game session: Start begins periodic profile saving, registers for "gameplay" messages
 * and, outside sandbox mode, plays the intro and budget hint for early games. _TimerFinished then
 * freezes time and shows the summary.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Gameplay/Gameplay")]
public class Gameplay : MonoBehaviour
{
	public bool isIntro = true;
	public HintCraneControls hintControls;
	public HintBudget hintBudget;
	public static Gameplay use;
	
	public void Awake()
	{
		use = this;
	}
	
	public IEnumerator Start()
	{
		StartCoroutine_Auto(SaveProfileLoop());
		Messenger.use.Listen("gameplay", this);
		
		new MessageNewGame();
		if(Global.use.isSandbox)
		{
			isIntro = false;
		}
		else
		{
			// Runs only while the same-version game count is at most 1 and the profile hash is not
			// "debug"; a count of 2 skips it.
			if(Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) <= 1 && Evvivan.instance.profile.hash != "debug")
			{
				yield return StartCoroutine_Auto(IntroSequence());
			}
			isIntro = false;
			if(Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) <= 1 && Evvivan.instance.profile.hash != "debug")
			{
				yield return new WaitForSeconds(5f);//otherwise, the balloon comes in too early and we're not ready for it yet
				ConversationQueue.DoExplanation("BudgetExplanation");
				yield return new WaitForSeconds(1f);
				
				Instantiate(hintBudget);
			}
		
		}
		yield return null;
	}
	
	public IEnumerator SaveProfileLoop()
	{
		// Saves first after 5 seconds, then every 30, for as long as this object runs coroutines.
		yield return new WaitForSeconds(5);
		while(true)
		{
			Evvivan.instance.SaveProfile();
			yield return new WaitForSeconds(30);
		}
	}
	
	public IEnumerator IntroSequence()
	{
		yield return new WaitForSeconds(1.1f);
		ConversationQueue.DoExplanation("HelloSequence");
		yield return new WaitForSeconds(6.5f);
		CameraManager.use.triggerBlimpOn=true;
		yield return new WaitForSeconds(9);
		CameraManager.use.triggerBlimpOff=true;
		yield return new WaitForSeconds(3);
		Instantiate(hintControls);
		yield return null;
	}
	
	
	//--- Messages --- 
	public IEnumerator _TimerFinished(MessageTimerFinished msg)
	{
		ScoreManager.use.CalculateBonuses();
		
		Time.timeScale = 0;
		yield return null;
		GameSounds.instance.player.Play("endHorn");
		// With timeScale at 0, WaitForSeconds would never finish, so this waits 1.8 real seconds.
		yield return Global.use.StartCoroutine_Auto(Global.use.WaitForRealSeconds(1.8f));
		Rect r = Helpers.RectCentered(564, 450);
		r.y -= 10;
		EvvivanGameSummary.Show();
		yield return null;
	}
	
	public void Main()
	{
	}
	
}
