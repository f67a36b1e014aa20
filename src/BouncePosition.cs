/*
 * Makes the scene's CharacterManager object and the stickers listed by this object's
 * PaintCarManager bob up and down. OnEnable records each starting height, and Update adds a fresh
 * Mathf.PingPong offset to those heights every frame, so the motion never drifts.
 */
using UnityEngine;

public class BouncePosition : MonoBehaviour {

	float initialYPos;

	private Transform carTransform;

	public float frequency = 1;
	public float speed = 0.1f;

	private PaintCarManager paintManagerRef;
	/// <summary>
	/// Starting Y of each sticker, indexed like StickersOverCar at enable time.
	/// </summary>
	private float[] stickersInitialPos;
	
	void OnEnable () {
		
		if (paintManagerRef == null) {
			paintManagerRef = this.GetComponent<PaintCarManager>();
		}
		
		carTransform = ((CharacterManager) FindObjectOfType(typeof(CharacterManager))).transform;
		initialYPos = carTransform.position.y;
		
		stickersInitialPos = new float[paintManagerRef.StickersOverCar.Count];
		for (int i = 0; i < stickersInitialPos.Length; i++) {
			stickersInitialPos[i] = paintManagerRef.StickersOverCar[i].position.y;
		}
	}
	
	void Update () {
		
		// PingPong(Time.time, speed) climbs from 0 to speed and back, so with speed 0.1 and
		// frequency 1 the car rises at most 0.1 above initialYPos.
		carTransform.position = new Vector3 (carTransform.position.x, 
		                                          initialYPos + frequency * Mathf.PingPong(Time.time, speed), 
		                                          carTransform.position.z);
		
		for (int i = 0; i < stickersInitialPos.Length; i++) {
			Transform sticker = paintManagerRef.StickersOverCar[i];
			sticker.position = new Vector3 (sticker.position.x, 
			                                stickersInitialPos[i] + 1.5f * Mathf.PingPong(Time.time, speed), 
			                                sticker.position.z);
		}
	}
}
