/*
 * Base for scenes: Open and Close show or hide the whole object tree, and navigation goes through
 * SceneManager.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
	public BaseScene(){}
	
	public void NavigateNextScene(){SceneManager.Instance.NextScene();}
	public void NavigateBackScene(){SceneManager.Instance.BackScene();}
	
	public virtual void Open(){this.gameObject.SetActiveRecursively(true);}
	public virtual void Close(){this.gameObject.SetActiveRecursively(false);}
}
