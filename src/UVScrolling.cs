using UnityEngine;

/// <summary>
/// Scrolls the texture of its renderer's material at a set speed, in texture widths per second.
/// </summary>
public class UVScrolling : MonoBehaviour {
	
	public Vector2 speed = new Vector2(0.1f, 0f);
	
	void Update () {
		renderer.material.mainTextureOffset += speed * Time.deltaTime;
	}
}
