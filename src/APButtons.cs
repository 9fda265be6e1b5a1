/*
 * Draws the app's top navigation overlay each GUI pass with Unity IMGUI: a bar, a back button, a
 * title, a row of selection action buttons, a breadcrumb of the selected object's hierarchy, a
 * help button, and help and share panels. Start finds the platform and screen size class, and the
 * first OnGUI call repeats this and adds the tablet check. The action buttons forward to static
 * SelectHighlight methods and close the share panel. Layout values such as CHTopButtonsYValue,
 * buttonWidth, buttonHeight and spacing are fields that the phone and tablet layout methods
 * overwrite, and OnGUI reads them afterwards to place the breadcrumb and help rows. selectedTree
 * comes from getTreeFromSelectedObject and is read by the breadcrumb.
 */
using UnityEngine;

[System.Serializable]
public class APButtons : MonoBehaviour
{
	
	public GUIStyle TopBarStyle;
	public GUIStyle titleTextStyle;
	public GUIStyle titleTextStyleHD;
	public GUIStyle titleTextStylePhone;

	public GUIStyle BackButtonStyle;
	public GUIStyle BackButtonStyleHD;
	public GUIStyle BackButtonStyleNonHD;
	
	public GUIStyle selectedObjectStyle;
	public GUIStyle selectedObjectStyleHD;

	public GUIStyle helpButtonStyle;
	
	public GUIStyle treeButtonStyle;
	public GUIStyle treeButtonStyleHD;
	
	/// <summary>
	/// Area of the breadcrumb row. It is rebuilt on every OnGUI call just below the action buttons,
	/// 40 px high, or 60 px on HD tablets.
	/// </summary>
	public static Rect treeRect;
	
	public GUIStyle searchButtonPhone;
	public GUIStyle searchButtonTablet;
	
	public GUIStyle shareButtonStyle;
	/// <summary>
	/// While true, OnGUI skips the action-button row and draws the share panel instead. Every
	/// action button and every share button sets it back to false.
	/// </summary>
	public static bool isShowingShareView = false;
	public static bool dismissShareOnTouch = false;
	public GUIStyle shareViewGroup;
	public GUIStyle shareEmailStyle;
	public GUIStyle shareFacebookbutton;
	public GUIStyle shareTwitterButton;
	public GUIStyle shareSaveButton;
	public GUIStyle sharePrintButton;

	public GUIStyle drawButtonStyle;
	
	//Character control stuff
	public static GameObject[] selectedTree;


	//CH Top Buttons
	public GUIStyle HideButton;
	public GUIStyle HideButtonPhone;
	public GUIStyle TransparentButton;
	public GUIStyle TransparentButtonPhone;
	public GUIStyle IsolateButton;
	public GUIStyle IsolateButtonPhone;
	public GUIStyle UndoButton;
	public GUIStyle UndoButtonPhone;
	public GUIStyle ResetAllButtonPhone;
	
	/// <summary>
	/// An empty string means nothing is selected. getTreeFromSelectedObject and the breadcrumb
	/// fallback both test against string.Empty.
	/// </summary>
	public static string selectedObject = string.Empty;
	private int navBarY = 25;

	/// <summary>
	/// Y of the action-button row. Start resets it to 25 + 44 - 7 = 62, and the phone layout sets
	/// it to 25 + 44 = 69 on every frame.
	/// </summary>
	public static int CHTopButtonsYValue = 75;
	public static int navBarHeight = 44;
	/// <summary>
	/// These are static and the layout methods overwrite them, so a size set in one frame carries
	/// into the next, for example after the tablet layout has shrunk the buttons to fit.
	/// </summary>
	public static int buttonWidth = 205;
	public static int buttonHeight = 92;

	private bool isTablet = false;
	private bool isPhone = false;
	private bool isTabletHD = false;
	
	private bool isAndroid = false;
	private bool isHiRes = false;
	/// <summary>
	/// Stays 0 unless Start finds Android, where it becomes 7, so every "versionInt &gt;= 7" test
	/// is true exactly when isAndroid is.
	/// </summary>
	private int versionInt = 0;
	
	/// <summary>
	/// Gap between action buttons. The tablet layout may set it to 0, and the phone layout
	/// recomputes it on every frame.
	/// </summary>
	public int spacing = 20;
	public bool initialized = false;
	public bool isShowingHelp = false;
	public GUIStyle helpScreenStyle;
	
	public virtual void  Start (){
		
		isAndroid = isAndroidDevice();
		
		if(isAndroid)
		{
			navBarHeight = 44;
			navBarY = 25;
			
			versionInt = 7; //android version 7
		}
		// With the Android values this gives 62, which tucks the action row 7 px up under the bar.
		CHTopButtonsYValue = navBarY + navBarHeight - 7;
		
		isTabletHD = getIsTabletHD();
		// High resolution is tied to HD tablets. It selects the HD styles and keeps the back
		// button at full size instead of halving it.
		isHiRes = isTabletHD;
		// The phone check asks the Android activity, so it is made on Android only.
		isPhone = isAndroid && getIsPhone();
		
		GameObject loadObj = GameObject.Find("LoadObjectAssetLoader");
		
		// GameObject.Find returns null when no object has that name, so the scene update only runs
		// when the loader object is present.
		if(loadObj)
			GlobalVars.updateScene();
		
	}

	public virtual void  OnGUI ()
	{

		float backButtonWidthHD = 622.8f;
		float backButtonHeightHD = 180.0f;
		
		// IMGUI draws in call order, so the bar comes first and the back button and title are
		// drawn on top of it.
		GUI.Box(new Rect(0, navBarY, Screen.width, navBarHeight), "",TopBarStyle);

		// Runs once per component because initialized stays true afterwards. Screen size can then
		// be read during a GUI pass, and isTablet, which Start does not set, is filled in here.
		if(!initialized){
			isTabletHD = getIsTabletHD();
			isTablet = getIsTablet();
			isPhone = isAndroid && getIsPhone();
			initialized = true;
		}
		
		int BackbuttonWidth = 346;
		int BackbuttonHeight = 100;
		if(!isTabletHD){
			//women's pod rule
			BackbuttonWidth = 346;
			BackbuttonHeight = 100;
		}
		// Without high resolution the default button is halved, from 346 by 100 to 173 by 50.
		if(!isHiRes){
			BackbuttonWidth = BackbuttonWidth/2;
			BackbuttonHeight = BackbuttonHeight/2;
		}
		
		int backbuttonOffset = 20;
		GUIStyle backStyle = BackButtonStyle;
		if(isTabletHD)
		{
			backStyle = BackButtonStyleHD;
			// On HD tablets the back button is 622 by 180.
			BackbuttonWidth = (int)backButtonWidthHD;
			BackbuttonHeight = (int)backButtonHeightHD;
			// The offset raises the button above the bar's top: Y = 25 - 70 = -45 on HD tablets,
			// so part of the button sits off-screen, and 25 - 20 = 5 otherwise.
			backbuttonOffset = 70;
		}
		else
			backStyle = BackButtonStyleNonHD;
		
		string txt = string.Empty;
		if(isAndroid && versionInt >= 7)
			txt = string.Empty;
		
		// The button has no Android-side effect off Android, so there a click only consumes the
		// event.
		if(GUI.Button(new Rect(0,navBarY - backbuttonOffset, BackbuttonWidth, BackbuttonHeight),txt,backStyle))
		{
			if(isAndroid)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("onBackPressed");
			}
		}

		GUIStyle titleStyle = titleTextStyle;
		// Phones show no title text, only the phone title style.
		string titleText = "Interactive Human Body";
		if(isTabletHD)
			titleStyle = titleTextStyleHD;
		else if(isPhone){
			titleStyle = titleTextStylePhone;
			titleText = string.Empty;
		}
		else if(!isHiRes) titleStyle = titleTextStyle;
		
		GUI.Label(new Rect(0, navBarY, Screen.width, navBarHeight),titleText,titleStyle);

        //Share
		int shareImageWidth = 86;
        int shareImageHeight = 60;
        int buttonOffset = 10;
        if (!isTabletHD && !isPhone)
        {
			//women's pod rule
			shareImageWidth = 43;
			shareImageHeight = 30;
        }

        // The share anchor is right-aligned. The tablet branch then moves it by the wider HD
        // width, 184 on Android, for example 2048 - 184*2 - 8 = 1672 on a 2048-wide HD Android
        // tablet.
        int shareImageX = (Screen.width - shareImageWidth); //width of the box
		int shareImageWidthHD = 138;
		int shareImageHeightHD = 30;
		
		
		if(isTablet)
		{
			shareImageWidthHD = 138;
			shareImageHeightHD = 30;
			shareImageX = (Screen.width - shareImageWidthHD - 4); //width of the box
			
			if(isAndroid && versionInt >= 7)
			{
				shareImageWidthHD = 184;
				shareImageHeightHD = 28;
				shareImageX = (Screen.width - shareImageWidthHD - 4); //width of the box
			}
			
			if(isTabletHD)
			{
				buttonOffset = 10;
				shareImageX = (Screen.width - shareImageWidthHD*2 - 8);
			} else
				buttonOffset = 6;
		} else {
			buttonOffset = 14;
		}

		// Anchor for the share panel, one share width to the left of shareImageX with a 10 px gap.
		// OnGUI later passes it, plus half that width, to ShowShareGUI.
		int selectedObjectX =  shareImageX - shareImageWidth - 10;
		int selectedObjectY = navBarY + buttonOffset;
		
		if(isTabletHD)
			selectedObjectY = navBarY + 10;
		
		if(isAndroid && versionInt >= 7)
			selectedObjectX += 15;
		if(isAndroid && versionInt >= 7)
			selectedObjectX += 15;
		
		// The share panel sits where the action row would be, so the row is left out while the
		// panel is open. The row's layout fields then keep the previous frame's values.
		if(!isShowingShareView)
		{		
			if(isPhone)
				onPhonePodTopButtonsGUI();
			else
				onTabletTopButtonsGUI();
		}
		
		// This reads the row Y and height the layout method above has just set in this frame. With
		// the tablet defaults it is 62 + 92 + 5 = 159.
		int helpButtonY = CHTopButtonsYValue + buttonHeight + 5;
		int helpButtonSize = 60;
		if(isTabletHD)
			helpButtonSize = 120;
		// getIsTabletHD is only true when getIsTablet is, so an HD tablet always gets 120*2/3 =
		// 80, a plain tablet 60*2/3 = 40, and everything else keeps 60.
		if(isTablet)
			helpButtonSize = helpButtonSize*2/3;
		
		
		GUIStyle selObjStyle = selectedObjectStyle;
		if(isHiRes)
			selObjStyle = selectedObjectStyleHD;
		
		GUIStyle buttonStyle = treeButtonStyle;
		GUIStyle labelStyle = selectedObjectStyle;
		
		treeRect = new Rect(0, helpButtonY, Screen.width, 40);
		
		if(isTabletHD)
		{
			buttonStyle = treeButtonStyleHD;
			labelStyle = selectedObjectStyleHD;
			treeRect = new Rect(0, helpButtonY, Screen.width, 60);
		}
		
		
		//show the tree
		GUILayout.BeginArea(treeRect);
		GUILayout.BeginHorizontal();
		// getTreeFromSelectedObject always builds three slots, so this passes whenever a tree
		// exists. The loop runs from index 2 down to 0, so the crumbs read root > outer >
		// selected.
		if(selectedTree != null && selectedTree.Length > 1 && selectedTree.Length < 4)
		{
			for(int i = selectedTree.Length-1; i >= 0; i--)
			{
				if(selectedTree != null && selectedTree[i] != null)
				{
					string buttonText = SelectHighlight.filterNameString(selectedTree[i].gameObject.name);
					
					if(i != 0)
					{
						// Slot 2 is always a clickable crumb. Slot 1 is clickable only while slot
						// 0 is still set, and SelectObjectFromTree clears slot 0, so after the
						// outer crumb is clicked it shows as a plain label.
						if(selectedTree[0] != null || i == 2)
						{
							buttonText = buttonText + " > ";
							if(i == 1)
							{
								if(GUILayout.Button(buttonText, buttonStyle, GUILayout.ExpandWidth(false)))
									SelectObjectFromTree(selectedTree[i].gameObject);
							} else if (i == 2){
								if(GUILayout.Button(buttonText, buttonStyle, GUILayout.ExpandWidth(false)))
									SelectTreeParent(selectedTree[i].gameObject);
							}
						} else {
							GUILayout.Label(buttonText, labelStyle, GUILayout.ExpandWidth(false));
						}
					} else {
						GUILayout.Label(buttonText, labelStyle, GUILayout.ExpandWidth(false));
					}
				}
			}
		} else if(selectedObject != string.Empty)
			GUILayout.Label (selectedObject, selObjStyle, GUILayout.ExpandWidth (false));
		GUILayout.EndHorizontal();
		GUILayout.EndArea(); //selectedTree
		
		
		// A square 10 px from the right edge, 5 px above the breadcrumb row.
		if(GUI.Button(new Rect (Screen.width - helpButtonSize - 10, (helpButtonY - 5), helpButtonSize, helpButtonSize),"", helpButtonStyle))
		{
			isShowingHelp = true;
			ShowHelpGUI();

			// Hands the help request to the host Android activity, as the back button does.
			if(isAndroid)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("Help");
			}

		}
		
		// The help overlay stays up across frames until its own click clears isShowingHelp.
		if(isShowingHelp)
			ShowHelpGUI();
		
		// The panel is placed from the anchor computed above and from selectedObjectY, which is 10
		// px below the bar on HD tablets.
		if(isShowingShareView)
			ShowShareGUI(selectedObjectX + shareImageWidth/2, selectedObjectY);
		
	}

	/////////////////////////////////////////////////////////
	/// TABLET TOP BUTTONS
	/// 
	public virtual void  onTabletTopButtonsGUI (){
		
		// HD tablets double the default button size on every frame before the fit check, so a size
		// shrunk in an earlier frame is reset and shrunk again.
		if(getIsTabletHD())
		{
			buttonWidth = 410;
			buttonHeight = 184;
		}
		
		//Check if width of our buttons is biger then width of the screen and make spacing 0 and buttonWidth to be 1/4 of screenwidth
		if(Screen.width < buttonWidth * 4 + spacing * 3)
		{
			buttonWidth = Screen.width/4;
			spacing = 0;
		}
		
		//Top Buttons
		if( !SelectHighlight.isIsolating )
		{
			if( GUI.Button( new Rect( 0, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , HideButton ) )
			{
				setHidden(true);
				isShowingShareView = false;
			}
			if( GUI.Button( new Rect( buttonWidth + spacing, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , TransparentButton ) )
			{
				setTransparent(true);
				isShowingShareView = false;
			}
			
			if( GUI.Button( new Rect( buttonWidth * 2 + spacing * 2, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , IsolateButton ) )
			{
				isolateSelected();
				isShowingShareView = false;
			}
		}
		
		if( GUI.Button( new Rect( Screen.width - buttonWidth, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , UndoButton ) )
		{
			UndoAction();
			isShowingShareView = false;
		}
		
	}
	
	/////////////////////////////////////////////////////////
	/// PHONE POD TOP BUTTONS
	/// 
	public virtual void  onPhonePodTopButtonsGUI (){
		// The phone row holds five buttons spread over the full width. The leftover width is
		// divided over the four gaps, for example (640 - 73*5)/4 = 68 on a 640 px screen at normal
		// resolution.
		CHTopButtonsYValue = navBarY + navBarHeight;
		buttonWidth = 73;
		buttonHeight = 74;
		if(isHiRes)
		{
			buttonWidth = 109;
			buttonHeight = 111;
		}
		
		
		float btnsWidth = buttonWidth * 5;
		float totalSpace = Screen.width - btnsWidth;
		spacing = 0;
		// When the five buttons are wider than the screen, the spacing stays 0 and the buttons
		// abut. The right-aligned reset button may then overlap the undo button.
		if(totalSpace > 0)
			spacing = (int)(totalSpace/(5-1));
		
		//Top Buttons
		if( !SelectHighlight.isIsolating )
		{
			if( GUI.Button( new Rect( 0, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , HideButtonPhone ) )
			{		
				setHidden(true);
				isShowingShareView = false;
			}
			if( GUI.Button( new Rect( buttonWidth + spacing, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , TransparentButtonPhone ) )
			{
				setTransparent(true);
				isShowingShareView = false;
			}
			
			if( GUI.Button( new Rect( buttonWidth * 2 + spacing * 2, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , IsolateButtonPhone ) )
			{
				isolateSelected();
				isShowingShareView = false;
			}
		}
		
		if( GUI.Button( new Rect( buttonWidth*3 + spacing*3, CHTopButtonsYValue, buttonWidth, buttonHeight), "" , UndoButtonPhone ) )
		{
			UndoAction();
			isShowingShareView = false;
		}
		
		// Reset is pinned to the right edge rather than placed at 4*width + 4*spacing, so the
		// truncated spacing cannot leave a gap at the edge.
		if( GUI.Button( new Rect( Screen.width - buttonWidth , CHTopButtonsYValue, buttonWidth, buttonHeight), "" , ResetAllButtonPhone ) )
		{
			ResetAll();
			isShowingShareView = false;
		}
		
	}
	
	/////////////////////////////////////////////////////////
	/// HELP
	/// 
	
	public virtual void  ShowHelpGUI (){
		// The overlay is drawn at 1138 by 1557 when the screen is wider than 1138. On narrower
		// screens it is scaled by Screen.height/2048, so a 768x1024 screen gives 1557*1024/2048 =
		// 778 by 1138*1024/2048 = 569.
		int helpIMageWidth = 1138;
		int helpIMageHeight = 1557;
		
		if(isShowingHelp)
		{
			
			if(Screen.width > 1138)
	        {
	        }
	        else if(Screen.width < 1138)
	        {
	          helpIMageHeight = 1557*Screen.height/2048;
	          helpIMageWidth = 1138*Screen.height/2048;
	        }
	        else if(helpIMageHeight < 1557)
	        {
	          helpIMageHeight = 1557*Screen.width/1536;
	          helpIMageWidth = 1138*Screen.width/1536;
	        }
			
			// The image is centred and is itself the button, so a click anywhere on it closes the
			// help.
			if(GUI.Button(new Rect(Screen.width/2-helpIMageWidth/2,
				Screen.height/2-helpIMageHeight/2,
				helpIMageWidth, helpIMageHeight),
		               "", 
		               helpScreenStyle))
				isShowingHelp = false;
		}
	}
	
	public virtual void  ShowShareGUI (float shareButtonX, float shareButtonY){
		
		// The panel is a GUI group, so the child rectangles below are relative to its corner.
		// Email, Facebook and Twitter sit in the first row, and save and print sit in a second row
		// centred between them.
		float buttonsizeHD = 120;
		int groupWidth = 439;
		int groupHeight = 324;
		int groupWidthHD = 319;
		
		if(isTabletHD)
		{
			groupWidthHD = 638;
			groupWidth = 879;
			groupHeight = 324;
		}
		
		
		float buttonSize = 68.25f;
		float buttonSizeY = 86.25f;
		 
		if(isTabletHD)
		{
			buttonSize = buttonSize*4/3;
			buttonSizeY = buttonSizeY*4/3;
		}
		
		int buttonPaddingLeft = 70;
		int buttonPaddingRight = 60;
		int buttonPaddingBottom = 70;
		// On HD tablets saveButton is 0, so save and print share the first row's Y. Otherwise they
		// sit 100 px lower.
		int saveButton = 100;
		
		if(isTabletHD)
		{
			buttonPaddingLeft = 140;
			buttonPaddingRight = (int)buttonsizeHD;
			buttonPaddingBottom = 120;
			saveButton = 0;
		}
		
		// The group hangs to the left of the anchor by groupWidthHD, 319 or 638 on HD tablets, and
		// by 20 px more on Android.
		float groupX = shareButtonX - groupWidthHD;
		if(isAndroid && versionInt >= 7)
			groupX -= 20;
		
		GUI.BeginGroup(new Rect(groupX,
		                        shareButtonY + 10,
		                        groupWidth,
		                        groupHeight));
		
		// groupWidth/2 is integer division. For the 439 px group, 219 - 68.25/2 + 5 = 189.875.
		float facebookButtonX = groupWidth/2-buttonSize/2+5;
		float twitterButtonX = groupWidth - buttonSize - buttonPaddingRight;
		
		//DRAW IT
		GUI.Box(new Rect(0, 0, groupWidth, groupHeight),
	               "", 
	               shareViewGroup);
		
		if (GUI.Button(new Rect(buttonPaddingLeft, 
		                        buttonPaddingBottom, 
		                        buttonSize, 
		                        buttonSizeY), "", 
		               shareEmailStyle))
			
			isShowingShareView = false;
		
		//Facebook
		if (GUI.Button(new Rect( facebookButtonX, 
		                        buttonPaddingBottom, 
		                        buttonSize, 
		                        buttonSizeY), "", 
		               shareFacebookbutton))
			
			isShowingShareView = false;
		
		//Twitter
		if (GUI.Button(new Rect( twitterButtonX, 
		                        buttonPaddingBottom, 
		                        buttonSize, 
		                        buttonSizeY), "", 
		               shareTwitterButton))
			
			isShowingShareView = false;
		
		//save
		float middleButtonX = (buttonPaddingLeft + facebookButtonX + buttonSize)/2;
		float twitterMiddleButtonX = (facebookButtonX + twitterButtonX + buttonSize)/2;
		if (GUI.Button(new Rect(middleButtonX-buttonSize/2, 
		                        saveButton+buttonPaddingBottom, 
		                        buttonSize, 
		                        buttonSizeY), "", 
		               shareSaveButton))
			
			isShowingShareView = false;
		
		//print
		if (GUI.Button(new Rect(twitterMiddleButtonX-buttonSize/2,
		                        saveButton+buttonPaddingBottom, 
		                        buttonSize, 
		                        buttonSizeY), "" , 
		               sharePrintButton))
			
			isShowingShareView = false;
		
		GUI.EndGroup();
		
		
	}

	//util to build tree for screen button nav
	public static void getTreeFromSelectedObject(){
		// When selectedObject is non-empty, SelectHighlight.SelectedObject must be non-null,
		// because its name is logged at once. The loop walks up to the root and overwrites slot 1
		// at each "*" name, so the highest match wins. The logged length is always 3.
		GameObject[] tree = new GameObject[3];
		
		if (selectedObject != string.Empty)
		{
			GameObject parent = SelectHighlight.SelectedObject;
			tree[0] = parent;
			Debug.Log("Tree[0]:" + tree[0].gameObject.name);
			
			while(parent != null)
			{
				//check if Outer then store it
				if(parent.name.Contains("*"))
				{
					tree[1] = parent;
					Debug.Log("Tree[1]:" + tree[1].gameObject.name);
				}
					
				//check for null parent - implies the world scene since it's parent
				if(parent.transform.parent != null)
					parent = parent.transform.parent.gameObject;
				else
				{
					tree[2] = parent;
					Debug.Log("Tree[2]:" + tree[2].gameObject.name);
					parent = null;
				}
				
			}
			
			Debug.Log("Tree length:" + tree.Length);
			selectedTree = tree;
			
		} else {
			//selected tree to null
			selectedTree = null;
		}
		
	}
	
	
	/////////////////////////////////////////////////////////
	/// SELECT OBJECT FROM TREE
	/// 
	
	///////////////////////////////////////////////////////
	/// Here we are selecting the object with * in the tree
	/// which is Outer
	public virtual void  SelectObjectFromTree (GameObject go){
		
		//clear out the selection
		selectedTree[0] = null;
		
		// Replaces the single selection with the array SelectHighlight.GetAllChildren returns for
		// go and highlights it. It expects selectedTree to be non-null, as it is when the
		// breadcrumb calls it.
		GameObject[] listSelectedObjects = SelectHighlight.GetAllChildren(go);
		SelectHighlight.SelectedObject = null;
		SelectHighlight.SelectedObjects = listSelectedObjects;
		UndoableHighlightAction.MultiHighlightMats(listSelectedObjects);
		Debug.Log("Got a tree button selection:");
	}
	
	/////////////////////////////////////////////////////////
	/// SELECT TREE PARENT
	/// 
	public virtual void  SelectTreeParent (GameObject go){
		
		// Clearing slots 0 and 1 leaves only the root crumb clickable. The last element of
		// GetTree's result becomes the selection and the displayed name, so that result must be
		// non-empty.
		selectedTree[0] = null;
		selectedTree[1] = null;
		GameObject[] newTree = ((SelectHighlight)SelectHighlight.GetCHButtons ().gameObject.GetComponent (typeof (SelectHighlight))).GetTree (go);
		((SelectHighlight)SelectHighlight.GetCHButtons ().gameObject.GetComponent (typeof (SelectHighlight))).clearSelection ();
		SelectHighlight.SelectedObjects = SelectHighlight.GetAllChildren(newTree[newTree.Length-1]);
		
		string objName = SelectHighlight.filterNameString(newTree[newTree.Length-1].name);
		selectedObject = objName;
		UndoableHighlightAction.MultiHighlightMats(SelectHighlight.SelectedObjects);
	}
	
	public virtual void  SelectTreeObject (){
		
	}
	
	public virtual void  setHidden (object isHidden){
		// Convert.ToBoolean accepts a bool or a parsable string, and treats null as false. Both
		// toolbar layouts pass true.
		if( System.Convert.ToBoolean(isHidden) )
			SelectHighlight.HideSelected();
		else
			SelectHighlight.ShowSelected();
	}
	
	public virtual void  isolateSelected (){
		SelectHighlight.isolateSelected();
	}
	
	public virtual void  UndoAction (){
		SelectHighlight.UndoAction();
	}
	
	public virtual void  setTransparent (object isTransparent){
		if( System.Convert.ToBoolean(isTransparent) )
			SelectHighlight.TransparentSelected();
		else
			SelectHighlight.OpaqueSelected();
	}
	
	public virtual void  ResetAll (){
		((CHBottomLogicOnly)GetComponent (typeof (CHBottomLogicOnly))).ResetAll ();
	}
	
	public virtual bool  isAndroidDevice (){
		return Application.platform == RuntimePlatform.Android;
	}
	
	public virtual bool  getIsTablet (){
		// Uses the longer side, so orientation does not matter. 1024x768 is a tablet but not HD,
		// and 2048x1536 is an HD tablet.
		return Mathf.Max (Screen.width, Screen.height) > 1000;
	}
	
	public static bool getIsPhone ()
	{
		int result = 0;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		if(jc != null && jo != null)
			result = jo.Call<int>("isPhone");
		
		Debug.Log("APButtons getIsPhone <Int>:" + result);
		
		// The activity's isPhone returns an int, and only 1 counts as a phone. If either Java
		// handle is null, the result stays 0.
		return result == 1;
	}
	
	public virtual bool  getIsTabletHD ()
	{
		
		bool result = getIsTablet();
		
		if(result)
		{
			// HD needs a longer side above 1300 on top of the tablet test.
			result = Mathf.Max (Screen.width, Screen.height) > 1300;
		}
		return result;
	}
}
