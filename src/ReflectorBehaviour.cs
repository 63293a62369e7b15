/*
 * Turns bullets that touch the reflector to the reflector's z rotation minus 90 degrees, on entry
 * and on every physics step while they overlap.
 */
using UnityEngine;

public class ReflectorBehaviour : MonoBehaviour {


	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag.Equals ("BulletTrigger")) {

			float ang = this.transform.rotation.eulerAngles.z;
			ang = ang - 90.0f;

			Vector3 refvec = GetVectorFromAngle (ang);
			other.gameObject.transform.GetComponentInParent<BulletBehaviour> ().SetDirection (refvec);
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if (other.gameObject.tag.Equals ("BulletTrigger")) {

			float ang = this.transform.rotation.eulerAngles.z;
			ang = ang - 90.0f;

			Vector3 refvec = GetVectorFromAngle (ang);
			other.gameObject.transform.GetComponentInParent<BulletBehaviour> ().SetDirection (refvec);
		}
	}


	/// <summary>
	/// Converts degrees to a unit vector: 0 gives (1,0,0) and 90 gives (0,1,0).
	/// </summary>
	private Vector3 GetVectorFromAngle(float angle) {
		float angRad = angle * (Mathf.PI / 180.0f);
		return new Vector3 ( Mathf.Cos(angRad), Mathf.Sin(angRad), 0.0f).normalized;
	}
}
