/*
 * Moves the shooter horizontally with the pointer while the button is held and fires bullets at a
 * fixed interval of speed seconds. Its hit power comes from the saved power value, and obstacles
 * read it when a bullet lands. DestroyShooter hides the shooter and plays its particle effect; it
 * runs when an obstacle or a bullet touches it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShooterBehaviour : MonoBehaviour {

	public GameObject bullet;
	public GameObject bulletpoint;
	public float bulletupforce,bulletRotationForce;
	public float speed;

	public int hitpoint;
	public int shooterid;


	bool ispress;
	float nextshottime;

	UIHandlerMain uihandlermain;

	// Use this for initialization
	void Start () {
		uihandlermain = GameObject.Find ("Main Camera").GetComponent<UIHandlerMain> ();


		// hitup_power is created by the home screen, and GetInt gives 0 if the key is absent.
		hitpoint = PlayerPrefs.GetInt ("hitup_power");
	}
	
	// Update is called once per frame
	void Update () {

		if (uihandlermain.isplay) {
			if (Input.GetMouseButtonDown (0)) {
				nextshottime = Time.time;
				ispress = true;
			}
			if (Input.GetMouseButtonUp (0)) {
				ispress = false;	
			}
			if (ispress) {

				Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				this.transform.position = new Vector3 (pos.x, this.transform.position.y, this.transform.position.z);

				// A press sets nextshottime to now, so the first shot fires immediately and later shots
				// fire every speed seconds.
				if (nextshottime <= Time.time) {
					nextshottime = Time.time + speed;
					// Id 8 fires two bullets 0.3 apart and id 9 fires three bullets 0.4 apart,
					// extending right from bulletpoint.
					if (shooterid == 8) {
						Vector3 dPos = bulletpoint.transform.position;

						Object.Instantiate (bullet, dPos, Quaternion.identity);
						dPos.x += 0.3f;
						Object.Instantiate (bullet, dPos, Quaternion.identity);
					} else if (shooterid == 9) {
						Vector3 dPos = bulletpoint.transform.position;

						Object.Instantiate (bullet, dPos, Quaternion.identity);

						dPos.x += 0.4f;
						Object.Instantiate (bullet, dPos, Quaternion.identity);

						dPos.x += 0.4f;
						Object.Instantiate (bullet, dPos, Quaternion.identity);
					} else {
						Object.Instantiate (bullet, bulletpoint.transform.position, Quaternion.identity);
					}
				}
			}
		}
	}

	public void DestroyShooter(){
		GetComponent<SpriteRenderer> ().enabled = false;
		GetComponent<BoxCollider2D> ().enabled = false;
		// These ids also have a child at index 1 that must be hidden.
		if(shooterid==6 || shooterid == 7){
			transform.GetChild (1).gameObject.SetActive (false);
		}
		uihandlermain.PlayShooterBlastSound ();
		GetComponent<ParticleSystem> ().Play ();
	}

	void OnCollisionEnter2D(Collision2D other){
		if (uihandlermain.isplay) {
			if (other.gameObject.tag.Equals ("Bullet")) {
				DestroyShooter ();
				uihandlermain.ShowReloadMenu ();
			}
		}
	}
}
