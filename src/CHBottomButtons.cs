/*
 * Draws and drives a slide-up bottom menu over an anatomy viewer with Unity's immediate-mode GUI:
 * a bar with an arrow, skin ON/OFF toggles, a reset button, and, when raised, a horizontally
 * scrolling row of scene tiles. Update feeds touches, or the mouse when there are no touches, into
 * hit tests that change a few flags and menuPos; OnGUI reads those flags each frame to pick where
 * the bar is drawn, and the other controls are placed relative to menuPos. Raising and lowering
 * are animated by lerping menuPos a little each Update until it is within 2 pixels of the target.
 * Scene tiles call a LoadScene method on the Android activity, and separate coroutines can show a
 * loading overlay and load a level or an asset bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

[Serializable]
public class CHBottomButtons : MonoBehaviour
{

	[HideInInspector]
	public static Boolean isMale = true;
	public GUIStyle AllSystemsButton;
	public GUIStyle CirculatoryButton;
	public GUIStyle DigestiveButton;
	public GUIStyle EndocrineButton;
	public GUIStyle MuscularButton;
	public GUIStyle MusculoskeletalButton;
	public GUIStyle NervousButton;
	public GUIStyle RenalButton;
	public GUIStyle ReproductiveMaleButton;
	public GUIStyle ReproductiveFemaleButton;
	public GUIStyle RespiratoryButton;
	public GUIStyle SkeletalButton;
	public GUIStyle RefreshButton;
	public GUIStyle MenuButtonUp;
	public GUIStyle MenuButtonDown;
	public GUIStyle InvisbleButtonStyle;
	public GUIStyle MenuBGStyle;

	private GUIStyle arrowStyle;
	public GUIStyle ScrollArrowStyle;
	public GUIStyle unselectedTextStyle;
	public GUIStyle unselectedTextStyleHD;
	public GUIStyle debugStyle;


	
	/// <summary>
	/// While true, OnGUI draws the scene-tile scroll view; set when the menu goes up or is pulled,
	/// cleared by SendMenuDown.
	/// </summary>
	public Boolean showSceneChooser = false;
	/// <summary>
	/// Set by the scroll arrows and by touch drags; while true, every tile press except
	/// Musculoskeletal is ignored, so a drag is not read as a selection. A touch ending away from
	/// the arrow column clears it.
	/// </summary>
	public Boolean isScrollingSceneChooser = false;
	public Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Static, like isMenuPulling, so other scripts can read the menu state; Update and OnGUI
	/// branch on it to choose the up or down input handlers and layouts.
	/// </summary>
	[HideInInspector]
	public static Boolean isMenuUp = false;
	/// <summary>
	/// True while the user drags the bar with a finger or mouse; OnGUI then draws the bar at the
	/// dragged menuPos instead of snapping it to its rest position.
	/// </summary>
	[HideInInspector]
	public static Boolean isMenuPulling = false;
	/// <summary>
	/// Top-left corner of the bar in top-origin GUI coordinates; the rect getters, the lerp and
	/// dragging all write it, and the arrow, buttons and hit boxes are all placed from it.
	/// </summary>
	public Vector2 menuPos;
	public Vector2 arrowPos;
	
	/// <summary>
	/// At most one of these is true at a time; Update runs the matching slide animation and OnGUI
	/// draws the bar at the moving menuPos until the slide ends.
	/// </summary>
	private Boolean isSceneChooserScrollingUp = false;
	private Boolean isSceneChooserScrollingDown = false;
	
	/// <summary>
	/// Height of the raised bar from the screen bottom; GetMenuUpRect and ScrollSceneChooserUp
	/// overwrite it with 240, or 480 on large screens, so an inspector value is replaced at
	/// runtime.
	/// </summary>
	public int MENU_UP_Y_VALUE = 240;
	/// <summary>
	/// The methods that place the lowered bar declare their own local 55 and do not read this
	/// field.
	/// </summary>
	public int MENU_DOWN_Y_VALUE = 55;
	/// <summary>
	/// Records whether the current press began inside the arrow hit box; dragging and the release
	/// test only act on the bar when it did, so touches on the 3D scene leave the menu alone.
	/// </summary>
	private Boolean DidTouchDownInsideBottomMenu = false;



	
	//SKIN and RESET BUTTONS
	public Boolean isSkin = true;
	//STYLES for skin/reset buttons
	public GUIStyle skinONButtonStyle;
	public GUIStyle skinONButtonStyleHD;
	public GUIStyle skinONTOGGLED;
	public GUIStyle skinONTOGGLEDHD;
	public GUIStyle skinOffButtonStlye;
	public GUIStyle skinOffButtonStlyeHD;
	public GUIStyle skinOFFTOGGLED;
	public GUIStyle skinOFFTOGGLEDHD;
	//
	public Boolean isBodyNone = false;
	public Material glassMat;
	public Boolean isGlass = false;
	/// <summary>
	/// Both meshes are static so the static layer helpers can reach them; Start fills them by
	/// object name, and either may stay null when the scene lacks that body.
	/// </summary>
	[HideInInspector]
	public static GameObject MaleMesh;
	[HideInInspector]
	public static GameObject FemaleMesh;
	public Boolean isLoadingFromAssetBundles = false;
	public Material OutlineMaterial;
	/// <summary>
	/// Holds the mesh's own materials saved by SkinOff so SkinOn can put them back; until the first
	/// SkinOff it is whatever the inspector assigned.
	/// </summary>
	public Material[] skinMats; 
	public object animationObject;
	public bool isIPADHD = false;
	private bool isPhoneOrPod = false;

	//Animation Lerping
	private float animI = 0f;
	/// <summary>
	/// Progress (0 to 1) and speed of the current bar slide, shared by both slide directions and
	/// reset to zero when a slide arrives.
	/// </summary>
	private float rate = 0f;
	/// <summary>
	/// Guards SynchronizedLoadNextScene; it is set there and not cleared in this class, so only the
	/// first call on an instance starts a load.
	/// </summary>
	private bool isLoading = false;

	/// <summary>
	/// GetMenuDownRect is called here for its side effect of putting menuPos at the lowered
	/// position before the first OnGUI or hit test uses it.
	/// </summary>
	public void Start ()
	{
		if (GameObject.Find ("ROOT_human")) 
				MaleMesh = GameObject.Find ("ROOT_human").gameObject;
		if (GameObject.Find ("female_Body")) 
				FemaleMesh = GameObject.Find ("female_Body").gameObject;
		GetMenuDownRect ();
		isIPADHD = getIsIpadHD ();
		isPhoneOrPod = getIsPhoneOrPod ();
	}
	
	
	/// <summary>
	/// The bar must be drawn first, because the rect getters called here also reset or keep
	/// menuPos, and the arrow and buttons drawn after it are positioned from menuPos.
	/// </summary>
	public void OnGUI ()
	{
		isIPADHD = getIsIpadHD ();
		// Idle and lowered: GetMenuDownRect snaps menuPos to rest. Pulling or sliding:
		// GetScrollingMenuRect draws at the current menuPos so the bar follows the drag or lerp.
		if (isMenuUp == false) {
			Rect menuDownBox;
			if (isSceneChooserScrollingUp == false && isSceneChooserScrollingDown == false)
		    {
				if (isMenuPulling == false) {
						menuDownBox = GetMenuDownRect ();
						GUI.Box (menuDownBox, "", MenuBGStyle);
		
				} else {
						Rect stayDownBox = GetScrollingMenuRect ();
						GUI.Box (stayDownBox, "", MenuBGStyle);
				}
				
			} else {
				Rect scrollingBox = GetScrollingMenuRect ();
				GUI.Box (scrollingBox, "", MenuBGStyle);
			}
		}
		else {
			// GetMenuUpRect draws the raised bar itself and returns an empty rect, so the box
			// drawn with its result has no size.
			if (isSceneChooserScrollingUp == false && isSceneChooserScrollingDown == false) {
				Rect arrowUpBox = GetMenuUpRect ();
				GUI.Box (arrowUpBox, "", MenuBGStyle);	
			} else {
				Rect scrollingBox = GetScrollingMenuRect ();
				GUI.Box (scrollingBox, "", MenuBGStyle);
			}
		}
		
		// Both arrow positions use the same offsets; only the style changes, MenuButtonDown when
		// raised and MenuButtonUp when lowered.
		if (isMenuUp == true)
		{
			arrowPos = GetArrowUpPos(); 
			arrowStyle = MenuButtonDown;
		}
		else
		{
			arrowPos = GetArrowDownPos();
			arrowStyle = MenuButtonUp;
		}
		GUI.Box(new Rect(arrowPos.x,arrowPos.y,32,33),"",arrowStyle);
			//MY BUTTONS
		SkinAndResetGUI ();

		if(showSceneChooser == true)
			ShowSceneChooser ();



	}//end ongui
		
		/// <summary>
		/// Moves both meshes onto layer 8; setSkinToDefaultLayer puts them back on layer 0. Null
		/// meshes are skipped.
		/// </summary>
		public static void setSkinToISOLayer()
		{
		if(MaleMesh)
				MaleMesh.layer = 8;
		if(FemaleMesh)
				FemaleMesh.layer = 8;
		}
		
		public static void setSkinToDefaultLayer()
		{
		if(MaleMesh)
				MaleMesh.layer = 0;
		if(FemaleMesh)
				FemaleMesh.layer = 0;
		}

	/// <summary>
	/// Resets menuPos to the lowered rest position and returns the bar rect. Example on an 800x600
	/// screen: x = -1*(1024-800)/2 = -112, y = 600-55 = 545, so the 1024-wide bar is centred. On
	/// large screens the bar is 2048x480 and shows 110 pixels.
	/// </summary>
	public Rect GetMenuDownRect()
	{
		int MENU_DOWN_Y_VALUE = 55;
		//iPad mini is 1024x768
		menuPos = new Vector2 (-1 * (1024 - Screen.width) / 2, (Screen.height - MENU_DOWN_Y_VALUE)); 
		int height = 240;
		int width = 1024;
		if (isIPADHD)
		{
			MENU_DOWN_Y_VALUE = MENU_DOWN_Y_VALUE*2;
			menuPos = new Vector2 (-1 * (2048 - Screen.width) / 2, (Screen.height - MENU_DOWN_Y_VALUE)); 
			width = 2048;
			height = height*2;
		}
		var menuDownBox = new Rect (menuPos.x, menuPos.y,width,height);
		return menuDownBox;
	}
	
	/// <summary>
	/// Unlike the other rect getters this draws the raised bar directly and returns a zero rect; it
	/// also resets menuPos to Screen.height minus 240 (or 480) and writes MENU_UP_Y_VALUE.
	/// </summary>
	public Rect GetMenuUpRect()
	{
		//iPad mini is 1024x768
		MENU_UP_Y_VALUE = 240;
	
	
		menuPos = new Vector2 (-1 * (1024 - Screen.width) / 2, (Screen.height - MENU_UP_Y_VALUE)); 
		if (isIPADHD)
		{
			MENU_UP_Y_VALUE = MENU_UP_Y_VALUE*2;
			menuPos = new Vector2 (-1 * (2048 - Screen.width) / 2, (Screen.height - MENU_UP_Y_VALUE)); 
			GUI.Box(new Rect(menuPos.x,menuPos.y,2048,240*2),"",MenuBGStyle);
		}
		else
		{
			GUI.Box(new Rect(menuPos.x,menuPos.y,1024,240),"",MenuBGStyle);
			Debug.Log ("getting standard menu up 240");
		}
		return new Rect(0,0,0,0);
	}
	
	/// <summary>
	/// Used while dragging or sliding: builds the bar rect at the current menuPos without changing
	/// it.
	/// </summary>
	public Rect GetScrollingMenuRect() //when going between up and down menus
	{
		
		
		var sceneChooserPos = new Rect(menuPos.x,menuPos.y,1024,240); 
		if (isIPADHD)
		{
			sceneChooserPos = new Rect(menuPos.x,menuPos.y,2048,240*2);
		}
		return sceneChooserPos;
	}
	
	/// <summary>
	/// Arrow sits 120 pixels right of centre and 25 below the bar top (260 and 60 on large
	/// screens), so it moves with menuPos.
	/// </summary>
	public Vector2 GetArrowDownPos()
	{
		//iPad mini is 1024x768
		Vector2 arrowTempPos = new Vector2 (Screen.width / 2 + 120, menuPos.y + 25);
		if (isIPADHD) 
		{
			arrowTempPos = new Vector2 (Screen.width / 2 + 260, menuPos.y + 60);
		}
		
		return arrowTempPos;

	}
	
	public Vector2 GetArrowUpPos()
	{
		//iPad mini is 1024x768
		
		Vector2 arrowTempPos = new Vector2 (Screen.width / 2 + 120, menuPos.y + 25);
		if (isIPADHD) 
		{
			arrowTempPos = new Vector2 (Screen.width / 2 + 260, menuPos.y + 60);
		}
		return arrowTempPos;

	}

	public void drawHitBoxes ()
	{
		GUI.Box (GetArrowDownBoxRect (), "", debugStyle);
	}
	
	/// <summary>
	/// Hit box for the arrow, 340x55 centred horizontally just below the bar top; on large screens
	/// it spans the middle half of the screen width. GetArrowUpBoxRect returns the same rect, and
	/// all input tests use that one.
	/// </summary>
	public Rect GetArrowDownBoxRect()
	{
		//iPad mini is 1024x768
		var arrowDownBox = new Rect (Screen.width / 2 - 170, menuPos.y + 10, 340, 55);  
		if (isIPADHD) 
		{
			arrowDownBox = new Rect (Screen.width / 2 - Screen.width/4, menuPos.y, Screen.width/2, 110);
		}
		
		return arrowDownBox;
	}
	
	public Rect GetArrowUpBoxRect()
	{
		//iPad mini is 1024x768
		 var arrowUpBox = new Rect (Screen.width / 2 - 170, menuPos.y + 10, 340, 55);
		if (isIPADHD)
		{
			arrowUpBox = new Rect (Screen.width / 2 - Screen.width/4, menuPos.y, Screen.width/2, 110);
		}
		
		return arrowUpBox;
	}
	
	/// <summary>
	/// Same shape as the arrow hit box, but fixed at the lowered bar height rather than following
	/// menuPos, except on large screens where it uses menuPos.y and the middle third of the width.
	/// </summary>
	public Rect GetStaticSendArrowUpZone()
	{
		int MENU_DOWN_Y_VALUE = 55;
		//iPad mini is 1024x768
		var arrowUpBox = new Rect (Screen.width / 2 - 170, Screen.height - MENU_DOWN_Y_VALUE + 10, 340, 55);
		if (isIPADHD)
		{
			arrowUpBox = new Rect (Screen.width / 2 - Screen.width/6, menuPos.y, Screen.width/3, 110);
		}
		
		return arrowUpBox;
	}
	
	/// <summary>
	/// Example: a 205-wide button needs 205*4 + 20*3 = 880 pixels for four; on an 800-wide screen
	/// the width drops to 800/4 = 200. The reset button is right-aligned, so its x is Screen.width
	/// - width.
	/// </summary>
	public void SkinAndResetGUI()
	{
		//iPad mini is 1024x768
		
		int width = 205; //size for refresh button
		int height = 92;
		if (isIPADHD)
		{
			width = width*2;
			height = height*2;
		}


		float spacer = 20;
		if(Screen.width < width*4+spacer*3) // reduce spacing if the phone is smaller
		{
			width = Screen.width/4;
			spacer = 0;
		}
		// The buttons sit 70 pixels above the top of the bar.
		float BottomButtonsY = menuPos.y-55-15;
		
		float RefreshButtonY = BottomButtonsY;
		if(isIPADHD)
			RefreshButtonY = RefreshButtonY - 92;
			
				// The reset button is not drawn when the Android activity reported a phone;
				// GUI.Button returns true only on the frame the press is released.
				if (isPhoneOrPod==false && GUI.Button (new Rect ((Screen.width-width), RefreshButtonY, width, height), "", RefreshButton)) {
					ResetAll ();
				}
				ShowSkinToggles (BottomButtonsY);
	}
		
	/// <summary>
	/// The pressed-looking style marks the current state: ON is toggled while isSkin, OFF is
	/// toggled while isBodyNone. Large screens use the HD styles and bigger rects.
	/// </summary>
	public void ShowSkinToggles(float BottomButtonsY)
	{
		//iPad mini is 1024x768
		float skinY = BottomButtonsY + 7; 
		GUIStyle styleON = null;
		GUIStyle styleOFF = null;
		if(isSkin == true)
		{
			styleON = skinONTOGGLED;
			styleOFF = skinOffButtonStlye;
		}
		else if(isBodyNone == true)
		{
			styleON = skinONButtonStyle;
			styleOFF = skinOFFTOGGLED;
		}
		if (isIPADHD) // iPad
		{
			if(isSkin == true)
			{
				styleON = skinONTOGGLEDHD;
				styleOFF = skinOffButtonStlyeHD;
			}
			else if(isBodyNone == true)
			{
				styleON = skinONButtonStyleHD;
				styleOFF = skinOFFTOGGLEDHD;
			}
			GUI.Label (new Rect (10, skinY-2, 80, 80), "Skin",unselectedTextStyleHD);
			GUI.Label (new Rect (135, skinY-2, 80, 80), " / ",unselectedTextStyleHD);
			if (GUI.Button (new Rect (0, skinY-40, 140, 120), "ON", styleON)) {
				SkinOn ();
			}
			if (GUI.Button (new Rect (150, skinY-40, 140, 120), "OFF", styleOFF)) {
				SkinOff ();
			}
		}
		else
		{//iPhone
			GUI.Label (new Rect (10, skinY-2, 60, 60), "Skin",unselectedTextStyle);
			GUI.Label (new Rect (112, skinY-2, 60, 60), " / ",unselectedTextStyle);

			if (GUI.Button (new Rect (0, skinY-40, 120, 100), "ON", styleON)) {
				SkinOn ();
			}
			if (GUI.Button (new Rect (120, skinY-40, 120, 100), "OFF", styleOFF)) {
				SkinOff ();
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless skin is currently on. Saves the mesh's materials into skinMats and fills
	/// every slot with OutlineMaterial; the male mesh wins when both exist, and only for it the
	/// root object's animation is stopped.
	/// </summary>
	public void SkinOff()
	{
		print ("SkinOff");
		if(isSkin == true)
			{
			print ("isSkin");
			isBodyNone = true;
			isSkin = false;
			isGlass = false;
				if(MaleMesh)
				{
				print ("MaleMesh");
				// The saved array is what SkinOn restores, so calling SkinOff twice in a row
				// without this guard would overwrite it with outline materials.
				skinMats = MaleMesh.renderer.materials;
				var oldMats1 = MaleMesh.renderer.materials;
				var newMats1 = new Material[oldMats1.Length];
					for (int i1 = 0; i1 < oldMats1.Length; i1++)
					{
					newMats1[i1] = OutlineMaterial;
					}
				MaleMesh.renderer.materials = newMats1;
				GetTopParent (MaleMesh).animation.Stop ();
				}
				else if(FemaleMesh)
				{
				skinMats = FemaleMesh.renderer.materials;
				var oldMats = FemaleMesh.renderer.materials;
				var newMats = new Material[oldMats.Length];
					for (int i = 0; i < oldMats.Length; i++)
					{
					newMats[i] = OutlineMaterial;
					}
				FemaleMesh.renderer.materials = newMats;
				}

			}//end if isskin
	}//end SKIN OFF FN

	/// <summary>
	/// Does nothing unless skin is off. Restores skinMats to the male mesh when isMale and it
	/// exists, otherwise to the female mesh if present.
	/// </summary>
	public void SkinOn()
	{
		print ("SkinOn");
		if(isSkin == false)
			{
			
			isSkin = true;
			isGlass = false;
			isBodyNone = false;
			if(isMale == true && MaleMesh)
				{
				print ("MaleMesh ON");
				MaleMesh.renderer.materials = skinMats;
				int time = 0;
				// Takes the time of the first other Animation with a "breathing" clip, or of the
				// first with a "Take 001" clip, so the restarted male animation lines up with the
				// rest of the scene.
				Animation[] anims = (Animation[]) FindObjectsOfType(typeof(Animation));
				for(int i = 0; i < anims.Length; i++)
					{
					Animation anim = anims[i];
					// The male root's own animation is skipped, since it was stopped by SkinOff
					// and its time would not match the others.
					if(anim.animation["breathing"] != null && ! System.Object.Equals(anim, GetTopParent (MaleMesh).animation))
						{
						time = (int) anim.animation["breathing"].time;
						break;
						}
					else if(anim.animation["Take 001"] != null)
						{
						time = (int) anim.animation["Take 001"].time;
						break;
						}
					}
						// The time is truncated to whole seconds before 0.5 is added: another clip
						// at 3.7 s gives time 3, so breathing resumes at 3.5 s. If none is found
						// it resumes at 0.5 s.
						GetTopParent (MaleMesh).animation.Play ();
						GetTopParent (MaleMesh).animation["breathing"].time = time+0.5f;
				print ("myTime"+time);
				}
				else if(FemaleMesh)
				{
				FemaleMesh.renderer.materials  = skinMats;
				}
				
			}//end if isskin
	}//end SKIN ON FN
	
	/// <summary>
	/// Lays out the tiles in a scroll view below the bar. Each tile is WIDTH+10 apart, and the
	/// content width 2100*WIDTH/160 gives 2100 for normal tiles and 4200 for doubled ones.
	/// </summary>
	public void ShowSceneChooser()
	{
	int WIDTH = 160;
	int HEIGHT = 120;
		if(isIPADHD) // iPad
		{
			WIDTH = WIDTH*2;
			HEIGHT = HEIGHT*2;
		}
		// Hiding the scrollbar thumb leaves scrolling to touch drags and the arrow button.
		GUI.skin.horizontalScrollbarThumb =  GUIStyle.none; 
		int viewHeight = 150;
		int contentHeight = 100;
		int startY = 85;
		int widthOffset = 60;
		
		if(isIPADHD)
		{
			viewHeight = 300;
			contentHeight = 250;
			startY = 170;
			widthOffset = 120;
		}
		// The view starts startY below the bar top and stops widthOffset short of the right edge,
		// leaving room for the scroll arrow.
		scrollPosition = GUI.BeginScrollView (new Rect (0, menuPos.y+startY, Screen.width-widthOffset, viewHeight), scrollPosition, new Rect (0, 0, 2100*WIDTH/160,contentHeight));
		
		// The Unity player class exposes the running Android activity; each tile calls its
		// LoadScene method with a scene name.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Each tile's offset is (WIDTH+10)*index: with a width of 160 the eleventh tile starts at
		// 1700, inside content that is 2100 wide for such tiles. The isScrollingSceneChooser check
		// stops a drag that ends over a tile from being taken as a selection.
		if (GUI.Button (new Rect (0,0,WIDTH,HEIGHT), "", AllSystemsButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","AllBodySystems");
		}
		if (GUI.Button (new Rect ((WIDTH+10)*1, 0, WIDTH, HEIGHT), "", CirculatoryButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","CirculatorySystem");
		}//end
		if (GUI.Button ( new Rect((WIDTH+10)*2, 0,WIDTH,HEIGHT), "", DigestiveButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","DigestiveSystem");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*3, 0,WIDTH,HEIGHT), "", EndocrineButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","EndocrineSystem");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*4, 0,WIDTH,HEIGHT), "", MuscularButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","MuscularSystem");
		}//end
		 
		// The Musculoskeletal tile also loads its scene from the asset bundle loader itself.
		if (GUI.Button (new Rect ((WIDTH+10)*5, 0,WIDTH,HEIGHT), "", MusculoskeletalButton)) {
			
			// This tile is checked inside the button, so when scrolling blocks it the press is
			// simply dropped.
			if(isScrollingSceneChooser==false)
			{
				GameObject LoadObject = GameObject.Find("LoadObjectAssetLoader").gameObject;
				initialBundleSceneLoad bundleLoader = (initialBundleSceneLoad) LoadObject.GetComponent(typeof(initialBundleSceneLoad));
				bundleLoader.LoadSceneFromAndroid("MusculoskeletalSystem");
				currentActivity.Call("LoadScene","MusculoskeletalSystem");
			}
		
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*6, 0,WIDTH,HEIGHT), "", NervousButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","NervousSystem");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*7, 0,WIDTH,HEIGHT), "", RenalButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","RenalSystem");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*8, 0,WIDTH,HEIGHT), "", ReproductiveMaleButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","ReproductiveSystemMale");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*9, 0,WIDTH,HEIGHT), "", ReproductiveFemaleButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","ReproductiveSystemFemale");
	
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*10, 0,WIDTH,HEIGHT), "", RespiratoryButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","RespiratorySystem");
		}//end
		if (GUI.Button (new Rect ((WIDTH+10)*11, 0,WIDTH,HEIGHT), "", SkeletalButton) && isScrollingSceneChooser==false) {
			currentActivity.Call("LoadScene","SkeletalSystem");
		}//end


		GUI.EndScrollView ();
		
		if (isIPADHD)
		{
			// Each press scrolls 200 pixels (100 on small screens) and marks scrolling, so tiles
			// stay disabled until a touch end clears the flag.
			if (GUI.Button (new Rect (Screen.width - 100, menuPos.y+100, 116, 189*2), "", ScrollArrowStyle)) {
				scrollPosition.x += 200;
				isScrollingSceneChooser = true;
			}
		} 
		else 
		{
			if (GUI.Button (new Rect (Screen.width - 60,  menuPos.y+50, 58, 189), "", ScrollArrowStyle)) {
				scrollPosition.x += 100;
				isScrollingSceneChooser = true;
			}
		}
	}//end fn ShowSceneChooser

	/// <summary>
	/// Mouse path of the release handling: flips the mouse y so it matches the top-origin GUI
	/// rects, then runs the up or down release test for the current menu state.
	/// </summary>
	public void MouseButtonUpMenuTests ()
	{
		print("MouseUP!");
		
		var pos = Input.mousePosition;
			pos.y = Screen.height-pos.y;
		
		if(isMenuUp)
			MenuUpInputUpTests(pos);
		else if(isMenuUp == false)
			MenuDownInputUpTests(pos);
		
	}

	/// <summary>
	/// Runs every frame the mouse button is held, so the down-state test can drag the bar.
	/// </summary>
	public void MouseButtonDownMenuTests ()
	{
		var pos =  Input.mousePosition;
		pos.y = Screen.height-pos.y;
		if(isMenuUp == false)
		{
			MenuDownInputDownTests(pos);
		}
		else
		{
			MenuUpInputDownTests(pos);
		}
	
	}

		/// <summary>
		/// Touches take precedence: the mouse is only polled when no touches exist, which keeps an
		/// emulated mouse from handling the same press twice.
		/// </summary>
		public void Update()
	{
		
		int touchcounter = 0;
		foreach(Touch evt in Input.touches)
		{
			touchcounter++;
			
			if(isMenuUp == false)
			{
				MenuisDownTouchUpdate(evt);
			}
			else
			{
				MenuisUpTouchUpdate(evt);
			}
		}
		// Press, release and hold are checked in that order, so DidTouchDownInsideBottomMenu is
		// set before the same frame's hold test reads it.
		if (touchcounter == 0) {
						if (Input.GetMouseButtonDown (0)) {
								var downpos = Input.mousePosition;
								downpos.y = Screen.height - downpos.y;
								touchDownIsMenuTest (downpos);
						}
						if (Input.GetMouseButtonUp (0)) {
								MouseButtonUpMenuTests ();
						} else if (Input.GetMouseButton (0)) {
								MouseButtonDownMenuTests ();
						}
				}
		
		
		// The slide animations run after input, so a release that calls SendMenuUp or SendMenuDown
		// starts moving in the same frame.
		if(isSceneChooserScrollingUp == true)
		{
			ScrollSceneChooserUp();
		}
		else if(isSceneChooserScrollingDown == true)
		{
			ScrollSceneChooserDown();
		}
		

			
			
	}




	/// <summary>
	/// Touch path for the lowered menu: Began records whether the press started on the arrow, Moved
	/// drags the bar, Ended decides whether to raise it.
	/// </summary>
	public void MenuisDownTouchUpdate(Touch evt)
	{
		var pos = evt.position;
		pos.y = Screen.height-pos.y;
		if(evt.phase == TouchPhase.Ended)
		{
			MenuDownInputUpTests(pos);
		}
		if(evt.phase == TouchPhase.Began)
		{
			touchDownIsMenuTest(pos);
		}
		else if (evt.phase == TouchPhase.Moved)
		{
			MenuDownInputDownTests(pos);
		}
		
	}

		/// <summary>
		/// Touch path for the raised menu. Its tests compare the raw bottom-origin touch y with
		/// MENU_UP_Y_VALUE+10, so "inside the bar" means within that many pixels of the screen
		/// bottom.
		/// </summary>
		public void MenuisUpTouchUpdate(Touch evt) // evt is touch not input location
	{
		print ("MenuUp Touch update");
		var MENU_DOWNY = MENU_UP_Y_VALUE+10;
		var pos = evt.position;
		pos.y = Screen.height-pos.y;
		if(evt.phase == TouchPhase.Ended && isScrollingSceneChooser == false)
		{
			
			MenuUpInputUpTests(pos);
		}//end
		else if(evt.phase == TouchPhase.Ended && isScrollingSceneChooser == true)
		{
			// A touch that ends on the right-edge 60-pixel column, where the scroll arrow sits,
			// keeps tiles disabled; any other touch end re-enables them.
			if(evt.position.y <  MENU_DOWNY && evt.position.x >  Screen.width-60)
			{
				isScrollingSceneChooser = true;
			}
			else
			{
				isScrollingSceneChooser = false;
			}
		}
		else if(evt.phase == TouchPhase.Moved && showSceneChooser == true)
		{	if(evt.position.y <  MENU_DOWNY)
			{
				print("MenuUp Touch update--Case 3");
					// Content moves twice the finger distance, and the flag stops the lift at the
					// end of the drag from selecting a tile.
					scrollPosition.x -= evt.deltaPosition.x*2;
				isScrollingSceneChooser = true;
				showSceneChooser = true;
			}
		}//end
	}
	
	/// <summary>
	/// Releasing after a pull always raises the menu; otherwise only a tap that both began and
	/// ended on the arrow does.
	/// </summary>
	public void MenuDownInputUpTests(Vector2 pos)
	{
		var arrowRect = GetArrowUpBoxRect();
		if(isMenuPulling == true)
		{
			SendMenuUp ();
			print("Input Button UP  CASE 4");
		}
		else if (arrowRect.Contains(pos) && DidTouchDownInsideBottomMenu == true )
		{
			print("Input Button UP  CASE 5");
			SendMenuUp ();
		}
	}
	
	/// <summary>
	/// Example on a 768-high screen: 768 - (240+10) = 518, so a release with top-origin y below 518
	/// (above the bar) or on the arrow lowers the menu, unless the release ends a pull, which only
	/// clears isMenuPulling.
	/// </summary>
	public void MenuUpInputUpTests(Vector2 pos)
	{
		var arrowRect = GetArrowUpBoxRect();
		print("MENU_UP_Y_VALUE:"+MENU_UP_Y_VALUE);
		var MENU_DOWNY = MENU_UP_Y_VALUE+10;
		MENU_DOWNY = Screen.height - MENU_DOWNY;
		// The two blocks test isMenuPulling separately, so exactly one of them acts for a given
		// release inside the zone.
		if(pos.y < MENU_DOWNY || arrowRect.Contains(pos))
		{
			if(isMenuPulling == false)
			{
				SendMenuDown ();
			}
		}
		if(pos.y < MENU_DOWNY || arrowRect.Contains(pos))
		{
			if(isMenuPulling == true)
			{
				isMenuPulling = false;
				print("Input Button UP  CASE 2");
			}
		}
		
	}
	
	/// <summary>
	/// Runs while a press is held over the lowered menu. Because the arrow box follows menuPos, a
	/// drag keeps hitting it as the bar moves up under the finger.
	/// </summary>
	public void MenuDownInputDownTests(Vector2 pos)
	{
		var MENU_DOWNY = MENU_UP_Y_VALUE+10;
		// As in MenuUpInputUpTests, the up-bar height becomes a top-origin y.
		MENU_DOWNY = Screen.height - MENU_DOWNY;
		var arrowRect = GetArrowUpBoxRect();

		if(arrowRect.Contains(pos))
		{
			print("MenuPos:"+menuPos+" MousePos:"+pos);
			// Example on a 768-high screen with the threshold at 518: a pointer at 550 gives 510,
			// past the threshold, so the menu switches to raised and starts sliding; at 600 the
			// bar follows the pointer instead.
			if(pos.y-40 < MENU_DOWNY)
			{
				isMenuUp = true;
				showSceneChooser = true;
				isSceneChooserScrollingUp = true;
				scrollPosition.x = 0;
			}
			else if(DidTouchDownInsideBottomMenu == true)
			{
				print("MENU PULLING MenuPos:"+menuPos+" MousePos:"+pos);
				// The bar top stays 40 pixels above the pointer while dragging, matching the 40
				// used in the threshold test above.
				menuPos.y = pos.y-40;
				isMenuPulling = true;
				showSceneChooser = true;
			}
		}
		
	}

		/// <summary>
		/// Called on each new press from touch or mouse; the flag it sets gates dragging and
		/// tap-to-raise for the rest of that press.
		/// </summary>
		public void touchDownIsMenuTest(Vector2 pos)
	{
		if(GetArrowUpBoxRect().Contains(pos))
		{
			DidTouchDownInsideBottomMenu = true;
		}
		else
		{
			DidTouchDownInsideBottomMenu = false; // so that the menu doesnt jump to its up location if touching the scene
		}
	}
	
	public void MenuUpInputDownTests(Vector2 pos)
	{
		
	}
	
	
	
	/// <summary>
	/// Starts the slide up from wherever menuPos is, with the tile row reset to its left end; the
	/// lerp then runs from Update.
	/// </summary>
	public void SendMenuUp()
	{
		isMenuUp = true;
		showSceneChooser = true;
		isSceneChooserScrollingUp = true;
		isSceneChooserScrollingDown = false;
		scrollPosition.x = 0;
		isMenuPulling = false;
	}
	
	/// <summary>
	/// Starts the slide down and hides the tiles at once, so they are not drawn during the descent.
	/// </summary>
	public void SendMenuDown()
	{
		isMenuUp = false;
		isMenuPulling = false;
		isSceneChooserScrollingUp = false;
		isSceneChooserScrollingDown = true;
		showSceneChooser = false;
	}

	public void HandleSceneSelectTouchScrolling()
	{
		
	}

	public void PullMenuToPos (Vector2 pos)
	{
	}

	/// <summary>
	/// Both trigger tests take a bottom-origin position, as from Input, and flip it before checking
	/// the top-origin hit box.
	/// </summary>
	public bool isPosWithinBottomMenuButtonDownTrigger(Vector2 pos)
	{
		pos.y = Screen.height - pos.y;
		var TempButtonDownZone = GetArrowDownBoxRect();

		if(TempButtonDownZone.Contains(pos)) 
		{
			
			return true;
			}
		else return false;
	}

	public bool isPosWithinBottomMenuButtonUpTrigger(Vector2 pos)
	{
		pos.y = Screen.height - pos.y;
		var TempButtonUpZone = GetArrowUpBoxRect();
		if(TempButtonUpZone.Contains(pos)) 
		{
			
			return true;
		}
		else
			return false;
	}
	
	/// <summary>
	/// Recomputes the raised target each frame from the current screen size; the lerp keeps moving
	/// menuPos until it is within 2 pixels, then ends the slide and resets progress.
	/// </summary>
	public void ScrollSceneChooserUp() //Lerps the Bottom Menu up -- not the scene chooser items
	{
		MENU_UP_Y_VALUE = 240;
			if (isIPADHD) //iPad
			{
				MENU_UP_Y_VALUE = MENU_UP_Y_VALUE*2; //iPAD
			}

		var UpY = (Screen.height-MENU_UP_Y_VALUE);
		var upMenuPos = new Vector2 (-1 * (1024 - Screen.width) / 2, UpY); 
		if (isIPADHD)
		{
			upMenuPos = new Vector2 (-1 * (2048 - Screen.width) / 2, UpY); 
		}
		LerpMenuForTime (menuPos, upMenuPos, 2f);

		if (Vector2.Distance (menuPos, upMenuPos) <= 2) {
			isSceneChooserScrollingUp = false;
			animI = 0;
			rate = 0;
		}
	}
	
	/// <summary>
	/// Target y is the screen height minus 55 (110 on large screens), matching GetMenuDownRect, so
	/// OnGUI's snap after the slide ends does not jump.
	/// </summary>
	public void ScrollSceneChooserDown()
	{
		
	
		var DOWN_MENUY = 55;
		var DownY = Screen.height - DOWN_MENUY;
		if (isIPADHD) //iPad
		{
			DownY = Screen.height - DOWN_MENUY*2; 
		}
		var downMenuPos = new Vector2 (-1 * (1024 - Screen.width) / 2, DownY); 
		if (isIPADHD)
		{
			downMenuPos = new Vector2 (-1 * (2048 - Screen.width) / 2, DownY); 
		}
		LerpMenuForTime (menuPos, downMenuPos, 2f);
		if (Vector2.Distance (menuPos, downMenuPos) <= 2) {
			isSceneChooserScrollingDown = false;
			animI = 0;
			rate = 0;
		}
	}//end down



	
	/// <summary>
	/// Each call blends from the current menuPos, not a fixed start, toward endPos, so the bar
	/// eases out. With time 2, rate is 0.5; at 60 fps animI grows by about 0.0083 per frame, and
	/// once it reaches 1 menuPos lands exactly on endPos.
	/// </summary>
	public void LerpMenuForTime(Vector2 startPos, Vector2 endPos, float time)
	{
		rate = 1.0f / time;
		if(animI < 1.0f)
		{
		animI += Time.deltaTime * rate;
		
			menuPos = Vector2.Lerp(startPos, endPos, animI);
		}
	}
	
	/// <summary>
	/// Clears the highlighted selection and resets the orbit camera through those classes' static
	/// methods.
	/// </summary>
	public void ResetAll ()
	{
		SelectHighlight.ResetAll();
		
			touchOrbitCube.ResetCamera();
	}
	
	//SEC. SCENE LOAD THRU ASSET BUNDLES
	//
	public IEnumerator DownloadAndCacheNextScene (string myPath, string nextScene, string myName)
	{
		// Shows the loading texture and its animation; the overlay is looked up under both the
		// scene name and the name an instantiated copy receives.
		GameObject loading = GameObject.Find("LoadingGUITexture");
		if (loading == null) loading = GameObject.Find("LoadingGUITexture(Clone)");
		loading.guiTexture.enabled = true;
		((Behaviour) loading.GetComponent(typeof(LoadingImageAnimated))).enabled = true;
		print("Caching next system:"+nextScene);
		// Version 2 in the cache key means a bundle cached under another version number is
		// downloaded again. On error the loading overlay is hidden again.
		var www = WWW.LoadFromCacheOrDownload(myPath, 2);
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error);
			loading.guiTexture.enabled = false;
			((Behaviour) loading.GetComponent(typeof(LoadingImageAnimated))).enabled = false;
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		AssetBundleRequest request = bundle.LoadAsync(myName,typeof(GameObject));
		// Yields one frame per poll so the GUI keeps updating while the named GameObject asset
		// loads from the bundle.
		while(!request.isDone)
		{
		print("%: "+ request.progress);
		yield return null;
		}
	
		print("Finished Caching system:"+nextScene);
		
		// The bundle, its path and the pending request are handed over through GlobalVars, then
		// the "SceneLoader" level is loaded to consume them.
		GlobalVars.nextSceneToLoad = nextScene;
		
		GlobalVars.cachedPath = myPath;
		GlobalVars.cachedBundle = bundle;
		GlobalVars.assetRequest = request;
		Application.LoadLevel("SceneLoader");
	}
	
	
	/// <summary>
	/// Clears the selection and camera, shows the loading overlay and starts sliding the menu down,
	/// then waits half a second so that frame can be drawn before the async level load begins.
	/// </summary>
	public IEnumerator SynchronizedLoadNextScene(string scene) 
	{
		if(isLoading == false)
			{
			isLoading = true;
			((SelectHighlight) SelectHighlight.GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight))).clearSelection();
			ResetAll();
			
				GlobalVars.nextSceneToLoad = scene;
				GameObject loading = GameObject.Find("LoadingGUITexture");
				if (loading == null) loading = GameObject.Find("LoadingGUITexture(Clone)");
				loading.guiTexture.enabled = true;
				((Behaviour) loading.GetComponent(typeof(LoadingImageAnimated))).enabled = true;
			
			isSceneChooserScrollingUp = false;
				isSceneChooserScrollingDown = true;
				showSceneChooser = false;
				isMenuUp = false;
		
		
			yield return new WaitForSeconds(.5f);
			Application.LoadLevelAsync(scene);
		}
	}

		public bool isIOS()
		{
			return false;
		}

		public bool isAndroid()
		{
			return (Application.platform == RuntimePlatform.Android);
		}

		/// <summary>
		/// Treats any screen whose longer side exceeds 1300 pixels as large: 2048x1536 qualifies,
		/// 1280x800 does not. Large screens double most sizes in this class.
		/// </summary>
		public bool getIsIpadHD ()
		{
			return (Mathf.Max (Screen.width, Screen.height) > 1300);
		}
	/// <summary>
	/// Asks the current Android activity's isPhone method for an int; only a result of 1 counts as
	/// a phone, and any other value, or no activity, gives false.
	/// </summary>
	public static Boolean getIsPhoneOrPod()
	{
		int val = 0;
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (unityPlayer != null && currentActivity != null) 
		{
			val = currentActivity.Call<int>("isPhone");
		}
		Debug.Log ("CHButtons getIsPhoneOrPod <Int>:" + val);
		if (val == 1)
		return true;
		else
			return false;
	}


		/// <summary>
		/// Walks up the transform parents until one has no parent and returns that root; an object
		/// without a parent is returned unchanged.
		/// </summary>
		public GameObject GetTopParent (GameObject obj)
		{

		GameObject parent = null;
		var myObj = obj;
		var myParent = myObj.transform.parent;
		do
		{
		if (myParent != null)
		{
		myObj = myObj.transform.parent.gameObject;
		myParent = myObj.transform.parent;
		}
		else if (myParent == null)
		{
		parent = myObj;
		}

		} while (myParent != null);
		return myObj;

		}

	public void Main ()
	{

	}

}
