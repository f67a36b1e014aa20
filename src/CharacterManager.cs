/*
 * Dresses the garage car for one character. SetupCharacter copies the CharacterData textures onto
 * the layer GUITextures, then passes the base, pattern, dirt and wheel-dirt layers to Painter with
 * a source texture and a second texture or colour, and last scales the sticker layer.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {

	#region Car
	//Garage
	public GUITexture GTCarBase;
	public GUITexture GTCarBasePattern;
	public GUITexture GTCarHighlight;
	public GUITexture GTCarEye;
	public GUITexture GTCarDirtyLevel1;
	public GUITexture GTCarDirtyLevel2;

	//Paint Car
	public GUITexture GTStickerLayer;
	/// <summary>
	/// Indexed by the id passed to SetupCharacter, so every id needs an entry; x and y set the
	/// sticker scale while its z is kept.
	/// </summary>
	public Vector2[] ScalesStickerLayer;

	#endregion

	#region Wheels
	// Garage
	public GUITexture GTCarWheels;
	public GUITexture GTCarWheelsDirty;
	#endregion

	#region Pattern
	//Setting Pattern
	public Texture2D DirtyLevel1;
	public Texture2D DirtyLevel2;
	public Texture2D DirtyWheels;
	#endregion

	//Setting Character by Sync with button in Dress Scene
	public void SetupCharacter(int id, CharacterData data)
	{
		//Base 
		var texture = data.Base;
		GTCarBasePattern.texture = GTCarBase.texture = texture;
		GTCarHighlight.texture = data.Highlight;
		GTCarEye.texture = data.Eye;
		GTCarWheels.texture = data.Wheels;

		// Setting Texture for Garage
		// Base Character
		Painter.ChangeTextureToTexture(ref GTCarBase, ref data.Base, ref data.BaseDefaultColor);
		Painter.ChangeTextureToColor(ref GTCarBasePattern, ref data.Base, new Color(1, 1, 1, 0.003f));
		Painter.ChangeTextureToTexture(ref GTCarDirtyLevel1, ref data.Base, ref DirtyLevel1);
		Painter.ChangeTextureToTexture(ref GTCarDirtyLevel2, ref data.Base, ref DirtyLevel2);
		
		//Wheels Texture
		Painter.ChangeTextureToTexture(ref GTCarWheelsDirty, ref data.Wheels, ref DirtyWheels);
	
		//Setting Sticker Layer Scale
		GTStickerLayer.transform.localScale = new Vector3(ScalesStickerLayer[id].x, ScalesStickerLayer[id].y, GTStickerLayer.transform.localScale.z);
	}
}
