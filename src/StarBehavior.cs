/*
 * Animates the collectible star and reports pickups. shrinkin lerps it toward 0.1 and shrinkout
 * toward 1.5, each spinning 15 degrees a frame and clearing itself near the target. A bullet
 * entering hides it, plays its effect and sound, and calls CreateStar to respawn it.
 */
using UnityEngine;

public class StarBehavior : MonoBehaviour {

	LevelBehaviour lb;
	public bool shrinkin, shrinkout;
	public ParticleSystem ps;
	AudioSource audiosource;

	// Use this for initialization
	void Start () {
		lb = GameObject.FindGameObjectWithTag ("Level").GetComponent<LevelBehaviour> ();	
		audiosource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

		if (shrinkin) {
			this.transform.localScale = Vector3.Lerp (this.transform.localScale, new Vector3(0.1f,0.1f,0),Time.deltaTime * 5);
			this.transform.Rotate (Vector3.forward * 15);

			if (this.transform.localScale.x <= 0.2f) {
				shrinkin = false;
			}
		}



		if (shrinkout) {
			this.transform.localScale = Vector3.Lerp (this.transform.localScale, new Vector3(1.5f,1.5f,0),Time.deltaTime * 5);
			this.transform.Rotate (Vector3.forward * 15);
			// The lerp only approaches 1.5, so it stops at 1.4.
			if (this.transform.localScale.x >= 1.4f) {
				shrinkout = false;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag.Equals ("Bullet")) {
			ps.Play ();
			audiosource.Play ();
			GetComponent<SpriteRenderer> ().enabled = false;
			GetComponent<BoxCollider2D> ().enabled = false;
			lb.CreateStar ();

		}
	}
}
