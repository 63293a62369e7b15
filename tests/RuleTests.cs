/*
 * Pins the rules the jobs rely on: level bands for block weight, dash lines and block count, reuse
 * of saved blocks, bullets outside the dash lines, walls, single counting of a burst block, and a
 * stored star count that is never lowered.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest {

	[Theory]
	[InlineData (1, 1f, 1.3f, -4f, 6f, 3)]
	[InlineData (50, 2f, 2.8f, -1.5f, 8f, 8)]
	[InlineData (100, 3.1f, 3.4f, 1f, 8f, 10)]
	public void Level_bands_set_weight_dash_lines_and_block_count (int level, float mass, float gravity, float line1, float line2, int blocks) {
		Play (level);
		Assert.Equal (mass, PlayerPrefs.GetFloat ("hitup_obsmass"), 3);
		Assert.Equal (gravity, PlayerPrefs.GetFloat ("hitup_obsgravity"), 3);
		Assert.Equal (line1, GameObject.Find ("DashLine1").transform.position.y, 3);
		Assert.Equal (line2, GameObject.Find ("DashLine2").transform.position.y, 3);
		Assert.Equal (blocks, PlayerPrefs.GetString ("hitup_obsdata").Split (':').Length);
	}

	[Fact]
	public void The_saved_blocks_are_reused_for_the_same_level_and_made_anew_for_another () {
		Play (3);
		string saved = PlayerPrefs.GetString ("hitup_obsdata");
		Program.Load ("Hitup_MainScene");
		Assert.Equal (saved, PlayerPrefs.GetString ("hitup_obsdata"));
		// Split(',')[1] of "3;a,h:..." is "h:..." and Split(':')[0] then yields the first block's
		// hitpoints h.
		Assert.Equal (saved.Split (';') [1].Split (',') [1].Split (':') [0], Label (Block ()));
		PlayerPrefs.SetInt ("hitup_levelno", 4);
		Program.Load ("Hitup_MainScene");
		Assert.StartsWith ("4;", PlayerPrefs.GetString ("hitup_obsdata"));
	}

	[Fact]
	public void A_bullet_outside_the_dash_lines_knocks_the_block_but_takes_nothing_and_walls_push_back () {
		Play (2);
		GameObject block = Block ();
		string hp = Label (block);
		// At y 7 the block is outside level 2's dash lines, so the hit pushes it up without taking
		// hitpoints; at x ±4.5 the walls set its x velocity to ∓5 within a frame.
		Rigidbody2D body = Hold (block, 0, 7);
		Shoot (0);
		Program.Run (20);
		Assert.Equal (hp, Label (block));
		Assert.True (body.velocity.y > 0);
		Hold (block, -4.5f, 0);
		Program.Run (1);
		Assert.Equal (5, body.velocity.x);
		Hold (block, 4.5f, 0);
		Program.Run (1);
		Assert.Equal (-5, body.velocity.x);
	}

	[Fact]
	public void A_block_at_zero_counts_once () {
		PlayerPrefs.SetInt ("hitup_selectedshooter", 9);
		PlayerPrefs.SetInt ("hitup_power", 1000);
		Play (2);
		GameObject block = Block ();
		// Shooter 9's three bullets all reach the block made three times wider; power 1000 bursts
		// it on the first, yet only one replacement appears and the level stays 2.
		Hold (block, 0.4f, 0).transform.localScale = new Vector3 (3, 3, 1);
		Shoot (0);
		Assert.False (block.activeSelf);
		Assert.Single (Object.FindObjectsOfType<ObstacleBehaviour> ());
		Assert.Equal (2, PlayerPrefs.GetInt ("hitup_levelno"));
	}

	[Fact]
	public void Collecting_a_star_never_lowers_the_stored_count () {
		PlayerPrefs.SetInt ("hitup_star", 10);
		Play (2);
		// The shown count 3 goes up to 4, yet the stored 10 stays, as 4 is lower.
		Ui.startxt.text = "3";
		Ui.SetStarScore ();
		Assert.Equal ("4", Ui.startxt.text);
		Assert.Equal (10, PlayerPrefs.GetInt ("hitup_star"));
	}
}
