/*
 * Drives one falling obstacle with a random palette color. Bullet hits push it up, and inside the
 * dash-line band they subtract the shooter's power from the number on its text. At zero it
 * notifies LevelBehaviour, then shrinks and spins until its scale drops under 1, when it spawns a
 * blast and deactivates. Touching the bottom or the shooter ends play and opens the reload menu a
 * second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ObstacleBehaviour : MonoBehaviour {

	UIHandlerMain uihandlermain;

	private Rigidbody2D body;
	private ShooterBehaviour shooter;
	public TextMesh hitpointtxt;

	Transform dashline1,dashline2;
	bool isallowtohit;

	LevelBehaviour lb;

	bool isplay;

	Color obscolor;

	SpriteRenderer sr;

	bool isobslive=true;

	void Start () {
		body = gameObject.GetComponent<Rigidbody2D> ();


		uihandlermain = GameObject.Find ("Main Camera").GetComponent<UIHandlerMain> ();


		dashline1 = GameObject.Find ("DashLine1").transform;
		dashline2 = GameObject.Find ("DashLine2").transform;




		ColorPicker colorpicker = GameObject.Find ("ColorPicker").GetComponent<ColorPicker> ();

		obscolor = colorpicker.GetRandomObsColor ();


		sr = this.GetComponent<SpriteRenderer> ();
		sr.color = obscolor;

		shooter = GameObject.FindGameObjectWithTag ("Shooter").GetComponent<ShooterBehaviour> ();
		lb = GameObject.FindGameObjectWithTag ("Level").GetComponent<LevelBehaviour> ();
		hitpointtxt.color = new Color (0.2f, 0.2f, 0.2f, 0.7f);

		isplay = uihandlermain.isplay;

	}
	
	// Update is called once per frame
	void Update () {
		// OnCollisionEnter2D reads this per-frame copy rather than the live flag.
		isplay = uihandlermain.isplay;
		if (uihandlermain.isplay) {

			if (isobslive) {
				// Hits count only while y lies between the two dash lines, inclusive.
				if (this.transform.position.y >= dashline1.position.y) {
					if (this.transform.position.y <= dashline2.position.y) {
						isallowtohit = true;
					} else {
						isallowtohit = false;
					}
				} else {
					isallowtohit = false;
				}

			} else {
				// Lerps toward 0.1 at rate 8 per second; the object is removed as soon as its x
				// scale passes below 1.
				this.transform.localScale = Vector3.Lerp (this.transform.localScale, new Vector3 (0.1f, 0.1f, 1f), Time.deltaTime * 8);
				transform.Rotate (Vector3.forward * 150 * Time.deltaTime);

				if (this.transform.localScale.x < 1) {

					uihandlermain.CreateBlast (obscolor,this.transform.position);
					gameObject.SetActive (false);
				}
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other){

		if (isplay && isobslive) {
			if (other.gameObject.name.Equals ("LeftSide")) {
				body.AddForce (Vector2.right * 5, ForceMode2D.Impulse);

			}

			if (other.gameObject.name.Equals ("RightSide")) {
				body.AddForce (Vector2.left * 5, ForceMode2D.Impulse);
			}

			if (other.gameObject.name.Equals ("BottomSide")) {
				uihandlermain.isplay = false;
				Invoke ("Wait", 1);

			}


			if (other.gameObject.tag.Equals ("Shooter")) {
				uihandlermain.isplay = false;
				other.gameObject.GetComponent<ShooterBehaviour> ().DestroyShooter ();
				Invoke ("Wait", 1);
			}


			if (other.gameObject.tag.Equals ("Bullet")) {
				
				uihandlermain.PlayObsHitSound ();
				body.AddForce (Vector2.up * shooter.bulletupforce, ForceMode2D.Impulse);
				body.AddForceAtPosition (Vector2.up * shooter.bulletRotationForce, other.gameObject.transform.position, ForceMode2D.Impulse);
					
				if (isallowtohit) {
					// The displayed text is the only store of remaining hit points, so it must
					// hold a plain integer.
					int point = int.Parse (hitpointtxt.text);
					point = point - shooter.hitpoint;
					// Clearing isobslive stops further collisions from counting, so SetWinCount
					// runs once per obstacle.
					if (point <= 0) {
						point = 0;
						lb.SetWinCount ();
						isobslive = false;
						uihandlermain.PlayObsBlastSound ();
					}
					uihandlermain.IncrementSlider (shooter.hitpoint);
					hitpointtxt.text = point.ToString ();
					uihandlermain.SetScore (shooter.hitpoint);
				}
					
				Destroy (other.gameObject);
			}

		}
	}

	void Wait(){
		uihandlermain.ShowReloadMenu ();
	}
}
