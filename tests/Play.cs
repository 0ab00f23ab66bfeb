using System;
using System.Collections.Generic;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game as the host starts it, for every test
static class Play
{
	public static void Scene(string scene, EnumBuildTarget build = EnumBuildTarget.EvvivanWeb)
	{
		Player.output = line => { };
		// statics outlive a test, so the player, profile, submitted forms and scene list are all
		// reset here, and tests do not run in parallel
		Player.Reset();
		Evvivan.instance.profile = new EvvivanProfile();
		EvvivanForm.submitted.Clear();
		Scenes.build = build;
		Scenes.debug = false;
		Scenes.Register();
		Player.Load(scene);
	}

	public static bool Logged(string text)
	{
		return Player.log.Exists(line => line.Contains(text));
	}

	public static bool Shown(string text)
	{
		return Player.screen.Exists(line => line.Contains(text));
	}

	// the cursor onto a point of the world, as the host's `point`
	public static void Point(Vector3 at)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(at);
		Player.Mouse(p.x, p.y);
	}

	// frames until done, at most that long
	public static bool Until(Func<bool> done, float seconds)
	{
		// 50 frames a second, so 2 seconds is at most 100 frames; done is checked once more after
		// the loop so that the last frame still counts
		for (int i = 0; i < seconds * 50 && !done(); i++) Player.Frames(1);
		return done();
	}
}
