/*
 * Bundles the five textures that CharacterManager.SetupCharacter reads when dressing the car;
 * [Serializable] lets Unity save instances inside serialized fields.
 */
using UnityEngine;
using System;

[Serializable]
public class CharacterData
{
	public Texture2D Base, BaseDefaultColor, Highlight, Eye, Wheels;

	public CharacterData(Texture2D baseTex, Texture2D baseDefaultColor, Texture2D highlight,
		Texture2D eye, Texture2D wheels)
	{
		Base = baseTex;
		BaseDefaultColor = baseDefaultColor;
		Highlight = highlight;
		Eye = eye;
		Wheels = wheels;
	}
}
