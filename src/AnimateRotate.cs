/*
 * Rotates rotateObject about its local z axis while isAnimating is set, either spinning freely at
 * speed degrees per second or swinging back and forth within a limited arc. Touching down on this
 * object sets isAnimating, touch up clears it, and Play sets it for a fixed time; on stopping, the
 * rotation can be restored to the one saved at Start.
 */
using UnityEngine;
using System.Collections;

public class AnimateRotate : MonoBehaviour {
	
	public GameObject rotateObject;
	
	public float speed = 0.1f;
	
	public bool isAnimating;
	
	public bool limitRotation;
	public float finalRotation;
	private Vector3 initialRotation;
	
	public bool resetRotationOnTouchDown;
	
	// Use this for initialization
	void Start () {
		initialRotation = rotateObject.transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		if (isAnimating) {
			
			if (!limitRotation) {
				rotateObject.transform.Rotate (Vector3.forward * Time.deltaTime * speed);
			} else {
				// PingPong runs from 0 to finalRotation and subtracting half centres the swing on
				// zero: finalRotation 30 moves z between -15 and 15 degrees, regardless of the
				// starting z.
				rotateObject.transform.localEulerAngles = new Vector3(rotateObject.transform.localEulerAngles.x, rotateObject.transform.localEulerAngles.y, Mathf.PingPong(Time.time * speed, finalRotation) - finalRotation / 2f);
			}
		}
	}
	
	
	
	void OnEnable() {
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_TouchDown += On_TouchDown;
	}
	
	void OnDisable() {
		UnsubscribeEvent();
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_TouchDown -= On_TouchDown;
	}
	
	void On_TouchUp (Gesture gesture){
		if(gesture.pickObject == this.gameObject){
			isAnimating = false;
			if (resetRotationOnTouchDown) {
				rotateObject.transform.localEulerAngles = initialRotation;
			}
		}
	}
	
	void On_TouchDown (Gesture gesture){
		if(gesture.pickObject == this.gameObject){
			isAnimating = true;
		}
	}
	
	public void Play(float duration) {
		isAnimating = true;
		StartCoroutine(play(duration));
	}
	
	IEnumerator play(float duration) {
		yield return new WaitForSeconds(duration);
		isAnimating = false;
		
		if (resetRotationOnTouchDown) {
			rotateObject.transform.localEulerAngles = initialRotation;
		}
	}
}
