/*
 * Base for the test classes, which run one at a time because they share static engine state. The
 * constructor points persistent data at a temporary folder, wipes PlayerPrefs, restarts time,
 * releases the mouse and registers the scenes, so each test starts alike. The helpers find objects
 * and drive the game through Program: Play saves a level and clicks Play at home, and Shoot fires
 * and then runs frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from cleared PlayerPrefs in a temporary folder, with time running.</summary>
public abstract class GameTest {
	/// <summary>
	/// Static, so one folder serves the whole run, which is why the Space test deletes its png.
	/// </summary>
	protected static readonly string data = Path.Combine (Path.GetTempPath (), "shooter-tests-" + Guid.NewGuid ());

	protected GameTest () {
		Environment.SetEnvironmentVariable ("UNITY_PERSISTENT_DATA_PATH", data);
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Input.SetMouseButton (false);
		Scenes.Register ();
	}

	protected static UIHandlerMain Ui => GameObject.Find ("Main Camera").GetComponent<UIHandlerMain> ();
	protected static string Text (string name) => GameObject.Find (name).GetComponent<Text> ().text;
	protected static void Do (string verb, string arg = "") => Program.Command (verb, arg);
	protected static GameObject Block () => Object.FindObjectsOfType<ObstacleBehaviour> ().Last ().gameObject;
	protected static string Label (GameObject block) => block.GetComponent<ObstacleBehaviour> ().hitpointtxt.text;
	protected static BulletBehaviour[] Bullets () => Object.FindObjectsOfType<BulletBehaviour> ();

	protected static void Play (int level) {
		PlayerPrefs.SetInt ("hitup_levelno", level);
		Program.Load ("Hitup_HomeScene");
		Do ("click", "Play");
	}

	/// <summary>Holds a block still at a spot.</summary>
	protected static Rigidbody2D Hold (GameObject block, float x, float y) {
		block.transform.position = new Vector3 (x, y, 0);
		Rigidbody2D body = block.GetComponent<Rigidbody2D> ();
		body.gravityScale = 0;
		body.velocity = new Vector2 (0, 0);
		return body;
	}

	/// <summary>One shot at x, and time for it to fly up to the middle.</summary>
	protected static void Shoot (float x) {
		// Invariant culture sends 3.5 as "3.5" whatever the machine's locale.
		Do ("down", x.ToString (CultureInfo.InvariantCulture));
		Do ("up");
		Program.Run (25);
	}

	protected static void Lose () {
		Hold (Block (), 3, -8.2f);
		Program.Run (62);
	}
}
