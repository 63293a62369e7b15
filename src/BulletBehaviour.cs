using UnityEngine;

public class BulletBehaviour : MonoBehaviour {

	public float speed;

	// Bullets are made with no rotation, so they start straight up.
	Vector3 direction = Vector3.up;

	void Update () {
		transform.position = transform.position + direction * speed * Time.deltaTime;
	}

	public void SetDirection(Vector3 dir){
		direction = dir;
	}
}
