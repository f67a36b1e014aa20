/*
 * Base for store panels. It holds a camera and layer for tap raycasts, plus a static stack that
 * closing panels pop to reopen the store beneath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	[SerializeField]
	protected Camera cameraStore;
	[SerializeField]
	protected LayerMask layerStore;
	
	protected int layerMask;
	protected static Stack<StoreManager> backStack = new Stack<StoreManager>();
	
	public Camera CameraStore {
		get { return cameraStore;	}
	}
	
	public LayerMask LayerStore
	{
		get { return layerStore;	}
	}
	
	public virtual void Show () {}
	
	public virtual void Show (ItemUnlockBinder item) {}
	
	public virtual void Hide () {}
	
	public virtual void HideLockGraphic () {}
}
