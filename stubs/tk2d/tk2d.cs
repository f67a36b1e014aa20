// Stand-in for the 2D Toolkit plug-in (tk2d): sprites that remember which sprite they were set to,
// the UI button that sends UI messages (tk2dUIItem) and the text input. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	/// <summary>The sprite last set, by id or by name.</summary>
	public int spriteId;
	public string spriteName;
	public Vector3 scale = Vector3.one;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
}

public class tk2dSprite : tk2dBaseSprite {}
public class tk2dSlicedSprite : tk2dBaseSprite {}
public class tk2dClippedSprite : tk2dBaseSprite {}

/// <summary>A UI button: the sender that comes with the message the host sends for it.</summary>
public class tk2dUIItem : MonoBehaviour {}

public class tk2dUITextInput : MonoBehaviour {
	public TextMesh inputLabel;
	public bool IsFocus { get; private set; }
	public void SetFocus() { IsFocus = true; }
}
