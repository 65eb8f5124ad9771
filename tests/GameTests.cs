/*
 * These xUnit tests drive the game with Program.Run commands against the stub engine. They check
 * the GUI lines of the last frame, the live components and static state such as the loaded level,
 * the cursor flags and the prefs. The constructor resets the prefs and rebuilds the Title scene,
 * and helpers find live components and compute a component's local forward direction.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one. An empty prefs
	/// dictionary keeps prefs.txt unread, and Start rebuilds Title. Engine statics such as
	/// Object.all, Time.frame and kept objects carry over from earlier tests.
	/// </summary>
	public GameTests() {
		PlayerPrefs.prefs = new();
		Program.Start();
	}

	/// <summary>
	/// GUI.drawn is cleared before each OnGUI, so the result holds only the lines of the last
	/// frame.
	/// </summary>
	static string Run(params string[] lines) {
		lines.ToList().ForEach(Program.Run);
		return string.Join("\n", GUI.drawn);
	}

	/// <summary>
	/// Prefab templates are never found, only the live objects and their copies.
	/// </summary>
	static T[] All<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

	/// <summary>
	/// The forward direction is +z turned by the local rotation alone, ignoring any parent.
	/// </summary>
	static Vector3 Forward(Component c) => c.transform.localRotation * new Vector3(0, 0, 1);

	[Fact]
	public void Title() {
		Assert.Contains("Sensiblity:040", Run("slide 40.7", "wait 0"));
		Assert.DoesNotContain("alert", Run("click Ranking", "wait 0"));
		Run("click Back", "click Quit", "click Start");
		Assert.True(Application.quit);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void Aim() {
		Run("slide 2", "click Start", "mouse 75 1000", "wait 1");
		Spin[] spins = All<Spin>();
		Assert.Equal(-0.866f, Forward(spins[0]).z, 3);
		Assert.InRange(Forward(spins[1]).y * 90, 55, 60);
	}

	[Fact]
	public void ThrowAndScore() {
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		Assert.StartsWith("label 0pt", Run("slide 1", "click Start", "wait 2.5", "fire", "wait 0.5"));
		Run("mouse 0 -15", "fire", "wait 1", "mouse 0 15");
		Assert.Empty(log.ToString());
		Assert.Equal("label 2pt\nlabel 28.72\ntext 1 at <0.50, 0.50, 9.90>", Run("fire", "wait 0.2"));
		Rigidbody board = All<Rigidbody>()[0];
		Assert.True(board.transform.position.y < 1);
		Assert.StartsWith("label 4pt", Run("fire", "wait 4"));
		Assert.Contains(board, All<Rigidbody>());
	}

	[Fact]
	public void Round() {
		Assert.Equal("label 0pt\nlabel 30.00\nlabel Ready", Run("click Start", "wait 2.9"));
		Assert.Equal("label 0pt\nlabel 29.12", Run("wait 1"));
		Assert.EndsWith("label 0.00", Run("wait 29.14"));
		Assert.Equal("Result", Application.loadedLevelName);
	}

	[Fact]
	public void Ranking() {
		for (int i = 0; i < 10; i++) PlayerPrefs.SetFloat("Player" + i, 10 - i);
		Assert.EndsWith("3pt\nlabel 3pt [alert]\nlabel 2pt\nbutton Back", Run("click Start", "wait 3.1", "fire", "wait 0.2", "fire", "wait 30"));
		// With prefs set to null, the next PlayerPrefs access loads prefs.txt if it exists and
		// otherwise starts empty.
		PlayerPrefs.prefs = null;
		Program.Start();
		Assert.Equal(RankingManager.MAX_RANKINGS, RankingManager.AddScore(1));
		Assert.EndsWith("4pt\nlabel 3pt\nlabel 3pt\nlabel 2pt\nbutton Back", Run("click Ranking", "wait 0"));
	}

	[Fact]
	public void Targets() {
		Run("click Start", "wait 2.1");
		RandomRotaion first = All<RandomRotaion>()[0];
		Assert.InRange(Math.Abs(Forward(first).x), 1e-6, 0.5);
		Run("wait 2");
		Assert.Equal(2, All<RandomRotaion>().Length);
		Assert.InRange(first.GetComponent<TimeLimiter>().GetPercent(), 0.5, 0.55);
		Run("wait 2.1");
		Assert.DoesNotContain(first, All<RandomRotaion>());
	}

	[Fact]
	public void Followers() {
		// Objects made outside a scene builder are live at once, so the first wait 0 gives them a
		// frame before the target moves.
		var mover = new GameObject("follower").AddComponent<LinearMovment>();
		var turner = mover.gameObject.AddComponent<LinearRotation>();
		mover.transform.position = Vector3.up;
		turner.target = mover.target = new GameObject("target").transform;
		turner.axis = mover.axis = Vector3.up;
		Run("wait 0");
		mover.target.position = new Vector3(5, 3, 5);
		Run("wait 0");
		Assert.Equal("<0.00, 4.00, 0.00>", mover.transform.position.ToString());
		Assert.Equal("<0.71, 0.00, 0.71>", Forward(turner).ToString());
	}

	[Fact]
	public void Panels() {
		Run("click Start", "wait 3.1", "fire", "wait 0.1");
		Assert.Single(All<Panel>());
		Run("wait 1");
		Assert.Empty(All<Panel>());
	}

	[Fact]
	public void UniqueObject() {
		// Other is made after Title was built, so the music object built there comes first in the
		// list of all objects.
		var other = new GameObject("other") { tag = "Other" }.AddComponent<UniqueObject>();
		UniqueObject music = All<UniqueObject>()[0];
		Run("wait 0", "click Start", "wait 0");
		Assert.Equal(new[] { music, other }, All<UniqueObject>());
	}

	[Fact]
	public void Cursor() {
		Run("click Start", "wait 0");
		Assert.True(Screen.lockCursor && !Screen.showCursor);
		Run("key Escape");
		Assert.True(Screen.showCursor);
		Run("key Escape", "wait 34");
		Assert.True(!Screen.lockCursor && Screen.showCursor);
	}
}
