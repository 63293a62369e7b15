/*
 * Sets up each level from the saved level number. It derives obstacle mass, gravity and the band
 * between the two dash lines, builds or restores the obstacle list, and spawns obstacles one at a
 * time. The list is saved as "level;type,hp:type,hp", so replaying the same level reuses it.
 * SetWinCount spawns the next obstacle after each kill and advances the level after the last one.
 * CreateStar respawns the star inside the band two seconds after it is hit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelBehaviour : MonoBehaviour {

	public int lno=1;
	public GameObject[] obstacle;
	UIHandlerMain uihandlermain;
	public Transform dashline1,dashline2;
	public GameObject star;
	public GameObject instruction;
	public int prevlno;
	int[] obs;
	int[] obshitpoints;

	int wincount;
	int destroyedcount=0;
	int obscount;
	int obsindex=0;
	string obs_data;

	void Start () {
		uihandlermain = GameObject.Find ("Main Camera").GetComponent<UIHandlerMain> ();

		// These are first-run defaults. The obstacle record starts at level 0, which no real level
		// matches, so fresh obstacles are rolled.
		if (!PlayerPrefs.HasKey ("hitup_levelno")) {


			PlayerPrefs.SetInt ("hitup_levelno", 1);
		}


		if (!PlayerPrefs.HasKey ("hitup_obsgravity")) {


			PlayerPrefs.SetFloat ("hitup_obsgravity", 1.3f);
		}

		if (!PlayerPrefs.HasKey ("hitup_obsmass")) {


			PlayerPrefs.SetFloat ("hitup_obsmass", 1);
		}


		if (!PlayerPrefs.HasKey ("hitup_obsdata")) {


			PlayerPrefs.SetString ("hitup_obsdata","0;1");
		}

		obs_data = PlayerPrefs.GetString ("hitup_obsdata");
		// prevlno is the level the saved record belongs to, and SelectRandomObstacle compares it
		// with lno.
		prevlno = int.Parse (obs_data.Split (';') [0]);

		
		lno = PlayerPrefs.GetInt ("hitup_levelno");

		uihandlermain.SetLevelText (lno);

		float currentmass = 1.0f;
		float currentgravity = 1.3f;

		float nextmass = 1.0f;
		float nextgravity = 1.3f;

		float dashline1pos = -4;
		float dashline2pos = 6;

		float dashline1s = -4;
		float dashline2s = 6;

		int bandmin = 0;
		int bandmax = 9;


		// Band k covers levels 10k to 10k+9 and gets mass 1+0.2k, gravity 1.3+0.3k and dash lines
		// raised by 0.5k. Level 25 is band 2, giving mass 1.4, gravity 1.9 and lines at -3 and 7.
		for (int i = 0; i < 10; i++) {
			if (lno >= bandmin && lno <= bandmax) {
				currentmass = nextmass;
				currentgravity = nextgravity;


				dashline1pos = dashline1s;
				dashline2pos = dashline2s;
			}
			nextmass += 0.2f;
			nextgravity += 0.3f;


			dashline1s += 0.5f;
			dashline2s += 0.5f;


			bandmin += 10;
			bandmax += 10;
		}



		// Levels from 100 match no band, so their mass and gravity are set here and their lines
		// below.
		if (lno >= 100) {
			currentmass = 3.1f;
			currentgravity = 3.4f;
		}

		if (lno >= 50) {
			dashline2pos = 8;

		}
		

		if (lno >= 100) {
			dashline1pos = 1;

		}

			


		// Stored so CreateObstacle applies them to every block it spawns.
		PlayerPrefs.SetFloat ("hitup_obsgravity", currentgravity);

		PlayerPrefs.SetFloat ("hitup_obsmass", currentmass);



		// Three obstacles plus one per ten levels, capped at 10, so level 25 gives 5.
		obscount = 3 + lno / 10;
		if (obscount >= 10) {
			obscount = 10;
		}

		SelectRandomObstacle (obscount);


		wincount = obscount;


		// The star field now holds the spawned instance, which WaitStar later moves and
		// re-enables.
		star = Object.Instantiate (star, new Vector3 (Random.Range (-5f, 5f), Random.Range (dashline1pos, dashline2pos), 0), Quaternion.identity);

		star.GetComponent<StarBehavior> ().shrinkout = true;


		dashline1.position = new Vector3 (0, dashline1pos, 0);
		dashline2.position = new Vector3 (0, dashline2pos, 0);

		// Level 1 pauses time behind the instruction until Update sees the first click.
		if (lno == 1) {
			Time.timeScale = 0f;
			uihandlermain.isplay = false;

			instruction.SetActive (true);
		}
		
	}

	void Update () {

		if (lno == 1) {
			if (Time.timeScale == 0) {
				uihandlermain.isplay = false;	
			}


			if (Input.GetMouseButtonUp(0) && Time.timeScale == 0) {
				Time.timeScale = 1f;
				uihandlermain.isplay = true;
				instruction.SetActive (false);
			}
			
		}
	}



	public void SelectRandomObstacle(int maxobs){
		obs = new int[maxobs];
		obshitpoints = new int[maxobs];

		string finaldata=string.Empty;

		if (prevlno != lno) {

			for (int i = 0; i < maxobs; i++) {
				if (lno > 5) {
					obs [i] = Random.Range (0, obstacle.Length);
				} else {
					// Early levels use only the first 18 prefabs, so obstacle needs at least 18
					// entries.
					obs [i] = Random.Range (0, 18);
				}

				int hpmin = 5;
				// Hit points fall from 5*lno to 10*lno-1, so level 3 gives 15 to 29.
				int minhp = hpmin * lno;
				int maxhp = minhp * 2;
				int hp = Random.Range (minhp, maxhp);
				obshitpoints [i] = hp;
				uihandlermain.SetSlider (hp);


				// Entries are joined with a leading colon that is stripped below, giving for level
				// 3 e.g. "3;4,17:0,22:7,15".
				finaldata = finaldata + ":" + obs [i].ToString () + "," + obshitpoints [i].ToString ();
			}

			finaldata = finaldata.Substring (1, finaldata.Length - 1);
			finaldata = lno.ToString () + ";" + finaldata;

			PlayerPrefs.SetString ("hitup_obsdata", finaldata);

		} else {
			
			string olddata = PlayerPrefs.GetString ("hitup_obsdata");
			// obscount depends only on lno, so a record saved for this level holds maxobs entries.
			string []fdata = olddata.Split (';')[1].Split(':');
			for (int i = 0; i < maxobs; i++) {
				string[] inds = fdata [i].Split (',');
				obs [i] = int.Parse(inds[0]);
				obshitpoints[i] = int.Parse(inds[1]);

				uihandlermain.SetSlider (obshitpoints[i]);

			}

		}

	
		CreateObstacle ();

	}

	public void CreateObstacle(){
		if (obsindex >= obscount) {
			return;
		}
			
		GameObject newobstacle = Object.Instantiate (obstacle [obs[obsindex]]);

		float x = Random.Range (-4f, 4f);
		newobstacle.transform.position = new Vector3 (x, 8, 0);
		newobstacle.transform.rotation = Quaternion.Euler(new Vector3 (0, 0, Random.Range(0,360)));

		newobstacle.GetComponent<ObstacleBehaviour> ().hitpointtxt.text = obshitpoints [obsindex].ToString ();

		Rigidbody2D rig2d = newobstacle.GetComponent<Rigidbody2D> ();

		rig2d.gravityScale = PlayerPrefs.GetFloat ("hitup_obsgravity");
		rig2d.mass = PlayerPrefs.GetFloat ("hitup_obsmass");

		obsindex++;
	}



	/// <summary>
	/// Kills count only during play, and the new level number is saved before the win menu opens a
	/// second later.
	/// </summary>
	public void SetWinCount(){
		

		if (uihandlermain.isplay) {


			destroyedcount++;

			if (destroyedcount == wincount) {
				lno++;

				PlayerPrefs.SetInt ("hitup_levelno", lno);


				Invoke ("Win",1);	
				return;
			}

			CreateObstacle ();
		}
	}

	void Win(){
		uihandlermain.ShowWinMenu ();
	}


	public void CreateStar(){
		if (uihandlermain.isplay) {
			uihandlermain.SetStarScore ();
			StartCoroutine ("WaitStar");
		}
	}


	IEnumerator WaitStar(){
		yield return new WaitForSeconds (2f);
		if (uihandlermain.isplay) {
			star.SetActive (true);

			star.transform.localScale = new Vector3 (0.1f, 0.1f, 0);

			star.GetComponent<SpriteRenderer> ().enabled = true;
			star.GetComponent<BoxCollider2D> ().enabled = true;







			float x = Random.Range (-5f, 5f);
			star.transform.position = new Vector3 (x, Random.Range (dashline1.transform.position.y, dashline2.transform.position.y), 0);

			star.GetComponent<StarBehavior> ().shrinkout = true;
		}
	}
}
