/*
 * Loads the "credits" record from AppData when the component is enabled and draws its two images
 * side by side on a 2048 by 1536 virtual canvas. OnEnable fills the title, text and texture
 * fields, and OnGUI draws only the two textures. Update turns single-finger vertical drags on the
 * right half of the screen into a scroll offset.
 */
using UnityEngine;
using System.Xml.Linq;
using Pridarix;

public class GUI_Scheda_Credits : MonoBehaviour 
{
	public GUIStyle			stylePoiArea;
	public GUIStyle			stylePoiTitle;
	public GUIStyle			stylePoiAbstract;
	
	public GUISkin			skinScrollbar;
	
	protected Texture2D		poiTexture;
	protected Texture2D		poiTexture2;
	protected string		poiTitle;
	protected string		poiAbstract;
	protected string		poiDescription;
	
	protected Vector2		scrollbarPosition;

	protected Rect			scrollBarRect;
	
	protected Vector2 		initialPosition;
	
	public void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		XElement	dataset;
		
		// A null result skips the whole block, so every field keeps whatever value it held before.
		dataset = AppData.GetData("InfoPanel","credits");
		
		if (dataset != null)
		{
			poiTitle			= AppData.GetField(dataset, "title").TrimSafe();
			poiAbstract			= AppData.GetField(dataset, "abstract").TrimSafe();
			poiDescription		= AppData.GetField(dataset, "description").TrimSafe();
			
			string strTexture	= AppData.GetField(dataset, "image").TrimSafe();
			string strTexture2	= AppData.GetField(dataset, "image2").TrimSafe();


			if (strTexture.IsNotEmpty())
			{
				try
				{
					// Textures are looked up under a folder named after the record's XML element.
					// A load that throws or does not yield a Texture2D leaves the field null.
					poiTexture		= Resources.Load(string.Format("Images/{0}/{1}", dataset.Name.LocalName, strTexture)) as Texture2D;
				}
				catch
				{
				}
			}
			
			if (strTexture2.IsNotEmpty())
			{
				try
				{
					poiTexture2		= Resources.Load(string.Format("Images/{0}/{1}", dataset.Name.LocalName, strTexture2)) as Texture2D;
				}
				catch
				{
				}
			}			
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		ManageTouch();	
	}
	
	public void ManageTouch()
	{		
		if (Input.touchCount == 1)
		{
			// Only touches on the right half of the screen are handled.
			if(Input.GetTouch(0).position.x > Screen.width / 2)
			{
				switch(Input.GetTouch(0).phase)
				{
					case TouchPhase.Began:
						initialPosition = Input.GetTouch(0).position;					
					break;
					
					case TouchPhase.Moved:
						
						float deltaY = Input.GetTouch(0).position.y - initialPosition.y;
						
						// Moving the reference point to the current position makes the next delta
						// count from this frame, not from where the drag began.
						initialPosition.y += deltaY;

						scrollbarPosition.y =  scrollbarPosition.y + deltaY;
					
					break;
					
					case TouchPhase.Stationary:
					break;
					
					case TouchPhase.Ended:					
					break;
				}
			}
		}
	}
	
	void OnGUI()
    {
		GUI.depth = 2;
		
		Matrix4x4 matrix = GUI.matrix;
		try
		{	
			float fTextureAspectRatio 		= 0.75f;					
			float fScreenAspectRatio 		= fTextureAspectRatio / ((float)Screen.height / (float)Screen.width);
			// Scales the virtual 2048 by 1536 canvas to the real screen; on a 1024 by 768 screen
			// vScale is (0.5, 0.5).
			Vector3 vScale					= new Vector3(Screen.width / 2048f, Screen.height / 1536f, 1.0f);
			
			GUI.matrix = Matrix4x4.Scale(vScale);
						
			// Dividing the screen size by the scale gives back the virtual size, so fWidth is 2048
			// and fHeight is 1536 on any screen.
			float fWidth					= Screen.width / vScale.x;
			float fHeight					= Screen.height / vScale.y;
			float fPadding					= fWidth * 0.025f;
			float fMarginY					= fHeight * 0.025f;
			float fPoiWidth					= fWidth / 2 - 2 * fPadding;
						
			GUILayout.BeginArea( new Rect(0, 0, fWidth, fHeight), stylePoiArea);

			GUILayout.BeginHorizontal( GUILayout.ExpandWidth(true));
			
			GUI.DrawTexture(new Rect(0, 0, fWidth / 2, fHeight), poiTexture, ScaleMode.ScaleAndCrop);	
			GUI.DrawTexture(new Rect(fWidth / 2, 0, fWidth / 2, fHeight), poiTexture2, ScaleMode.ScaleAndCrop);
			
			GUILayout.EndHorizontal();
			
			GUILayout.EndArea();
		}
		catch
		{			
		}
		finally
		{
			// Restored in finally so that GUI drawn after this component is not scaled, even when
			// drawing throws.
			GUI.matrix 				= matrix;
		}	
	}
}
