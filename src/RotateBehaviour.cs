/*
 * Spins the object rotspeed degrees about z each frame, unscaled by time.
 */
using UnityEngine;

public class RotateBehaviour : MonoBehaviour {

	public float rotspeed;

	void Update () {
		transform.Rotate (Vector3.forward * rotspeed);
	}
}
