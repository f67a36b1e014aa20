/*
 * Keeps an ordered array of scenes and switches between them, closing scenes and opening one while
 * tracking the current index. Awake registers the singleton, deactivates every scene except index
 * 0, opens InitialPage and then sets InitialPage to 1, so later Awakes in the same run start at
 * the second scene. NextScene and BackScene move one step within the array bounds; the string
 * overload picks a scene by name.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {

	// Variable to debug the scene navigation
	public bool DebugSceneNavigation = false;
	/// <summary>
	/// Static, so it outlives this component; Awake changes it to 1 after its first use.
	/// </summary>
	public static int InitialPage = 0;
	
	static SceneManager instance = null;
	
	public static SceneManager Instance{
		get {
			if( instance == null ){
				// Creates a holder object on first access when no SceneManager has run Awake yet.
				instance = new GameObject("-SceneManager").AddComponent<SceneManager>();
			}
			return instance;
		}
	}
	
	public BaseScene[] Scenes;
	private int currentScene;
	
	void Awake(){
		instance = this;
		
		// Starts at 1 so that scene 0 stays active.
		for(int i = 1; i < Scenes.Length; i++){
			Scenes[i].gameObject.SetActiveRecursively( false );
		}
		
		NavigateToScene( InitialPage );
		InitialPage = 1;
	}
	
	public int CurrentSceneIndex(){
		return currentScene;
	}
	
	public bool IsLastScene(){
		return (currentScene == Scenes.Length - 1);
	}
	
	public GameObject CurrentScene(){
		return Scenes[currentScene].gameObject;
	}
	
	public GameObject LastScene(){
		return (currentScene == 0) ? null : Scenes[currentScene - 1].gameObject;
	}
	
	public void NavigateToScene( int index ){
		currentScene = index;
		for(int i = 0; i < Scenes.Length; i++){
			// Every scene is closed, including the target, before the target is opened.
			Scenes[i].Close();
		}
		Scenes[index].Open();
	}
	
	public void NavigateToScene( string name ){
		int sceneToNavigate = 0;
		for(int i = 0; i < Scenes.Length; i++){
			// A later match overwrites an earlier one, so the last match wins, and no match falls
			// back to 0. With names Splash, Paint, PaintCar and "Paint", index 2 opens.
			if( Scenes[i].gameObject.name.Contains( name ) ){
				sceneToNavigate = i;
			}
			Scenes[i].Close();
		}
		
		Scenes[sceneToNavigate].Open();
		currentScene = sceneToNavigate;
	}
	
	public void NextScene(){
		
		if(currentScene >= Scenes.Length - 1) return;
		
		Scenes[currentScene].Close();
		
		// open the new scene
		currentScene++;
		Scenes[currentScene].Open();
		
		if( DebugSceneNavigation )
			Debug.Log(string.Format("LastScene: {0} :: CurrentScene: {1}", Scenes[currentScene - 1].gameObject.name, Scenes[currentScene].gameObject.name ) );
	}
	
	public void BackScene(){
		
		if(currentScene <= 0) return;
		
		Scenes[currentScene].Close();
		
		// open the new scene
		currentScene--;
		Scenes[currentScene].Open();
		
		if( DebugSceneNavigation )
			Debug.Log(string.Format("LastScene: {0} :: CurrentScene: {1}", Scenes[currentScene + 1].gameObject.name, Scenes[currentScene].gameObject.name  ) );
	}
}
