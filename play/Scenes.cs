// The host's part that Unity's scene files would do: builds the two scenes the game loads, with
// only the objects, names, tags and fields its scripts look up; placeholder values, blank art.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its scene from nothing, since a load clears every old object before calling
/// it.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Must run before the first load; a name with no builder makes the load fail on the dictionary
	/// lookup.
	/// </summary>
	public static void Register () {
		SceneManager.AddBuilder ("Hitup_HomeScene", HomeScene);
		SceneManager.AddBuilder ("Hitup_MainScene", MainScene);
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are measured from the parent.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	static Text Label (string name, Transform parent = null, string text = "") {
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Button Button (string name, Transform parent, Action click) {
		Button button = Make (name, parent).AddComponent<Button> ();
		button.onClick.AddListener (click);
		return button;
	}

	/// <summary>A shown part: blank art of the given size.</summary>
	static GameObject Shown (GameObject g, float width = 1, float height = 1) {
		g.transform.localScale = new Vector3 (width, height, 1);
		g.AddComponent<SpriteRenderer> ();
		return g;
	}

	/// <summary>
	/// A box with no body: it only reports contacts with objects that have a Rigidbody2D.
	/// </summary>
	static BoxCollider2D Box (string name, float x, float y, float width, float height) {
		GameObject g = Make (name, null, x, y);
		g.transform.localScale = new Vector3 (width, height, 1);
		return g.AddComponent<BoxCollider2D> ();
	}

	static GameObject Camera () {
		GameObject camera = Make ("Main Camera");
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<ScreenShot> ();
		return camera;
	}

	static void HomeScene () {
		UIHandlerHome home = Camera ().AddComponent<UIHandlerHome> ();
		home.besttxt = Label ("Best");
		home.startxt = Label ("Stars");
		home.powerlbl = Label ("PowerLabel");
		Button ("Play", null, home.Play);
		// Ten cards: shooterstar runs 0, 2, 4 up to 18, and only card 0 starts selected and
		// unlocked.
		home.shooterui = new ShooterUIBehaviour[10];
		for (int i = 0; i < 10; i++) {
			GameObject card = Make ("Shooter" + i);
			ShooterUIBehaviour ui = home.shooterui [i] = card.AddComponent<ShooterUIBehaviour> ();
			ui.shooterid = i;
			ui.shooterstar = 2 * i;
			ui.ischarselected = i == 0 ? 1 : 0;
			ui.ischarlock = i == 0 ? 0 : 1;
			ui.lockcolor = new Color (0.3f, 0.3f, 0.3f);
			ui.shooterimg = card.AddComponent<Image> ();
			// The lock image sits on the unlock button, and the cost label sits under that button.
			Button unlock = Button ("Unlock" + i, card.transform, ui.UnlockBtnClick);
			ui.lockimg = unlock.gameObject.AddComponent<Image> ();
			Label ("Cost" + i, unlock.transform);
			Label ("Selected" + i, card.transform, "selected");
			Button ("Select" + i, card.transform, ui.SelectBtnClick);
		}
	}

	static void MainScene () {
		GameObject camera = Camera ();
		camera.AddComponent<AudioSource> ();
		UIHandlerMain ui = camera.AddComponent<UIHandlerMain> ();
		ui.clip = new[] { new AudioClip { name = "ShooterBlast" }, new AudioClip { name = "BlockBlast" }, new AudioClip { name = "BlockHit" } };
		ui.scoretxt = Label ("Score");
		ui.startxt = Label ("Stars");
		ui.timertxt = Label ("Timer");
		ui.lvlcurrenttxt = Label ("LevelCurrent");
		ui.lvlnexttxt = Label ("LevelNext");
		ui.slider = Make ("Slider").AddComponent<Slider> ();
		ui.shooterimg = Make ("ShooterImage").AddComponent<Image> ();

		// Built with its buttons and then hidden: while it is inactive none of its objects are
		// live, so Power, Retry and Home cannot be clicked until the menu is shown.
		GameObject reload = Make ("ReloadMenu");
		reload.AddComponent<Animator> ();
		ui.reloadmenu = reload;
		ui.reloadbesttxt = Label ("ReloadBest", reload.transform);
		ui.reloadscoretxt = Label ("ReloadScore", reload.transform);
		ui.reloadstartxt = Label ("ReloadStars", reload.transform);
		ui.powerinctxt = Label ("PowerGain", reload.transform);
		ui.powerstartxt = Label ("PowerPrice", reload.transform);
		ui.powerlbl = Label ("PowerLabel", reload.transform);
		Button ("Power", reload.transform, ui.SetPower);
		Button ("Retry", reload.transform, ui.ReloadGame);
		Button ("Home", reload.transform, ui.GoToHome);
		reload.SetActive (false);
		ui.winmenu = Make ("WinMenu");
		Label ("WinText", ui.winmenu.transform);
		ui.winmenu.SetActive (false);

		// The bullet is built in the scene and then taken out as a prefab together with its
		// trigger child, so it is never updated or listed; only its copies play.
		GameObject bullet = Make ("Bullet");
		bullet.tag = "Bullet";
		Shown (bullet, 0.2f, 0.4f).AddComponent<BulletBehaviour> ().speed = 20;
		// Zero gravity keeps bullets on their straight path.
		bullet.AddComponent<Rigidbody2D> ().gravityScale = 0;
		bullet.AddComponent<BoxCollider2D> ();
		GameObject bullettrigger = Make ("BulletTrigger", bullet.transform);
		bullettrigger.tag = "BulletTrigger";
		bullettrigger.transform.localScale = new Vector3 (0.2f, 0.4f, 1);
		bullettrigger.AddComponent<BoxCollider2D> ().isTrigger = true;
		Engine.Prefab (bullet);

		ui.shooters = new GameObject[10];
		ui.shooterimgs = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			GameObject shooter = Make ("Shooter" + i, null, 0, -7);
			shooter.tag = "Shooter";
			ShooterBehaviour sb = Shown (shooter).AddComponent<ShooterBehaviour> ();
			sb.shooterid = i;
			sb.bullet = bullet;
			sb.bulletpoint = Make ("BulletPoint", shooter.transform, 0, 1);
			sb.bulletupforce = 2.5f;
			sb.bulletRotationForce = 0.5f;
			// Speeds fall by 0.01 per shooter: shooter 0 gets 0.15 and shooter 9 gets 0.06.
			sb.speed = 0.15f - 0.01f * i;
			// Shooters 6 and 7 carry an extra shown part 0.3 below their centre.
			if (i == 6 || i == 7) {
				Shown (Make ("Part" + i, shooter.transform, 0, -0.3f));
			}
			shooter.AddComponent<BoxCollider2D> ();
			shooter.AddComponent<ParticleSystem> ();
			ui.shooters [i] = Engine.Prefab (shooter);
			ui.shooterimgs [i] = new Sprite { name = "Shooter" + i };
		}
		// The burst is added after Prefab and still belongs to the prefab, since Prefab only
		// removes objects from the scene list.
		ui.particle = Engine.Prefab (Make ("Blast"));
		ui.particle.AddComponent<ParticleSystem> ();

		// Unlike the prefabs, the level stays in the scene and runs.
		GameObject level = Make ("Level");
		level.tag = "Level";
		LevelBehaviour lb = level.AddComponent<LevelBehaviour> ();
		lb.dashline1 = Shown (Make ("DashLine1"), 12, 0.05f).transform;
		lb.dashline2 = Shown (Make ("DashLine2"), 12, 0.05f).transform;
		lb.instruction = Make ("Instruction");
		Label ("InstructionText", lb.instruction.transform, "Hold the mouse to move and shoot; release to start");
		lb.instruction.SetActive (false);
		lb.obstacle = new GameObject[20];
		for (int i = 0; i < 20; i++) {
			GameObject block = Make ("Block" + i);
			// i % 5 * 0.3 groups as (i % 5) * 0.3, so sizes cycle through 1.2, 1.5, 1.8, 2.1 and
			// 2.4; block 7 is 1.8 wide.
			float size = 1.2f + i % 5 * 0.3f;
			ObstacleBehaviour ob = Shown (block, size, size).AddComponent<ObstacleBehaviour> ();
			// The default gravityScale of 1 makes copies of blocks fall.
			block.AddComponent<Rigidbody2D> ();
			block.AddComponent<BoxCollider2D> ();
			ob.hitpointtxt = Make ("HitPoints", block.transform).AddComponent<TextMesh> ();
			lb.obstacle [i] = Engine.Prefab (block);
		}
		lb.star = Make ("Star");
		StarBehavior star = Shown (lb.star, 0.1f, 0.1f).AddComponent<StarBehavior> ();
		// A trigger box, so touching the star sends trigger messages rather than collision
		// messages.
		lb.star.AddComponent<BoxCollider2D> ().isTrigger = true;
		lb.star.AddComponent<AudioSource> ();
		star.ps = Make ("StarBurst", lb.star.transform).AddComponent<ParticleSystem> ();
		Engine.Prefab (lb.star);

		ColorPicker picker = Make ("ColorPicker").AddComponent<ColorPicker> ();
		picker.colors2 = new[] { new Color (0.9f, 0.3f, 0.3f), new Color (0.3f, 0.8f, 0.4f), new Color (0.3f, 0.5f, 0.9f), new Color (0.9f, 0.8f, 0.2f), new Color (0.7f, 0.4f, 0.9f) };

		// The side walls stand at x = ±5.5 and the floor at y = -9, below the shooters at y = -7.
		Box ("LeftSide", -5.5f, 0, 1, 40);
		Box ("RightSide", 5.5f, 0, 1, 40);
		Box ("BottomSide", 0, -9, 14, 1);

		// Turning the reflector does not change its hit area, since the overlap test ignores
		// rotation.
		BoxCollider2D reflector = Box ("Reflector", 3.5f, 0, 1.5f, 0.4f);
		reflector.isTrigger = true;
		reflector.gameObject.AddComponent<SpriteRenderer> ();
		reflector.gameObject.AddComponent<ReflectorBehaviour> ();
		reflector.gameObject.AddComponent<RotateBehaviour> ().rotspeed = 1;
	}
}
