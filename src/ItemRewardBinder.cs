/*
 * Makes a reward tile tappable. When a click raycasts onto its button, the button pulses and the
 * tile calls a public method on its store, chosen by name, passing itself as the only argument.
 * That method reads IsOneTimeAction and Reward from the tile.
 */
using System;
using System.Reflection;
using UnityEngine;

public class ItemRewardBinder : ItemBaseBinder
{
	[SerializeField]
	protected Camera cameraItem;
	[SerializeField]
	protected LayerMask LayerItem;
	[SerializeField]
	private bool isOneTimeAction;
	[SerializeField]
	protected Collider2D buttonAction;
	[SerializeField]
	protected float reward;
	protected int layerMask;
	protected MethodInfo action;
	[SerializeField][HideInInspector]
	protected string[] allActionsName;
	[SerializeField][HideInInspector]
	protected int selectedActionName = 0;
	
	public bool IsOneTimeAction {
		get { return isOneTimeAction; }
	}
	
	public float Reward {
		get 	{	return reward;	}
	}
	
	public string[] AllActionsName {
		get {	return allActionsName;	}
		set {	allActionsName = value;	}
	}
	
	public int SelectedActionName {
		get { return selectedActionName;	}
		set { selectedActionName = value;	}
	}
	
	public MethodInfo Action
	{
		get {
			if(action == null) {
				// Resolved by reflection on the store's runtime type and cached. The name must
				// match a public method that takes one ItemRewardBinder, such as RewardMoreGames.
				action = storeManager.GetType().GetMethod(allActionsName[SelectedActionName]);
			}
			
			return action;
		}
		
		set { action = value; }
	}
	
	private void Start ()
	{ 
		ownTransform = transform;
		layerMask = LayerItem.value;
	}

	private void Update ()
	{
		if(Input.GetMouseButtonDown(0)) {
			RaycastHit2D hitSimple = Physics2D.Raycast(cameraItem.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100f, layerMask);
			if(hitSimple.collider == buttonAction) {
				// cameback defaults to true, so the action runs only after the button has shrunk
				// and returned to its start scale.
				BasicAnimation.Instance.Scale(buttonAction.transform, new Vector3(0.85f, 0.85f, 0.85f), 15, delegate {
					Action.Invoke (storeManager, new ItemRewardBinder[]{this});
				});
			}
		}
	}
	
	public void Bind ()
	{
	}
	
	public void Remove ()
	{}
	
}
