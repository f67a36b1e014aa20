/*
 * Shows the help sprite at positionHelp until HideHelp is called; because showAgain is static,
 * that hide holds for every instance and for later scenes.
 */
using UnityEngine;

public class HelpManager : MonoBehaviour {

	public static bool showAgain = true;
	public tk2dClippedSprite helpGUI;
	public Vector3 positionHelp = new Vector3 (0, 0, 0);

	public void ShowHelp()
	{
		if (showAgain) {
			helpGUI.transform.position = positionHelp;
			helpGUI.gameObject.SetActiveRecursively (true);
		}
	}

	public void HideHelp()
	{
		showAgain = false;
		helpGUI.gameObject.SetActiveRecursively (false);
	}
}
