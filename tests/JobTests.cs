/*
 * Checks each game job end to end: a test seeds PlayerPrefs, loads a scene or calls Play, sends
 * clicks, keys and mouse presses through Program, runs frames, then reads UI text, PlayerPrefs and
 * scene objects. Frame counts stand for seconds at sixty a second, as the firing test's speed * 60
 * shows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job in shared/DESIGN.md, through play/'s scenes and frames.</summary>
public class JobTests : GameTest {

	[Fact]
	public void Home_first_start_seeds_defaults () {
		Program.Load ("Hitup_HomeScene");
		Assert.Equal ("0", Text ("Best"));
		Assert.Equal ("0", Text ("Stars"));
		Assert.Equal ("Power : 1", Text ("PowerLabel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("hitup_powerinc"));
		// Shooter 0, selected by default, holds "0,0,1" and shooter 1 holds "0,1,0"; the other
		// tests show "0,1,0" keeping an Unlock button and "1,0,0" giving a Select button.
		Assert.Equal ("0,0,1", PlayerPrefs.GetString ("hitup_shooterdata0"));
		Assert.Equal ("0,1,0", PlayerPrefs.GetString ("hitup_shooterdata1"));
	}

	[Fact]
	public void Unlock_spends_stars_and_too_few_change_nothing () {
		PlayerPrefs.SetInt ("hitup_star", 5);
		Program.Load ("Hitup_HomeScene");
		Do ("click", "Unlock2");
		// 5 stars less the price leaves 1, so Unlock2 costs 4; the Unlock1 click with 1 star left
		// leaves the count, the data and the button as they were.
		Assert.Equal ("1", Text ("Stars"));
		Assert.Equal ("1,0,0", PlayerPrefs.GetString ("hitup_shooterdata2"));
		Assert.NotNull (GameObject.Find ("Select2"));
		Do ("click", "Unlock1");
		Assert.Equal (1, PlayerPrefs.GetInt ("hitup_star"));
		Assert.Equal ("0,1,0", PlayerPrefs.GetString ("hitup_shooterdata1"));
		Assert.NotNull (GameObject.Find ("Unlock1"));
	}

	[Fact]
	public void Select_demotes_the_shooter_selected_before_and_is_kept () {
		PlayerPrefs.SetString ("hitup_shooterdata3", "1,0,0");
		Program.Load ("Hitup_HomeScene");
		Do ("click", "Select3");
		Assert.Equal (3, PlayerPrefs.GetInt ("hitup_selectedshooter"));
		Assert.Equal ("1,0,0", PlayerPrefs.GetString ("hitup_shooterdata0"));
		Assert.NotNull (GameObject.Find ("Select0"));
		Program.Load ("Hitup_HomeScene");
		Assert.NotNull (GameObject.Find ("Selected3"));
		Assert.Null (GameObject.Find ("Selected0"));
	}

	[Fact]
	public void Play_opens_the_main_scene_with_the_selected_shooter () {
		PlayerPrefs.SetInt ("hitup_selectedshooter", 4);
		Play (2);
		Assert.Equal (4, GameObject.FindGameObjectWithTag ("Shooter").GetComponent<ShooterBehaviour> ().shooterid);
		Assert.Equal ("Shooter4", Ui.shooterimg.sprite.name);
		Assert.Equal ("0", Text ("Score"));
		Assert.Equal ("0", Text ("Stars"));
		Assert.Equal ("10", Ui.powerstartxt.text);
	}

	[Fact]
	public void Level_setup_follows_the_saved_level () {
		Play (25);
		Assert.Equal ("25", Text ("LevelCurrent"));
		Assert.Equal ("26", Text ("LevelNext"));
		Assert.Equal (-3, GameObject.Find ("DashLine1").transform.position.y);
		Assert.Equal (7, GameObject.Find ("DashLine2").transform.position.y);
		Assert.Equal (1.4f, PlayerPrefs.GetFloat ("hitup_obsmass"), 3);
		Assert.Equal (1.9f, Block ().GetComponent<Rigidbody2D> ().gravityScale, 3);
		string[] saved = PlayerPrefs.GetString ("hitup_obsdata").Split (';');
		// hitup_obsdata reads level;block:block with each block a comma pair whose second field is
		// hitpoints, so "2;0,1:0,1:0,1" is level 2 with three blocks of 1.
		int[] hitpoints = saved [1].Split (':').Select (b => int.Parse (b.Split (',') [1])).ToArray ();
		Assert.Equal ("25", saved [0]);
		Assert.Equal (5, hitpoints.Length);
		Assert.All (hitpoints, hp => Assert.InRange (hp, 125, 249));
		Assert.Equal (hitpoints.Sum (), Ui.slider.maxValue);
		Assert.Equal (hitpoints [0].ToString (), Label (Block ()));
		Assert.InRange (GameObject.Find ("Star(Clone)").transform.position.y, -3, 7);
	}

	[Fact]
	public void Level_one_waits_on_the_instruction_until_release () {
		Play (1);
		Assert.NotNull (GameObject.Find ("Instruction"));
		float y = Block ().transform.position.y;
		// The block stays still while the instruction shows; a press and release sets the time
		// scale to 1 and removes it, then the block falls.
		Program.Run (30);
		Assert.Equal (y, Block ().transform.position.y);
		Do ("down", "0");
		Do ("up");
		Assert.Equal (1, Time.timeScale);
		Assert.Null (GameObject.Find ("Instruction"));
		Program.Run (10);
		Assert.True (Block ().transform.position.y < y);
	}

	[Theory]
	[InlineData (0, 1)]
	[InlineData (8, 2)]
	[InlineData (9, 3)]
	public void Holding_the_mouse_moves_the_shooter_and_fires_every_speed_seconds (int shooterid, int volley) {
		PlayerPrefs.SetInt ("hitup_selectedshooter", shooterid);
		Play (2);
		Hold (Block (), -3.5f, 9.5f);
		Do ("down", "-2");
		ShooterBehaviour shooter = GameObject.FindGameObjectWithTag ("Shooter").GetComponent<ShooterBehaviour> ();
		Assert.Equal (-2, shooter.transform.position.x);
		Assert.Equal (volley, Bullets ().Length);
		float y = Bullets () [0].transform.position.y;
		// speed seconds at sixty frames, plus two frames of slack, bring exactly one more volley,
		// doubling the count.
		Program.Run ((int)(shooter.speed * 60) + 2);
		Assert.Equal (2 * volley, Bullets ().Length);
		Assert.True (Bullets () [0].transform.position.y > y);
	}

	[Fact]
	public void Reflector_turns_and_sends_a_bullet_along_its_angle_less_90 () {
		Play (2);
		Hold (Block (), -3.5f, 9.5f);
		Transform reflector = GameObject.Find ("Reflector").transform;
		float z = reflector.rotation.eulerAngles.z;
		Program.Run (1);
		// At the default rotspeed the reflector turns one degree a frame.
		Assert.Equal (z + 1, reflector.rotation.eulerAngles.z, 3);
		reflector.GetComponent<RotateBehaviour> ().rotspeed = 0;
		// Stopped at 90 degrees, 90 less 90 is 0, so the bullet shot at x 3.5 is sent right with y
		// unchanged.
		reflector.rotation = Quaternion.Euler (new Vector3 (0, 0, 90));
		Shoot (3.5f);
		Vector3 before = Bullets () [0].transform.position;
		Program.Run (1);
		Vector3 after = Bullets () [0].transform.position;
		Assert.True (after.x > before.x);
		Assert.Equal (before.y, after.y, 3);
	}

	[Fact]
	public void A_hit_between_the_lines_takes_power_off_and_scores_and_a_block_at_zero_bursts () {
		PlayerPrefs.SetInt ("hitup_power", 3);
		Play (2);
		GameObject block = Block ();
		Hold (block, 0, 0);
		int hp = int.Parse (Label (block));
		Shoot (0);
		// Power 3 takes 3 hitpoints and adds 3 to both score and best score.
		Assert.Equal ((hp - 3).ToString (), Label (block));
		Assert.Equal ("3", Text ("Score"));
		Assert.Equal (3, PlayerPrefs.GetInt ("hitup_bestscore"));
		Assert.True (Ui.slider.value > 0);
		// With 2 left, a hit of 3 goes past zero: the block hides, its label stops at 0, a blast
		// in its colour plays and Block() finds a fresh block.
		block.GetComponent<ObstacleBehaviour> ().hitpointtxt.text = "2";
		Shoot (0);
		Assert.False (block.activeSelf);
		Assert.Equal ("0", Label (block));
		ParticleSystem blast = GameObject.Find ("Blast(Clone)").GetComponent<ParticleSystem> ();
		Assert.Equal (block.GetComponent<SpriteRenderer> ().color, blast.main.startColor);
		Assert.True (blast.isPlaying);
		Assert.NotEqual (block, Block ());
	}

	[Fact]
	public void Winning_saves_the_next_level_and_loads_it_with_the_score () {
		// Three 1-hitpoint blocks, so three single shots clear level 2.
		PlayerPrefs.SetString ("hitup_obsdata", "2;0,1:0,1:0,1");
		Play (2);
		for (int i = 0; i < 3; i++) {
			Hold (Block (), 0, 0);
			Shoot (0);
		}
		// The next level is saved at once; the win text shows after 60 frames and level 3 loads,
		// keeping the score, 92 frames later.
		Assert.Equal (3, PlayerPrefs.GetInt ("hitup_levelno"));
		Program.Run (60);
		Assert.Equal ("Level 2\nCompleted", Text ("WinText"));
		Program.Run (92);
		Assert.Equal ("3", Text ("LevelCurrent"));
		Assert.Equal ("3", Text ("Score"));
	}

	[Fact]
	public void A_block_at_the_bottom_or_on_the_shooter_or_a_bullet_on_the_shooter_loses () {
		PlayerPrefs.SetInt ("hitup_star", 4);
		Play (2);
		// Hiding the star keeps the shot from collecting it, so the stars stay at 4 while the hit
		// scores 1.
		GameObject.Find ("Star(Clone)").SetActive (false);
		Hold (Block (), 0, 0);
		Shoot (0);
		Lose ();
		Assert.False (Ui.isplay);
		Assert.Equal ("1", Text ("ReloadBest"));
		Assert.Equal ("1", Text ("ReloadScore"));
		Assert.Equal ("4", Text ("ReloadStars"));

		Play (2);
		// A block on the shooter hides the shooter within 2 frames, but the reload menu waits
		// about 60 more.
		Hold (Block (), 0, -7);
		Program.Run (2);
		Assert.False (GameObject.FindGameObjectWithTag ("Shooter").GetComponent<SpriteRenderer> ().enabled);
		Assert.Null (GameObject.Find ("ReloadMenu"));
		Program.Run (60);
		Assert.NotNull (GameObject.Find ("ReloadMenu"));

		Play (2);
		Hold (Block (), -3.5f, 9.5f);
		Transform reflector = GameObject.Find ("Reflector").transform;
		reflector.GetComponent<RotateBehaviour> ().rotspeed = 0;
		// At 0 degrees, 0 less 90 sends the bullet straight down onto the shooter.
		reflector.rotation = Quaternion.identity;
		Shoot (3.5f);
		Program.Run (30);
		Assert.NotNull (GameObject.Find ("ReloadMenu"));
	}

	[Fact]
	public void A_bullet_on_the_star_collects_it_and_it_comes_back_after_two_seconds () {
		Play (2);
		Hold (Block (), -3.5f, 9.5f);
		GameObject star = GameObject.Find ("Star(Clone)");
		// Placed in the shot's column at x -1; after 120 frames, two seconds, it shows again
		// somewhere between y -4 and 6.
		star.transform.position = new Vector3 (-1, 0, 0);
		Shoot (-1);
		Assert.False (star.GetComponent<SpriteRenderer> ().enabled);
		Assert.Equal ("1", Text ("Stars"));
		Assert.Equal (1, PlayerPrefs.GetInt ("hitup_star"));
		Program.Run (120);
		Assert.True (star.GetComponent<SpriteRenderer> ().enabled);
		Assert.InRange (star.transform.position.y, -4, 6);
	}

	[Fact]
	public void Power_buys_the_shown_gain_and_too_few_stars_change_nothing () {
		PlayerPrefs.SetInt ("hitup_star", 25);
		Play (2);
		// Losing opens the menu with Power: 25 stars pay 10 for power 2, the next price reads 20,
		// and the second click with 15 stars does nothing.
		Lose ();
		Do ("click", "Power");
		Assert.Equal ("Power : 2", Text ("PowerLabel"));
		Assert.Equal ("15", Text ("ReloadStars"));
		Assert.Equal ("2", Text ("PowerGain"));
		Assert.Equal ("20", Text ("PowerPrice"));
		Do ("click", "Power");
		Assert.Equal (2, PlayerPrefs.GetInt ("hitup_power"));
		Assert.Equal (15, PlayerPrefs.GetInt ("hitup_star"));
		Play (2);
		Program.Run (1);
		Assert.Equal (2, GameObject.FindGameObjectWithTag ("Shooter").GetComponent<ShooterBehaviour> ().hitpoint);
	}

	[Fact]
	public void Retry_replays_the_level_and_Home_goes_home () {
		Play (2);
		Lose ();
		Do ("click", "Retry");
		Assert.True (Ui.isplay);
		Assert.Null (GameObject.Find ("ReloadMenu"));
		Assert.Equal ("2", Text ("LevelCurrent"));
		Lose ();
		Do ("click", "Home");
		Assert.Equal ("Hitup_HomeScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.NotNull (GameObject.Find ("Play"));
	}

	[Fact]
	public void Space_writes_a_png_named_by_the_time () {
		Program.Load ("Hitup_HomeScene");
		Do ("key", "space");
		// Named by date and a six-digit time in the data folder, and starting with the PNG
		// signature.
		string png = Assert.Single (Directory.GetFiles (data, "*.png"));
		Assert.Matches (@"\d{4}-\d\d-\d\d-\d{6}\.png$", png);
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes (png).Take (4));
		// The folder lasts the whole run, so a leftover file would break the next Assert.Single.
		File.Delete (png);
	}

	[Fact]
	public void Color_picker_gives_block_colours_and_alternates_for_every_caller () {
		Play (2);
		Program.Run (1);
		ColorPicker picker = GameObject.Find ("ColorPicker").GetComponent<ColorPicker> ();
		Assert.Contains (Block ().GetComponent<SpriteRenderer> ().color, picker.colors2);
		Assert.Equal (picker.colors2 [2], picker.GetObsColorByInd (2));
		// Two hundred random draws should include the last colour, showing the range reaches the
		// final index.
		Assert.Contains (picker.colors2 [picker.colors2.Length - 1], Enumerable.Range (0, 200).Select (i => picker.GetRandomObsColor ()));
		Color a = new Color (1, 0, 0), b = new Color (0, 0, 1);
		// GetObsTwoColor gives a, b, a over three calls, even through a second lookup of the same
		// component; GetPingPongSize(2, 0.5) likewise alternates 2 and 1.5.
		Assert.Equal (a, picker.GetObsTwoColor (a, b));
		Assert.Equal (b, GameObject.Find ("ColorPicker").GetComponent<ColorPicker> ().GetObsTwoColor (a, b));
		Assert.Equal (a, picker.GetObsTwoColor (a, b));
		Assert.Equal (2, picker.GetPingPongSize (2, 0.5f));
		Assert.Equal (1.5f, GameObject.Find ("ColorPicker").GetComponent<ColorPicker> ().GetPingPongSize (2, 0.5f));
		Assert.Equal (2, picker.GetPingPongSize (2, 0.5f));
	}
}
