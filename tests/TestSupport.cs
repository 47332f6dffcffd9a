using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as Program does, on a save file of the test's own, and runs frames.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");

	/// <summary>A fresh launch: the save file is read again and launch-wide flags start over.</summary>
	protected void Launch(string scene = "Room")
	{
		Review.popup_flag = true;
		Scenes.Start(prefs, scene);
	}

	protected static void Frames(int count, float seconds = 1f / 30f)
	{
		for (int i = 0; i < count; i++) Engine.Step(seconds);
	}

	/// <summary>Runs frames covering the given seconds of game time.</summary>
	protected static void Play(float seconds)
	{
		Frames((int)Math.Ceiling(seconds * 30f) + 1);
	}

	/// <summary>A launch with the tutorial already done.</summary>
	protected void LaunchPastTutorial(string scene = "Room")
	{
		Launch();
		User.TutorialId = 9;
		Launch(scene);
	}

	protected static GameObject Find(string path) { return Program.Resolve(path); }

	/// <summary>Input to an object, as the UI camera sends it during a frame.</summary>
	protected static void Touch(GameObject go, string message, object value)
	{
		Tap(go, message, true, value, false);
	}

	/// <summary>A tap that the host would refuse (hidden, closed or disabled) fails the test.</summary>
	static void Tap(GameObject go, string message, bool hasValue, object value, bool requireReceiver)
	{
		Engine.StartPending();
		Assert.True(Program.Touchable(go), go.name + " cannot be touched");
		Engine.Send(go, message, hasValue, value, requireReceiver);
		Frames(1);
	}

	protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	protected static int Mission(int id, string field = "AchievementNum")
	{
		return SingletonMonoBehaviour<MissionData>.Instance.getUserMissionData()[id][field];
	}

	protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

	/// <summary>Tweened positions land within a hair of their target.</summary>
	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
	}

	protected static void Send(string path, string method, object value = null)
	{
		Tap(Find(path), method, value != null, value, true);
	}

	protected static UserData User { get { return SingletonMonoBehaviour<UserData>.Instance; } }

	public virtual void Dispose()
	{
		File.Delete(prefs);
	}
}
