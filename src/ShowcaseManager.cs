/*
 * A scene with no behaviour of its own; Start and Update are empty.
 */
using UnityEngine;

public class ShowcaseManager : BaseScene {
	
	void Start () {
	}
	
	void Update () {
		
	}
}
