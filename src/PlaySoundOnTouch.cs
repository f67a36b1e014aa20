/*
 * Plays the first clip when a press begins over GUITestTexture while Painter.DrawIdle is set and
 * no sound is playing. With playCarSound set, the texture tested is the character's sticker layer.
 */
using UnityEngine;

public class PlaySoundOnTouch : MonoBehaviour {
	private AudioSource audioSource;
	public GUITexture GUITestTexture;
	public AudioClip[] sound;
	
	public bool playCarSound = true;
	
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		
		audioSource.clip= sound[0];
		
		CharacterManager characterRef = (CharacterManager)FindObjectOfType(typeof(CharacterManager));
		if(playCarSound){
			GUITestTexture = characterRef.GTStickerLayer;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0) && Painter.Instance.DrawIdle && !audioSource.isPlaying && GUITestTexture.HitTest(Input.mousePosition))
		{
			audioSource.Play();
		}
	}
}
