/*
 * Cycles this object's tk2d sprite through spriteNames every speed seconds, wrapping to the first
 * name after the last.
 */
using UnityEngine;

public class AnimateSpriteTexture : MonoBehaviour {
	
	public float speed;
	public string[] spriteNames;
	
	int spriteIndex;
	
	tk2dSlicedSprite buttonSprite;
	
	bool fastState = true;

	// Use this for initialization
	void Start () {
		buttonSprite = GameObject.Find("OnOffButton").transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
		InvokeRepeating("ChangeSprite", 0.1f, speed);
	}
	
	void ChangeSprite () {
		this.transform.GetComponent<tk2dSprite>().SetSprite(spriteNames[spriteIndex]);
		spriteIndex++;
		
		if (spriteIndex == spriteNames.Length) {
			spriteIndex = 0;
		}
	}
	
	/// <summary>
	/// Toggles the rate: the first call multiplies the interval by 4 (0.1 s to 0.4 s) and shows
	/// btt_off, the next restores it with btt_on; the timer restarts since InvokeRepeating keeps
	/// its old interval.
	/// </summary>
	void ReloadAnimationSpeedAutomaticWashBrush () {
		
		if (buttonSprite == null) { Debug.LogWarning("Missing reference"); return; }
		
		CancelInvoke ("ChangeSprite");
			
		if (fastState) {
			buttonSprite.SetSprite("btt_off");
			speed *= 4f;
			fastState = false;
		} else {
			buttonSprite.SetSprite("btt_on");
			speed /= 4f;
			fastState = true;
		}

		InvokeRepeating("ChangeSprite", 0.1f, speed);
	}
}
