using UnityEngine;

/// <summary>
/// Draws a full-screen texture that fades from opaque to clear after StartFade.
/// </summary>
public class FadeCamera : MonoBehaviour {
	public Texture2D fadeTexture; // texture that will overlay screen. This can be a black image or a loading graphic
	private float alpha; // the texture's alpha value between 0 and 1
	private int fadeDir = -1; // the direction to fade: in = -1 or out = 1
	private int drawDepth = -1000; // make sure this texture is drawn on top of everything
	public float fadeSpeed = 0.1f; // the speed that the fade effect should occur
	private bool waitTime; 	// Start / Wait 
	private bool changingAlpha; // Change Alpha During Fade timing
 
	/// <summary>
	/// Starts fully covered; the fade itself only begins after a 0.35 second hold.
	/// </summary>
	public void StartFade () {
		alpha = 1f;
		changingAlpha = true;
		waitTime = false;
		Invoke ("WaitTime", 0.35f);
	}

	void WaitTime(){
		waitTime = true;
	}
 
	void OnGUI() {
		if ( changingAlpha ){
			// fade out
			// OnGUI runs for every GUI event; alpha steps once a frame, on the repaint.
			if (waitTime && Event.current.type == EventType.Repaint) {
				// fadeDir is -1, so alpha falls; at fadeSpeed 0.1 a full fade takes about 10
				// seconds.
				alpha += fadeDir * fadeSpeed * Time.deltaTime;	
				// force (clamp) the number between 0 and 1: because GUI.color uses alpha values between 0 and 1
				alpha = Mathf.Clamp01(alpha);
			}
			
			//draw alpha
			GUI.color = new Vector4(GUI.color.r, GUI.color.g, GUI.color.b, alpha);	// set the alpha value
			GUI.depth = drawDepth;				// make the black texture render on top (drawn last)
			if (fadeTexture)					// only draw if the texture is not null
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
			
			// Drawing stops once alpha reaches exactly 0, which the clamp makes reachable.
			if( alpha == 0)
				changingAlpha = false;
		}
	}
 
}
