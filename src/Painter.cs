/*
 * Paints onto a copy of a base texture with one or more pencils, each holding its own stroke
 * state. An Initialize method picks the tool and brush, resets the pencils and shows the copy on a
 * GUITexture. OnGUI then lays the copy out at OnGUIPosition and records that rect. Every 0.08
 * seconds UpdateGT takes the next pencil, maps its position from the screen to native GUI space
 * and then to texture pixels, and draws a line from its previous point with the chosen tool
 * through Drawing.
 */
using UnityEngine;

public class Painter : MonoBehaviour
{
	public enum PainterTool { Normal, Texture, Eraser }
	
	static private Painter instance;
	/// <summary>
	/// Lets a painter that is enabled later take over the shared instance in OnEnable.
	/// </summary>
	public bool ShouldUpdateInstanceOnEnable =false;
	
	/// <summary>
	/// Creates a "-Painter" object on first use, and every get while no custom brush is in use copies
	/// the current brushes into the saved defaults.
	/// </summary>
	static public Painter Instance
	{
		get
		{
			if(!instance)
			{
				instance = new GameObject("-Painter").AddComponent<Painter>();
			}
			
			
			if(!instance.hasChangedBrushInfo)
				instance.SaveBrushesInfo();
			return instance;
		}
	}
	
	public static bool PaintOnPatternLayer = false;
	public static GUITexture PatternLayerTex = null;
	
	public bool CreateNewBase = false;
	
	public bool DrawIdle = true;
	public Vector2 NativeScreenSize = new Vector2(480,800);
	
	public Color DefaultColor = Color.white;
	/// <summary>
	/// Top-left corner of the drawn copy in native GUI units; moving it also moves where the
	/// pencils hit the image.
	/// </summary>
	public Vector2 OnGUIPosition = Vector2.zero;
	public Vector2 OnGUIZoom = new Vector2(1,1);
	public bool DrawDebugOnGUI = false;
	
	public bool CanDraw = false;
	
	public Texture2D BaseTexture;
	public GUITexture MainGUITexture;
	
	public Samples AntiAlias = Samples.Samples4;
	
	/// <summary>
	/// Per-pencil stroke state: mousePosition is in native GUI units and the drag fields are in
	/// texture pixels. A Vector2.zero in dragStart or preDrag means there is no stroke or no
	/// previous point.
	/// </summary>
	[System.Serializable]
	public class Pincel
	{
		public Vector2 mousePosition = Vector2.zero;
		private Vector2 customMousePosition;
		public Vector2 CustomMousePosition{
			get{
				return customMousePosition;
			}
			
			// Any write turns off the painter's static UseMousePosition, so every pencil then
			// reads its custom position until BaseInitialize turns mouse input back on.
			set{
				UseMousePosition = false;
				customMousePosition = value;
			}
		}
		
		public Vector2 dragStart;
		public Vector2 dragEnd;
		public Vector2 preDrag;
		
		public Vector2 NativeScreenSize;
	}
	
	[System.Serializable]
	public class BaseTool
	{
		public float width = 60f;
		public float hardness = 10;
	}
	
	[System.Serializable]
	public class BrushTool : BaseTool
	{
		public float spacing =10f;
	}
	
	[System.Serializable]
	public class BrushTextureTool : BaseTool
	{
		public bool ignoreAlpha;
		public Texture2D texture;
		public bool ignoreAlphaPaintTexture = true;
		
		public BrushTextureTool(float width, float hardness, Texture2D texture, bool ignoreAlpha = false, bool ignoreAlphaPaintTexture = true)
		{
			this.width = width;
			this.hardness = hardness;
			this.texture = texture;
			this.ignoreAlpha = ignoreAlpha;
			this.ignoreAlphaPaintTexture = ignoreAlphaPaintTexture;
		}
	}
	
	public BrushTool NormalBrush;
	/// <summary>
	/// The saved defaults hold references to the same brush objects, so editing fields of the
	/// current brush also edits the saved one until a custom brush replaces it.
	/// </summary>
	private BrushTool baseNormalBrush;
	public BrushTextureTool TextureBrush;
	private BrushTextureTool baseTextureBrush;
	public BaseTool EraserBrush;
	private BaseTool baseEraseBrush;
	/// <summary>
	/// Set while a caller-supplied brush is in use. It stops the Instance getter from saving that
	/// brush as the default, and the other overloads restore the defaults before clearing it.
	/// </summary>
	private bool hasChangedBrushInfo = false;
	
	private Texture2D newTex;
	
	[HideInInspector]public Pincel[] MultiPincels;
	[HideInInspector]public Pincel singlePincel;
	private PainterTool tool;
	
	private Rect imgRectOnGUI;
	private Color eraseColor = Color.white;
	private Vector2 imgPos = Vector2.zero;
	/// <summary>
	/// Static, so it is shared by all painters; while true, UpdateGT reads Input.mousePosition
	/// instead of each pencil's custom position.
	/// </summary>
	static public bool UseMousePosition = true;
	/// <summary>
	/// When true, every tick paints without a held button and strokes are never ended.
	/// </summary>
	public bool DontUseMouseToPaint = false;
	
	void OnEnable()
	{
		if(ShouldUpdateInstanceOnEnable){
			instance=this;
		}
		
		if(instance == this){
			// An earlier OnEnable's timer is still running: one timer at a time.
			CancelInvoke("UpdateGT");
			InvokeRepeating("UpdateGT",  0.0f, .08f);
		}else
			CancelInvoke("UpdateGT");
	}
	
	void Awake()
	{
		
		// The first painter to wake becomes the instance and records its inspector brushes as the
		// defaults.
		if(!instance)
		{
			instance = this;
			SaveBrushesInfo();
		}
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Replaces each pixel whose alpha exceeds alphaIgnore with the next pixel of textureToApply,
	/// in order, wrapping back to its start. Other pixels stay as they are and do not advance the
	/// index. For base alphas 1, 0, 1, 1 and applied pixels A, B, the result is A, unchanged, B, A.
	/// The result goes onto a new texture and baseTexture is left as it was.
	/// </summary>
	static public void ChangeTextureToTexture(ref GUITexture guiTexture, ref Texture2D baseTexture, ref Texture2D textureToApply, float alphaIgnore = 0.001f)
	{
		Texture2D tmp = new Texture2D(baseTexture.width, baseTexture.height);
		Color[] tmpPixelBase = baseTexture.GetPixels(0, 0, baseTexture.width, baseTexture.height, 0);
		Color[] tmpPixelTextureApply = textureToApply.GetPixels(0, 0, textureToApply.width, textureToApply.height, 0);
		
		int j = 0;
		for(int i =0; i < tmpPixelBase.Length; i++)
		{
			Color c = tmpPixelBase[i];
			if(c.a > alphaIgnore)
			{	
				if(j < tmpPixelTextureApply.Length){
					tmpPixelBase[i] = tmpPixelTextureApply[j];
				}else{
					j = 0;
					tmpPixelBase[i] = tmpPixelTextureApply[j];
				}
				j++;
			}
		}
		
		//Apply paint in Gtexture
		tmp.SetPixels(0, 0, tmp.width, tmp.height, tmpPixelBase, 0);
		tmp.Apply();
		
		guiTexture.texture=tmp;
	}
	
	/// <summary>
	/// Sets every pixel with alpha above alphaIgnore to colorPaint, alpha included, on a new
	/// texture; the other pixels keep their values.
	/// </summary>
	static public void ChangeTextureToColor(ref GUITexture guiTexture, ref Texture2D baseTexture, Color colorPaint, float alphaIgnore = 0.001f)
	{
		Texture2D tmp = new Texture2D(baseTexture.width, baseTexture.height);
		Color[] tmpPixelBase = baseTexture.GetPixels(0, 0, baseTexture.width, baseTexture.height, 0);
		
		for(int i =0; i < tmpPixelBase.Length; i++)
		{
			Color c = tmpPixelBase[i];
			if(c.a > alphaIgnore)
				tmpPixelBase[i] = colorPaint;
		}
		
		//Apply paint in Gtexture
		tmp.SetPixels(0, 0, tmp.width, tmp.height, tmpPixelBase, 0);
		tmp.Apply();
		
		guiTexture.texture=tmp;
	}
	
	/// <summary>
	/// Uses the given brush as it is and marks the brush info as changed.
	/// </summary>
	public void InitializeNormalBrush(BrushTool normalBrush, Texture2D baseTex, ref GUITexture guiTexture, Color color)
	{
		hasChangedBrushInfo = true;
		DefaultColor = color;
		NormalBrush = normalBrush;
		BaseInitialize( PainterTool.Normal, baseTex, ref guiTexture);
	}
	
	/// <summary>
	/// Restores the default normal brush if a custom one was in use, then paints on BaseTexture
	/// shown through MainGUITexture.
	/// </summary>
	public void InitializeNormalBrush(Color color)
	{
		if(hasChangedBrushInfo)
		{
			NormalBrush = baseNormalBrush;
			hasChangedBrushInfo = false;
		}
		
		DefaultColor = color;
		BaseInitialize( PainterTool.Normal, BaseTexture, ref MainGUITexture);
	}
	
	public void InitializeNormalBrush(Texture2D baseTex, ref GUITexture guiTexture, Color color)
	{
		if(hasChangedBrushInfo)
		{
			NormalBrush = baseNormalBrush;
			hasChangedBrushInfo = false;
		}
		
		DefaultColor = color;
		BaseInitialize( PainterTool.Normal, baseTex, ref guiTexture);
	}
	
	public void InitializeTextureBrush(BrushTextureTool brushTextureTool, ref GUITexture guiTexture, Texture2D textureBasePainting)
	{
		hasChangedBrushInfo = true;
		TextureBrush = brushTextureTool;
		BaseInitialize( PainterTool.Texture, textureBasePainting, ref guiTexture);
	}
	
	/// <summary>
	/// After the restore, the writes below also change the saved default brush object, since both
	/// fields refer to it.
	/// </summary>
	public void InitializeTextureBrush(Texture2D textureToPaint, bool ignoreAlpha, ref GUITexture guiTexture, Texture2D textureBasePainting, bool ignoreAlphaPaintTexture = true)
	{
		if(hasChangedBrushInfo)
		{
			TextureBrush = baseTextureBrush;
			hasChangedBrushInfo = false;
		}
		
		TextureBrush.texture = textureToPaint;
		TextureBrush.ignoreAlpha = ignoreAlpha;
		TextureBrush.ignoreAlphaPaintTexture = ignoreAlphaPaintTexture;
		BaseInitialize( PainterTool.Texture, textureBasePainting, ref guiTexture);
	}
	
	public void InitializeTextureBrush(Texture2D textureToPaint, float width, float hardness, bool ignoreAlpha, ref GUITexture guiTexture, Texture2D textureBasePainting, bool ignoreAlphaPaintTexture = true)
	{
		if(hasChangedBrushInfo)
		{
			TextureBrush = baseTextureBrush;
			hasChangedBrushInfo = false;
		}
		
		TextureBrush.texture = textureToPaint;
		TextureBrush.width = width;
		TextureBrush.hardness = hardness;
		TextureBrush.ignoreAlpha = ignoreAlpha;
		TextureBrush.ignoreAlphaPaintTexture = ignoreAlphaPaintTexture;
		BaseInitialize( PainterTool.Texture, textureBasePainting, ref guiTexture);
	}
	
	public void InitializeEraserBrush(BrushTool eraseBrush, Color color, Texture2D baseTex, ref GUITexture guiTexture)
	{
		hasChangedBrushInfo = true;
		EraserBrush = eraseBrush;
		eraseColor = color;
		BaseInitialize( PainterTool.Eraser, baseTex, ref guiTexture);
	}
	
	public void InitializeEraserBrush(Color color, Texture2D baseTex, ref GUITexture guiTexture)
	{
		if(hasChangedBrushInfo)
		{
			EraserBrush = baseEraseBrush;
			hasChangedBrushInfo = false;
		}
		
		eraseColor = color;
		BaseInitialize( PainterTool.Eraser, baseTex, ref guiTexture);
	}
	
	/// <summary>
	/// Resetting the pencils needs MultiPincels already allocated when multiple pencils are on, so
	/// InitializeMultiPincels must be called first.
	/// </summary>
	void BaseInitialize(PainterTool tool, Texture2D imgBase, ref GUITexture guiTexture)
	{
		if(UseMultiplePincels)
		{
			for(int i =0; i < MultiPincels.Length; i++)
				MultiPincels[i].preDrag = MultiPincels[i].dragEnd = MultiPincels[i].dragStart = MultiPincels[i].mousePosition = Vector2.zero;
		}else{
			singlePincel.preDrag = singlePincel.dragEnd = singlePincel.dragStart = singlePincel.mousePosition = Vector2.zero;
		}
		
		PaintOnPatternLayer = false;
		
		this.tool = tool;
		
		// Mouse input wins again until some pencil's CustomMousePosition is written.
		CanDraw = UseMousePosition = true;
		
		// Works on a copy, so imgBase stays untouched and the GUITexture shows the copy; an earlier
		// copy that this one replaces on the same GUITexture is shown nowhere else, so it is freed.
		Texture2D replacedTex = newTex;
		newTex = new Texture2D(imgBase.width, imgBase.height);
		newTex.SetPixels(imgBase.GetPixels());
		newTex.Apply();
		
		if(replacedTex != null && guiTexture.texture == replacedTex)
			Destroy(replacedTex);
		guiTexture.texture = newTex;
	}
	
	public bool UseMultiplePincels{get;set;}
	/// <summary>
	/// Replaces every pencil with a fresh one, dropping all stroke state, and restarts the
	/// round-robin at the first pencil.
	/// </summary>
	public void InitializeMultiPincels(int amount)
	{
		MultiPincels = new Pincel[amount];
		indexCurrentPincel = 0;
		
		for(int i =0; i < amount; i++){
			MultiPincels[i] = new Pincel();
		}
	}
	
	void OnGUI()
	{
		if(!CanDraw || newTex == null)
			return;
		
		// set the GUI matrix so it can be rendered in native resolution.
        float hscale = Screen.width / NativeScreenSize.x;
        float vscale = Screen.height / NativeScreenSize.y;
		
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(hscale, vscale, 1.0f));
		
		// GUI.color tints everything drawn after it. While it is fully transparent the copy is
		// drawn invisibly, but its rect is still laid out for UpdateGT.
		GUI.color = new Color(0,0,0,0);
		if(DrawDebugOnGUI){
			GUI.color = Color.white;
			
			if(!UseMultiplePincels)
				GUI.Box(new Rect(singlePincel.mousePosition.x, singlePincel.mousePosition.y, 80,  80), " ");
			else{
				for(int i =0; i < MultiPincels.Length; i++)
					GUI.Box(new Rect(MultiPincels[i].mousePosition.x, MultiPincels[i].mousePosition.y, 80,  80), " ");
			}
		}
		
		// UpdateGT reads this rect, so pencils cannot hit the image until OnGUI has run once with
		// drawing enabled.
		imgRectOnGUI.x = OnGUIPosition.x;
		imgRectOnGUI.y = OnGUIPosition.y;
		

		
		imgRectOnGUI.width = newTex.width*OnGUIZoom.x;
		imgRectOnGUI.height = newTex.height*OnGUIZoom.y;
		
		GUI.DrawTexture(imgRectOnGUI, newTex);
	}
	
	private int indexCurrentPincel = 0;
    private Pincel usedPincel;
	/// <summary>
	/// Uses one pencil per tick, in turn: three pencils are used as 0, 1, 2, 0, so each one updates
	/// every 0.24 seconds.
	/// </summary>
	void UpdateGT()
	{
		if(!CanDraw)
			return;
		
		imgPos.x = imgRectOnGUI.x;
        imgPos.y = imgRectOnGUI.y;
		
		if(!UseMultiplePincels)
			usedPincel = singlePincel;
		else{
			usedPincel = MultiPincels[indexCurrentPincel];
			
			indexCurrentPincel++;
			if(indexCurrentPincel > MultiPincels.Length -1)
				indexCurrentPincel = 0;
		}

		if(UseMousePosition)
			usedPincel.mousePosition = Input.mousePosition;
		else
			usedPincel.mousePosition = usedPincel.CustomMousePosition;

					
					//============ START FIX USE IN ALL ASPECT RATIO 
					
					usedPincel.mousePosition.x /= Screen.width / NativeScreenSize.x;
					// Screen positions count y from the bottom and GUI positions from the top. On
					// a 960 by 1600 screen, the point (480, 400) becomes native (240, 600).
					usedPincel.mousePosition.y = Screen.height - usedPincel.mousePosition.y;
					usedPincel.mousePosition.y /= Screen.height / NativeScreenSize.y;
					
					//============ END FIX
		
		if(Input.GetMouseButtonDown(0))
		{
			// Starts the stroke where the press lands, or clears it if the press misses the image.
			ContactTest(imgRectOnGUI, usedPincel.mousePosition);
		}

		if(Input.GetMouseButton(0) || DontUseMouseToPaint){
			// Without a started stroke, a pencil only paints once it enters the image; this return
			// also skips the preDrag update below.
			if(usedPincel.dragStart == Vector2.zero && !ContactTest(imgRectOnGUI, usedPincel.mousePosition))
				return;
			
			// Converts to texture pixels: the offset from the image's corner, clamped to the
			// image, with y flipped because texture rows count from the bottom, then unzoomed.
			// With the image at (100, 50), size 200 by 100 and zoom 1, a pencil at (150, 70) maps
			// to (50, 80).
			usedPincel.dragEnd = usedPincel.mousePosition - imgPos;
			usedPincel.dragEnd.x = Mathf.Clamp(usedPincel.dragEnd.x, 0, imgRectOnGUI.width);
			usedPincel.dragEnd.y = imgRectOnGUI.height - Mathf.Clamp(usedPincel.dragEnd.y, 0, imgRectOnGUI.height);

			usedPincel.dragEnd.x = Mathf.Round(usedPincel.dragEnd.x/OnGUIZoom.x);
			usedPincel.dragEnd.y = Mathf.Round(usedPincel.dragEnd.y/OnGUIZoom.y);
			switch(tool)
			{
				case PainterTool.Normal:Brush(usedPincel.dragEnd, usedPincel.preDrag);break;
				case PainterTool.Texture:BrushTexture(usedPincel.dragEnd, usedPincel.preDrag);break;
				case PainterTool.Eraser:Eraser(usedPincel.dragEnd, usedPincel.preDrag);break;
			}
		}

		// Ends the stroke once the button is up, read as a state: its one-frame release mostly falls
		// between two ticks. Pencils that paint without the mouse keep their strokes.
		if(!Input.GetMouseButton(0) && !DontUseMouseToPaint && usedPincel.dragStart != Vector2.zero)
		{
			usedPincel.dragStart = Vector2.zero;
			usedPincel.dragEnd = Vector2.zero;
		}
		
		// This pencil's next tick draws from here. After a stroke ends this is zero, so the next
		// segment starts as a single dab.
		usedPincel.preDrag = usedPincel.dragEnd;
		
	}
	
	/// <summary>
	/// Stores references to the current brushes as the defaults, not copies of them.
	/// </summary>
	private void SaveBrushesInfo()
	{
		baseNormalBrush = NormalBrush;
		baseTextureBrush = TextureBrush;
		baseEraseBrush = EraserBrush;
	}
	
	/// <summary>
	/// On a hit, sets both ends of the stroke to the pressed texture pixel and returns true;
	/// dragStart needs no clamp because the point is inside the rect. On a miss it clears
	/// dragStart.
	/// </summary>
	bool ContactTest(Rect imgRect, Vector2 mouse)
	{

		if(imgRect.Contains(mouse))
		{

			usedPincel.dragStart = mouse - imgPos;
			
			usedPincel.dragStart.y = imgRect.height - usedPincel.dragStart.y;

			usedPincel.dragStart.x = Mathf.Round(usedPincel.dragStart.x/OnGUIZoom.x);
			usedPincel.dragStart.y = Mathf.Round(usedPincel.dragStart.y/OnGUIZoom.y);
			
			usedPincel.dragEnd= mouse - imgPos;
			usedPincel.dragEnd.x = Mathf.Clamp(usedPincel.dragEnd.x, 0, imgRect.width);
			usedPincel.dragEnd.y = imgRect.height - Mathf.Clamp(usedPincel.dragEnd.y, 0, imgRect.height);
			
			usedPincel.dragEnd.x = Mathf.Round(usedPincel.dragEnd.x/OnGUIZoom.x);
			usedPincel.dragEnd.y = Mathf.Round(usedPincel.dragEnd.y/OnGUIZoom.y);
			return true;
		}
		else{
			
			usedPincel.dragStart = Vector3.zero;
			return false;
		}
	}
	
	/// <summary>
	/// A zero previous point turns the line into a single dab at p1. With PaintOnPatternLayer set,
	/// the same line also goes onto the texture of PatternLayerTex, which must then hold one.
	/// </summary>
	void BrushTexture(Vector2 p1, Vector2 p2)
	{
		Drawing.NumSamples = AntiAlias;
		
		if(p2 == Vector2.zero){
			p2 = p1;
		}
		
		if(PaintOnPatternLayer)
		{
			Texture2D tmpTexturePattern = (Texture2D)PatternLayerTex.texture;
			
			Drawing.PaintLineWithTexture(p1, p2, tmpTexturePattern, TextureBrush);
			
			tmpTexturePattern.Apply();
		}
		
		Drawing.PaintLineWithTexture(p1, p2, newTex, TextureBrush);
		
		// Apply uploads the changed pixels so the GUITexture shows the stroke.
		newTex.Apply();
	}
	
	void Brush(Vector2 p1, Vector2 p2)
	{
		Drawing.NumSamples = AntiAlias;
		
		if(p2 == Vector2.zero)
			p2 = p1;
		
		if(PaintOnPatternLayer)
		{
			Texture2D tmpTexturePattern = (Texture2D)PatternLayerTex.texture;
			
			Drawing.PaintLine (p1,p2, NormalBrush.width, DefaultColor, NormalBrush.hardness,tmpTexturePattern);
			
			tmpTexturePattern.Apply();
		}
		
		Drawing.PaintLine (p1,p2,NormalBrush.width, DefaultColor ,NormalBrush.hardness,newTex);
		
		newTex.Apply();
	}
	/// <summary>
	/// Unlike the other tools, paints only on the copy and never on the pattern layer, using
	/// eraseColor as the colour.
	/// </summary>
	void Eraser(Vector2 p1, Vector2 p2)
	{
		Drawing.NumSamples = AntiAlias;
		
		if(p2 == Vector2.zero)
			p2 = p1;
			
		Drawing.PaintLine (p1,p2,EraserBrush.width, eraseColor ,EraserBrush.hardness,newTex);
		
		newTex.Apply();
	}
}
