/*
 * Pulses this object's scale while idle, freezes it while this object is held down by touch, and
 * resumes on touch up.
 */
using UnityEngine;

public class AnimateScale : MonoBehaviour {
	public float frequency = 1;
	public float speed = 0.1f;   //Velocidade de vai e volta
	public float length = 0.1f;      //finalx - inital x
	private Vector3 initialScale;

	private bool isAnimating = true;
	
	// Use this for initialization
	void Start () {
		initialScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isAnimating) {
			// The multiplier runs between frequency and frequency + length; with the defaults 1
			// and 0.1 the scale cycles from 1x to 1.1x, changing by speed per second.
			transform.localScale = initialScale * (frequency + Mathf.PingPong(Time.time * speed, length));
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
			isAnimating = true;
		}
	}
	
	void On_TouchDown (Gesture gesture){
		if(gesture.pickObject == this.gameObject){
			isAnimating = false;
		}
	}
}
