/*
 * The splash scene keeps the first instance as Instance. Four seconds after Start, it asks
 * SceneManager to advance. Open also sets the main camera depth to 0.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : BaseScene {
	
	private static SplashManager instance = null;
	
	public static SplashManager Instance{
		get { return instance; }
	}
	
	void Awake(){
		if( instance == null ) instance = this;
	}

	IEnumerator Start(){
		yield return new WaitForSeconds( 4 );
		NavigateNextScene ();
	}
	
	public override void Open()
	{
		base.Open();
		Camera.main.depth = 0;
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public void NavigateNextScene(){
		SceneManager.Instance.NextScene();
	}
}
