/*
 * Spins the object about its local up axis at speed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	public float speed = 100;
	
	void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}
