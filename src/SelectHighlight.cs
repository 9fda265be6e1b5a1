/*
 * Turns mouse clicks and touches into a selection of scene parts, held in static fields that all
 * instances and other classes share. A press records the object under the pointer, and a release
 * on that same object selects it. A second release on the already selected object selects every
 * descendant of its topmost ancestor, and a double click or tap within 0.4 s selects that whole
 * tree at once. Hide, transparency and isolation change renderers, colliders, materials and
 * cameras, and push a GameObject and an action string onto two parallel undo stacks that
 * UndoAction pops together and PerformUndo reverses. Update also glides CameraTransitionCube
 * toward a newly selected part, and filterNameString turns object names into display labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityScript.Lang;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class SelectHighlight : MonoBehaviour
{
    /// <summary>
    /// Object under the pointer at the last press or touch start; a release counts as a selection
    /// only when it hits this same object, so a drag that starts on one part and ends on another
    /// selects nothing.
    /// </summary>
    [System.NonSerialized]
    public static GameObject touchDownObject;
    public GUIStyle touchIndicator;
    public bool isShowingTouch;
    public Vector2 touchPos;
    public Camera startCamera;
    public Material HighlighMat;
    [System.NonSerialized]
    public static GUIStyle customBackButton;
    [System.NonSerialized]
    public static Material[] prevMaterial;
    [System.NonSerialized]
    public static GameObject SelectedObject;
    [System.NonSerialized]
    public static GameObject[] SelectedObjects;
    [System.NonSerialized]
    public static Vector3 RaycastHitdPosition;
    [System.NonSerialized]
    public static GameObject prevSelectedObject;
    [System.NonSerialized]
    public static GameObject[] prevSelectedObjects;
    public GameObject CameraTransitionCube;
    public GameObject[] treeSelection;
    /// <summary>
    /// Time.time of the first click of a possible double click; zero or below means no click is
    /// pending.
    /// </summary>
    public float doubleClickStart;
    /// <summary>
    /// Set for 0.4 s after a double click by lockClicks, so the clicks that follow are ignored
    /// rather than starting a new pair.
    /// </summary>
    public bool disableClicks;
    public bool didDoubleClick;
    [System.NonSerialized]
    public static Transform target;
    public GameObject targetBounds;
    [System.NonSerialized]
    public static bool switching;
    [System.NonSerialized]
    public static bool zoomingIn;
    [System.NonSerialized]
    public static bool zoomingOut;
    public bool ShowZoomOutButton;
    private Vector3 velocity;
    private float smoothTime;
    /// <summary>
    /// True from isolateSelected until an "iso" or "multiIso" undo entry is reversed; while it is
    /// set, hit tests accept only objects on layer 8.
    /// </summary>
    [System.NonSerialized]
    public static bool isIsolating;
    [System.NonSerialized]
    static bool isIOSDevice;
    [System.NonSerialized] 
    public static bool useDoubleClick = true;
    /// <summary>
    /// undoStack holds the GameObjects and undoAction the matching action strings; entries are
    /// pushed and popped in pairs, so both must always change together or the types will pair with
    /// the wrong objects.
    /// </summary>
    [System.NonSerialized]
    public static Array undoStack = new Array();
    [System.NonSerialized]
    public static Array undoAction = new Array();


    /// <summary>
    /// doubleClickStart starts at -1 so the first click opens a double-click window; velocity and
    /// smoothTime are the SmoothDamp state and duration used by zoomIntoBoundingBox.
    /// </summary>
    public SelectHighlight()
    {
        doubleClickStart = -1f;
        velocity = Vector3.zero;
        smoothTime = 0.2f;
    }
    
    public virtual void Start()
    {
        isIOSDevice = isIOS();
        Debug.Log("Select highlight: this is an iosdevice:"+ isIOSDevice);
    }

    /// <summary>
    /// Mouse release is tested before press, and the else makes only one of them run in a frame.
    /// </summary>
    public virtual void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Debug.Log("GetMouseButtonUp");
            onMouseUp();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("GetMouseButtonDown");
            onMouseDown();
        }
        // touchCount is reset every frame and counts only touches that began this frame earlier in
        // the array, so an Ended touch reaches onTouchUp only when exactly one such began touch
        // precedes it.
        int touchCount = 0;
        Touch[] touchArray = Input.touches;
        for (int i = 0; i < touchArray.Length;i++)
        {
            if (touchArray[i].phase == TouchPhase.Began)
            {
                Debug.Log("touch began");
                touchCount++;
                onTouchDown(touchArray[i]);
            }
            else if (touchArray[i].phase == TouchPhase.Ended && touchCount == 1)
            {
                Debug.Log("touch ended");
                onTouchUp(touchArray[i]);
            }
        }
        // zooming into a bounding box
        if (zoomingIn)
        {
            zoomIntoBoundingBox();
        }
    }

    public virtual void LateUpdate()
    {
    }

	/// <summary>
	/// Called each frame while zoomingIn; stops all transition flags at once if the selected
	/// object's collider is off, since a hidden or see-through part is not a zoom target.
	/// </summary>
	public virtual void  zoomIntoBoundingBox ()
	{
		if(SelectedObject!=null&&CameraTransitionCube!=null){
			if(!SelectedObject.collider.enabled){
				switching=false;
				zoomingIn=false;
				zoomingOut=false;
				return ;
			}
			float distanceToTarget=Vector3.Distance(CameraTransitionCube.transform.localPosition,SelectedObject.collider.bounds.center);
			// Within 0.1 units the flags are cleared, but the SmoothDamp step below still runs
			// once more this frame.
			if(distanceToTarget<=0.1f)
			{
				switching=false;
				zoomingIn=false;
				zoomingOut=false;
			}
            Vector3 pos = Vector3.SmoothDamp(CameraTransitionCube.transform.localPosition, SelectedObject.collider.bounds.center,ref velocity,smoothTime);
			CameraTransitionCube.transform.position=pos;
		}

	}


	/// <summary>
	/// A click is a double click when it comes under 0.4 s after the previous one: clicks at 2.00
	/// and 2.30 s give 0.30, a double click, while 2.00 and 2.50 give 0.50, so 2.50 opens a new
	/// window. The first click of a pair also runs the single-click logic below; the second skips
	/// it because didDoubleClick is then true.
	/// </summary>
	public virtual void  onMouseUp ()
	{
        if (useDoubleClick)
        {
            if (disableClicks == true)
            {
                return;
            }
            if (doubleClickStart <= 0 || Time.time - doubleClickStart >= .4)
            {
                didDoubleClick = false;
                doubleClickStart = Time.time;
            }

            else
            {
                didDoubleClick = true;
                HitTestDoubleClickMouse();
                doubleClickStart = -1;
                StartCoroutine(lockClicks());
            }
        }
		if(didDoubleClick==false){
				GameObject firstHitTest=getHitTestObjectMouse();
				// Releasing on the part already being isolated alone does nothing, so the
				// isolation is not ended by clicking it again.
				if(isIsolating&&firstHitTest&&touchDownObject&&firstHitTest==touchDownObject&&isValidhitTestPosition(Input.mousePosition)&&SelectedObjects==null){
                Debug.Log(firstHitTest);
                Debug.Log(touchDownObject);
		        Debug.Log("Allready isolating this object, do nothing");
				}

				else if(firstHitTest!=null&&firstHitTest==touchDownObject&&isValidhitTestPosition(Input.mousePosition)){
						
						// A second click on the selected part widens the selection: GetTree ends
						// at the topmost ancestor, and all of that ancestor's descendants, the
						// ancestor itself included, become SelectedObjects.
						if(SelectedObject==firstHitTest){

							treeSelection=GetTree(SelectedObject);
							prevSelectedObject=SelectedObject;
							clearSelection();
							SelectedObjects=GetAllChildren(treeSelection[treeSelection.Length-1].gameObject);
							String getFilteredName=filterNameString(treeSelection[treeSelection.Length-1].name);
							APButtons.selectedObject=getFilteredName;
							UndoableHighlightAction.MultiHighlightMats(SelectedObjects);

							}
							else{
                                setSceneSelectedObject(firstHitTest);
								isShowingTouch=false;
							}
						}
				else if(firstHitTest==null){
					if (!GameObject.Find("CameraRigPrefab").GetComponent<touchOrbitCube>().isRotating&&!isIsolating)
						{
						GameObject.Find("CameraRigPrefab").GetComponent<touchOrbitCube>().isRotating=false;
							touchDownObject=null;
						Debug.Log("raycast missed");
						}
				}
		}
	        }

	/// <summary>
	/// GetComponentsInChildren lists the parent's own Transform first, so element 0 of the result
	/// is the parent; HideSelected and the multi actions rely on this to find the group root.
	/// </summary>
	public static GameObject[] GetAllChildren (GameObject parent)
	{
        Transform[] children = parent.GetComponentsInChildren<Transform>();
		GameObject[] childrenGameObjArray=new GameObject[children.Length];
		for(int i=0;i<children.Length;i++){
			childrenGameObjArray[i]=children[i].gameObject;

		}
		return childrenGameObjArray;
	}

	/// <summary>
	/// Index 0 is the given object and the last index is its topmost ancestor; for hand under arm
	/// under body the result is [hand, arm, body].
	/// </summary>
	public virtual GameObject[] GetTree (GameObject gameObject)
	{
		GameObject[] array=new GameObject[GetTreeCount(gameObject)];
		GameObject aSelectedObject=gameObject;
		for(int i=0;i<array.Length;i++){
			array[i]=aSelectedObject;
			if(aSelectedObject.transform.parent){
				aSelectedObject=aSelectedObject.transform.parent.gameObject;

				}
		}
		return array;
			}

	/// <summary>
	/// Counts the object plus each ancestor, starting at 1; for hand under arm under body the loop
	/// runs twice and returns 3, which sizes the array in GetTree.
	/// </summary>
	public virtual int GetTreeCount (GameObject gameObject)
	{
        int i = 1;
        GameObject aSelectedObj = gameObject;
        Transform t = aSelectedObj.transform;
        Transform transformParent = t.parent;
        GameObject gameObjParent = null;
        if (transformParent!= null)
        {
            gameObjParent = transformParent.gameObject;
        }
        while (t != null && transformParent != null && gameObjParent != null)
        {
            i++;
            aSelectedObj = gameObjParent;
            Debug.Log("Got a tree object:" + aSelectedObj);
            t = aSelectedObj.transform;
            Debug.Log("Got a tree object transform:" + t);
            transformParent = t.parent;
            Debug.Log("Got a tree object transform parent:" + transformParent);
            if (transformParent != null)
            {
                gameObjParent = transformParent.gameObject;
                Debug.Log("Got a  parent gameObject:" + gameObjParent);
            }
        }
		return i;
	}


	/// <summary>
	/// Unlike the mouse path, the screen-zone check comes first, so a tap over any button area is
	/// ignored before hit testing.
	/// </summary>
	public virtual void  onTouchUp (Touch evt)
	{
        if (useDoubleClick)
        {
    		onDoubleClickTouchUp(evt);
        }
		if(didDoubleClick==false&&isValidhitTestPosition(evt.position))
		{
				GameObject firstHitTest=getHitTestObjectTouch(evt);
            if (isIsolating && firstHitTest && firstHitTest == touchDownObject && SelectedObject == firstHitTest && SelectedObjects == null)
            {
                Debug.Log("Allready isolating this object, do nothing");
            }
            else if(firstHitTest!=null&&firstHitTest==touchDownObject&&SelectedObject==firstHitTest)
			{
				treeSelection=GetTree(SelectedObject);
				prevSelectedObject=SelectedObject;
				clearSelection();
				SelectedObjects=GetAllChildren(treeSelection[treeSelection.Length-1].gameObject);
				String getFilteredName=filterNameString(treeSelection[treeSelection.Length-1].name);
				APButtons.selectedObject=getFilteredName;
				APButtons.selectedTree=null;
                UndoableHighlightAction.MultiHighlightMats(SelectedObjects);
			}
			else if(firstHitTest!=null&&firstHitTest==touchDownObject&&isValidhitTestPosition(evt.position))
			{
                setSceneSelectedObject(firstHitTest);
				isShowingTouch=false;
			}
			else if(firstHitTest==null){
				if (!GameObject.Find("CameraRigPrefab").GetComponent<touchOrbitCube>().isRotating&&!isIsolating)
					{
						touchDownObject=null;
					}
			}
		}
	}

	/// <summary>
	/// While isolating or locked the window is neither opened nor closed and didDoubleClick keeps
	/// its previous value, which onTouchUp then reads.
	/// </summary>
	public virtual void  onDoubleClickTouchUp (Touch evt)
	{
		if(disableClicks==true||isIsolating)
		{
			return ;
		}
        if (doubleClickStart <= 0 || Time.time - doubleClickStart >= .4)
        {
            didDoubleClick = false;
            doubleClickStart = Time.time;
            return;
        }

        
            HitTestDoubleTouch(evt);
            didDoubleClick = true;
            doubleClickStart = -1;
            StartCoroutine(lockClicks());
       
	}

	/// <summary>
	/// Shared by both press handlers: touchDownObject is set to the hit or null, and any open share
	/// view is closed on every press.
	/// </summary>
	public virtual void  onTouchDown (object evt)
	{
		GameObject getHit=getHitTestObjectTouch((Touch) evt);
		if(getHit){
			touchDownObject=getHit;
		}
		else{
			touchDownObject=null;
		}
        APButtons.isShowingShareView = false;
	}


	public virtual void  onMouseDown ()
	{
		GameObject getHit=getHitTestObjectMouse();
		if(getHit){
			touchDownObject=getHit;
		}
		else{
			touchDownObject=null;
		}
        APButtons.isShowingShareView = false;
	}

	/// <summary>
	/// Coroutine started after a double click; its 0.4 s wait matches the double-click window, so a
	/// third quick click cannot pair with the second.
	/// </summary>
	public virtual IEnumerator lockClicks ()
	{
		disableClicks=true;
		yield return new WaitForSeconds(0.4f);
		disableClicks=false;
	}
	//the central static singleton that handles what the selected object in the scene is.
#region selectedObjectSingleton
	public static void  setSceneSelectedObject (GameObject go)
	{
        // Only a single-object isolation is ended here; when a tree is isolated, the new part is
        // selected without undoing it.
        if (isIsolating && SelectedObjects == null)
        {
            stopLastIsolation();
        }
		// The current selection moves into the prev fields rather than being unhighlighted,
		// leaving that to clearSelection; with go null the multi selection is still moved and
		// cleared but SelectedObject stays.
		if(SelectedObjects!=null){
			prevSelectedObjects=SelectedObjects;
			SelectedObjects=null;
			}
		if(SelectedObject){
        	prevSelectedObject=SelectedObject;
			}
        if (go != null)
        {
            // Sets target and zoomingIn, so Update starts gliding the transition cube toward this
            // part.
            TestCameraSwitch(go.transform);
            SelectedObject = go;
            string s = filterNameString(go.name);
            Debug.Log(s);
            APButtons.selectedObject = s;
            UndoableHighlightAction.HighlightMat(SelectedObject);
            Debug.Log("setSceneSelectedObject");

            APButtons.getTreeFromSelectedObject();
        }
    }
    #endregion

	/// <summary>
	/// Searches around the touch point for a hit, trying offsets of 0, 2 and 4 pixels in both axes
	/// in all four diagonal directions; the first ray is the exact point, and the outer loop stops
	/// after the first hit.
	/// </summary>
	public virtual GameObject getHitTestObjectTouch (Touch evt)
	{
		Vector2 touchPos=evt.position;
		RaycastHit hit=new RaycastHit();
		bool didHit=false;
		//multitouch raycasting expanding from one pixel to 3 to each corner
		for (int i = 0; i < 3 && !didHit; i++){

			for (int j = 0; j < 3;j++){
				
				//down right raycast
				Ray ray0=startCamera.ScreenPointToRay(new Vector2(touchPos.x+i*2,touchPos.y+j*2));
				RaycastHit hit0=new RaycastHit();
				if (Physics.Raycast(ray0,out hit0)){
					didHit=true;
					hit=hit0;
					break;
				}

				//up right raycast
				Ray ray1=startCamera.ScreenPointToRay(new Vector2(touchPos.x+i*2,touchPos.y-j*2));
				RaycastHit hit1=new RaycastHit();
				if (Physics.Raycast(ray1,out hit1)){
					didHit=true;
					hit=hit1;
					break;
				}

				//down left raycast
				Ray ray2=startCamera.ScreenPointToRay(new Vector2(touchPos.x-i*2,touchPos.y+j*2));
				RaycastHit hit2=new RaycastHit();
				if (Physics.Raycast(ray2,out hit2)){
					didHit=true;
					hit=hit2;
					break;
				}

				//up left raycast
				Ray ray3=startCamera.ScreenPointToRay(new Vector2(touchPos.x-i*2,touchPos.y-j*2));
				RaycastHit hit3=new RaycastHit();
				if (Physics.Raycast(ray3,out hit3)){
					didHit=true;
					hit=hit3;
					break;
				}
			}
		}
		if(didHit){
			// While isolating, only layer 8 objects may be picked; otherwise objects whose
			// renderer's GameObject is inactive are rejected.
			if (isIsolating&&hit.transform.gameObject.layer!=8)
			{
				return null;
			}
			else if (hit.transform.gameObject.GetComponent(typeof(MeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(MeshRenderer)).gameObject.active)
			{
				return null;
			}

			else if (hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)).gameObject.active)
			{
				return null;
			}
			
			if (hit.transform!=null&&hit.transform.gameObject!=null)
			{
				return hit.transform.gameObject;
			}
		}
		return null;
	}


	//this gets the hitTest

	public virtual GameObject getHitTestObjectMouse()
	{
		Vector2 mousePos=Input.mousePosition;
		Ray ray;
		RaycastHit hit=new RaycastHit();
		bool foundHit=false;
		for(int i=0;i<5&&!foundHit;i++){
			for(int j=0;j<5;j++){
				ray =startCamera.ScreenPointToRay(new Vector2(mousePos.x+i,mousePos.y+j));
				if(Physics.Raycast(ray,out hit)){
					foundHit=true;
					break;
				}
				ray =startCamera.ScreenPointToRay(new Vector2(mousePos.x-i,mousePos.y-j));
				if(Physics.Raycast(ray,out hit)){
					foundHit=true;
					break;
				}

			}
		}
		if(foundHit&&hit.transform!=null&&hit.transform.gameObject!=null){

			// The isolating test is nested, so while isolating the renderer checks below are
			// skipped and any layer 8 hit is returned.
			if (isIsolating)
			{
			    if (hit.transform.gameObject.layer!=8)
				{
					return null;
				}
			}
			else if (hit.transform.gameObject.GetComponent(typeof(MeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(MeshRenderer)).gameObject.active)
			{
				return null;
			}
			
			else if (hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)).gameObject.active)
			{
				return null;
			}
			RaycastHitdPosition = hit.point;
			Debug.Log("Hit an object:"+hit.transform.gameObject);
			return (hit.transform!=null&&hit.transform.gameObject!=null)?hit.transform.gameObject:null;
		}
		return null;
	}


	/// <summary>
	/// During isolation a double click only clears the selection, which through clearSelection also
	/// ends the isolation; otherwise one exact ray selects the hit part's whole tree.
	/// </summary>
	public virtual void  HitTestDoubleClickMouse ()
	{
		if(isIsolating)
		{
			clearSelection();
			return ;
		}
		Ray ray=startCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit=new RaycastHit();
		if (Physics.Raycast(ray,out hit)){
			if (hit.transform.gameObject.GetComponent(typeof(MeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(MeshRenderer)).gameObject.active)
			{
				return ;
			}

			else if (hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)).gameObject.active)
			{
				return ;
			}
			GameObject getHit=hit.transform.gameObject;
			treeSelection=GetTree(getHit);
			SelectedObjects=GetAllChildren(treeSelection[treeSelection.Length-1].gameObject);
			prevSelectedObject=SelectedObject;
			// SelectedObject is nulled so the tree selection stands alone, matching the
			// single-or-multi rule of the selection fields.
			SelectedObject=null;
			String getFilteredName=filterNameString(treeSelection[treeSelection.Length-1].name);
			APButtons.selectedObject=getFilteredName;
			APButtons.selectedTree=null;
			UndoableHighlightAction.MultiHighlightMats(SelectedObjects);
			}
		else if(isValidhitTestPosition(Input.mousePosition))
		{
			clearSelection();
		}
	}

	/// <summary>
	/// Touch counterpart of HitTestDoubleClickMouse; it clears the old selection before taking the
	/// tree, and isolation is already excluded by onDoubleClickTouchUp.
	/// </summary>
	public virtual void  HitTestDoubleTouch (Touch evt)
	{
		Ray ray=startCamera.ScreenPointToRay(evt.position);
		RaycastHit hit=new RaycastHit();
		if (Physics.Raycast(ray,out hit)){
			if (hit.transform.gameObject.GetComponent(typeof(MeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(MeshRenderer)).gameObject.active)
			{
				return ;
			}

			else if (hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)) && !hit.transform.gameObject.GetComponent(typeof(SkinnedMeshRenderer)).gameObject.active)
			{
				return ;
			}
			GameObject getHit=hit.transform.gameObject;
			treeSelection=GetTree(getHit);
			prevSelectedObject=SelectedObject;
			clearSelection();
			SelectedObjects=GetAllChildren(treeSelection[treeSelection.Length-1].gameObject);
			String getFilteredName=filterNameString(treeSelection[treeSelection.Length-1].name);
			APButtons.selectedObject=getFilteredName;
			UndoableHighlightAction.MultiHighlightMats(SelectedObjects);
			}
		else if(isValidhitTestPosition(evt.position))
		{
			clearSelection();
		}
	}
	
		/// <summary>
		/// Only stores the target and raises zoomingIn; the movement itself happens in
		/// zoomIntoBoundingBox during Update.
		/// </summary>
		public static void  TestCameraSwitch (Transform transform)
	{
		target=transform;
		zoomingIn=true;
	}

	public static void  externalMultiSelection ()
	{

	}

	/// <summary>
	/// Ends any isolation first, since that undo restores the camera and layers, then removes
	/// highlights from previous and current selections and clears the labels shown by APButtons.
	/// </summary>
	public virtual void  clearSelection ()
	{
		if (isIsolating)
		{
			stopLastIsolation();
		}
		UndoableHighlightAction.UnHighlightMat(prevSelectedObject);
		UndoableHighlightAction.MultiUnHighlightMat(prevSelectedObjects);
		APButtons.selectedTree=null;
		APButtons.selectedObject=string.Empty;
		// SelectedObject is unhighlighted here only when prevSelectedObject is set, and
		// SelectedObjects only when prevSelectedObjects is set; both fields are reset afterwards
		// either way.
		if(prevSelectedObject!=null){
			UndoableHighlightAction.UnHighlightMat(SelectedObject);
			prevSelectedObject=null;
			}
		if(prevSelectedObjects!=null){
			UndoableHighlightAction.MultiUnHighlightMat(SelectedObjects);
			prevSelectedObjects=null;
			}
                	SelectedObject=null;
			SelectedObjects=null;
			APButtons.selectedTree=null;
			zoomingIn=false;


	}

	/// <summary>
	/// Reverses every undo entry from newest to oldest, so hidden, see-through and isolated parts
	/// all return to their original state.
	/// </summary>
	public static void  ResetAll ()
	{
		while(undoStack.length>0)
		{
			UndoAction();
		}
		if(SelectedObject){
			UndoableHighlightAction.UnHighlightMat(SelectedObject);
	    	}
		APButtons.selectedObject=string.Empty;
	}

	/// <summary>
	/// Pops undo entries until an "iso" or "multiIso" reversal clears the flag, so hides or
	/// transparency registered after the isolation began are reversed as well.
	/// </summary>
	public static void  stopLastIsolation ()
	{
		while(isIsolating==true)
		{
			UndoAction();
		}
	}
	//this function is used by the undo routines
	public static void  PerformUndo (GameObject undoObject, string undoAction)
	{
		if(undoObject){
			if(undoAction=="hide"){
				undoObject.renderer.enabled=true;
				AddPhysicsColliders(undoObject);
				}
		else if(undoAction=="multiHide"){
				// A multi entry stores only the group root, so the whole set is rebuilt from its
				// descendants at undo time.
				GameObject[] children = GetAllChildren(undoObject);
			foreach (GameObject current in children){
				if(current.renderer){
					current.renderer.enabled=true;
					AddPhysicsColliders(current);
						
						}
					}
					
				}
			else if(undoAction=="trans"){
				OpaqueObject(undoObject);

				}
			else if(undoAction=="multiTrans"){
				GameObject[] children=GetAllChildren(undoObject);
				for(int i=0;i< children.Length;i++){
					GameObject currentChild=children[i];
					if(currentChild.renderer){
					OpaqueObject(currentChild);
						}
					}
				}
			else if(undoAction=="iso"){
				UndoableHighlightAction.UnHighlightMat(prevSelectedObject);
				GameObject.Find("MainCamera").camera.enabled=true;
                ((GUITexture)GameObject.Find("DarkenEffect").gameObject.GetComponent(typeof(GUITexture))).enabled = false;
                CHBottomLogicOnly.setSkinToDefaultLayer();
				isIsolating=false;
                Debug.Log("UNDO iso");
                // rotation.x is the quaternion's x component, so the rig is reset whenever it has
                // any rotation about that axis; the multiIso branch resets it every time.
                if (GameObject.Find("CameraRigPrefab").gameObject.transform.rotation.x !=0)
			    {
                    touchOrbitCube.ResetCamera();
			    }
				}
			else if(undoAction=="multiIso")
			{
				UndoableHighlightAction.MultiUnHighlightMat(prevSelectedObjects);
				GameObject.Find("MainCamera").camera.enabled=true;
				CHBottomLogicOnly.setSkinToDefaultLayer();
                (GameObject.Find("DarkenEffect").gameObject.GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
                isIsolating = false;
                
                touchOrbitCube.ResetCamera();
			}
			

			}
		
	}
	//register an undo action

	public static void  registerUndo (GameObject gameObject, String nameStr)
	{
		undoStack.push(gameObject);
		undoAction.push(nameStr);
	}

	/// <summary>
	/// Same push as registerUndo; the separate name marks entries whose object is a group root.
	/// </summary>
	public static void  registerMultiUndo (GameObject rootObject, String nameStr)
	{
		undoStack.push(rootObject);
		undoAction.push(nameStr);
	}

	/// <summary>
	/// The highlight and selection are cleared even when the stack is empty; clearSelection is
	/// virtual, so it is reached through the SelectHighlight component on the CHButtons object.
	/// </summary>
	public static void  UndoAction ()
	{
		if(undoStack.length>0){
            GameObject undoObject = undoStack.pop() as GameObject;
            string undoType = undoAction.pop() as string;
			PerformUndo(undoObject,undoType);

			}
		//remove highlight on undo
		if(SelectedObject){
			UndoableHighlightAction.UnHighlightMat(SelectedObject);
			APButtons.selectedObject=string.Empty;
			}
		if(SelectedObjects!=null){
			UndoableHighlightAction.MultiUnHighlightMat(SelectedObjects);
			APButtons.selectedObject=string.Empty;
			}
		SelectHighlight getButtons= GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight)) as SelectHighlight;
		getButtons.clearSelection();
		Debug.Log("post undo strack length:"+undoStack.length);
	}
	//handling cutaway (hiding)

	public static void  HideSelected ()
	{

		if(SelectedObject){ 
			Debug.Log("Hiding selectedOBJECT(1)");
			if(SelectedObject.gameObject.renderer){
				SelectedObject.gameObject.renderer.enabled=false;
				RemovePhysicsColliders(SelectedObject);
				UndoableHighlightAction.UnHighlightMat(SelectedObject);
				registerUndo(SelectedObject,"hide");
			}
			else{
				GameObject beforeFix=SelectedObject;
				SelectedFixMisplacedMesh();
				if(SelectedObject!=beforeFix){
					HideSelected();
				}
			}
		
		}
		if(SelectedObjects!=null){
			Debug.Log("Hiding selectedOBJECTS(MULTI)");
			int i=0;
			for(;i<SelectedObjects.Length;i++){
				if(SelectedObjects[i].gameObject.renderer){
				SelectedObjects[i].gameObject.renderer.enabled=false;
					RemovePhysicsColliders(SelectedObjects[i]);
				}
			}
			// SelectedObjects[0] is the group root, so one "multiHide" entry covers the group and
			// undo re-enables every renderer under it.
			GameObject[] gArray=GetAllChildren(SelectedObjects[0]);
			//register the cutaway
			UndoableHighlightAction.MultiUnHighlightMat(gArray);
			registerMultiUndo(SelectedObjects[0],"multiHide");
		}
		SelectHighlight getButtons= GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight)) as SelectHighlight;
		getButtons.clearSelection();
	}
    //temporary hack to fix known misplaced meshes needed for undo
    public static void SelectedFixMisplacedMesh()
    {
        if (SelectedObject.name == "diaphragm")
        {
            GameObject fixDiaphragm = GameObject.Find("Root_diaphragm");
            if (fixDiaphragm)
            SelectedObject = GameObject.Find("Root_diaphragm");
        }
        else if (SelectedObject.name == "bronchi")
        {
            GameObject fixBronchi = GameObject.Find("bronchioles");
            if (fixBronchi)
            {
                SelectedObject = GameObject.Find("bronchioles");
            }
        }
    }

    public static GameObject fixRespiratoryObject(GameObject go)
    {
        if (go.name == "Root_diaphragm")
        {
            GameObject fixDiaphragm = GameObject.Find("diaphragm");
            if (fixDiaphragm)
            {
                return GameObject.Find("diaphragm");
            }
        }
        else if (go.name == "bronchioles")
        {
            GameObject fixBronchi = GameObject.Find("bronchi");
            if (fixBronchi)
            {
                return GameObject.Find("bronchi");
            }
        }
        return go;
    }

    //undo a cutaway
    public static void  ShowSelected ()
	{
		if(SelectedObject){
			SelectedObject.renderer.enabled=true;
			AddPhysicsColliders(SelectedObject);
			}
	}

	public static void  TransparentSelected ()
	{
		if(SelectedObject){
			if(isIsolating==true){
				// The isolation's undo clears the selection, so the part is kept across it.
				GameObject isolated=SelectedObject;
				stopLastIsolation();
				SelectedObject=isolated;
				}
            SelectedFixMisplacedMesh();
			UndoableHighlightAction.UnHighlightMat(SelectedObject);
			registerUndo(SelectedObject,"trans");
			TransparentObject(SelectedObject);
			Debug.Log("transing:"+SelectedObject);
		}
		else if(SelectedObjects!=null){
			Debug.Log("transing selectedOBJECTS(MULTI)");
			TransparentObjects(SelectedObjects);
			// As with "multiHide", one "multiTrans" entry is registered for the group root; undo
			// makes every renderer under it opaque again.
			GameObject[] gArray=GetAllChildren(SelectedObjects[0]);
			UndoableHighlightAction.MultiUnHighlightMat(gArray);
			(GameObject.Find("DarkenEffect").gameObject.GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
			registerMultiUndo(SelectedObjects[0],"multiTrans");
		}
	}

	public static void  OpaqueSelected ()
	{

		if(SelectedObject){
			OpaqueObject(SelectedObject);
		}
	}

	/// <summary>
	/// When both objects exist, female_Body wins because its assignment comes second; null when
	/// neither is found.
	/// </summary>
	public static GameObject GetSkin ()
	{
		GameObject ret=null;
		if (GameObject.Find("ROOT_human")){
			ret=GameObject.Find("ROOT_human").gameObject;
		}
		if(GameObject.Find("female_Body")){
			ret=GameObject.Find("female_Body").gameObject;
		}

		return ret;
	}

	/// <summary>
	/// A first material whose name contains "GlassMat" marks a see-through part, which is made
	/// opaque and moved to layer 8 before isolating; only this branch sets the layer, and the
	/// isolated hit tests accept layer 8 alone.
	/// </summary>
	public static void  isolateSelected ()
	{
		if(SelectedObject){
            SelectedFixMisplacedMesh();
			Material[] currentMatArray=SelectedObject.renderer.materials;
			Material glassMat=UndoableTransparencyAction.transMaterial;
			if(currentMatArray[0].name.IndexOf("GlassMat")==-1){
				registerUndo(SelectedObject,"iso");
				isIsolating=true;
				GameObject.Find("MainCamera").camera.enabled=false;
				CHBottomLogicOnly.setSkinToISOLayer();
				}
			else{
				Debug.Log("undoing transparency first");
				OpaqueObject(SelectedObject);
                SelectedObject.layer = 8;
				registerUndo(SelectedObject,"iso");
				isIsolating=true;
				GameObject.Find("MainCamera").camera.enabled=false;
				CHBottomLogicOnly.setSkinToISOLayer();

				}
		}
		else if (SelectedObjects!=null){
			Debug.Log("iso selectedOBJECTS(MULTI)");
			isIsolating=true;
			GameObject.Find("MainCamera").camera.enabled=false;
			registerMultiUndo(SelectedObjects[0],"multiIso");
			CHBottomLogicOnly.setSkinToISOLayer();


			}
	}
	public static void  MultiIsolateSelected ()
	{
		if(SelectedObjects.Length>0){
			}
	}

	/// <summary>
	/// The collider is turned off before the material swap so rays pass through the see-through
	/// part and can pick what lies behind it.
	/// </summary>
	public static void  TransparentObject (GameObject g)
	{
		if(g){
			RemovePhysicsColliders(g);
			UndoableTransparencyAction.TransparentObject(g);
		}
	}

	/// <summary>
	/// Objects without a renderer are skipped, so bare group nodes keep their colliders.
	/// </summary>
	public static void  TransparentObjects (GameObject[] g)
	{
		for(int i=0;i<g.Length;i++){
			if(g[i].renderer){
				TransparentObject(g[i]);
			}
		}
	}

	/// <summary>
	/// Reverse of TransparentObject; "trans" and "multiTrans" undo entries come back here.
	/// </summary>
	public static void  OpaqueObject (GameObject g)
	{
		if(g!=null){
			AddPhysicsColliders(g);
			UndoableTransparencyAction.OpaqueObject(g);
		}
	}

	public static void  OpaqueObjects (GameObject[] g)
	{
	}

	/// <summary>
	/// A hidden or see-through part keeps its collider off, so rays pass through it.
	/// </summary>
	public static void  RemovePhysicsColliders (GameObject g)
	{
		if(g.collider){
			g.collider.enabled=false;
		}
	}

	/// <summary>
	/// Counterpart of RemovePhysicsColliders, used when hidden or see-through parts are restored.
	/// </summary>
	public static void  AddPhysicsColliders (GameObject g)
	{
		if(g.collider){
			g.collider.enabled=true;
		}
	}
	
	// fix the naming of model objects for readability

	public static string filterNameString (string unfiltered)
	{
		string filtered=unfiltered;
		if(unfiltered.IndexOf("L_")!=- 1){
			filtered="Left_"+unfiltered.Substring(unfiltered.IndexOf("L_")+2);
			}
		else if(unfiltered.IndexOf("R_")!=- 1){
			filtered="Right_"+unfiltered.Substring(unfiltered.IndexOf("R_")+2);
			}
        // filter out the millions of underscores
        filtered = filtered.Replace("_", " ");
        // filter out asterix from deleted edits to bones 
		filtered=filtered.Replace("*", String.Empty);
		//strip out "(Clone)inserted by Object.Instantiate
		filtered=filtered.Replace("(Clone)", String.Empty);
		filtered=AddSpacesForCamelCase(filtered);
		return fixCasing(filtered);
	}
	
	/// <summary>
	/// Keeps the first character, lowercases the rest, and puts a space before any character equal
	/// to its own upper case, digits and symbols included, unless a space precedes it or it is one:
	/// "rib2" gives "rib 2". An empty string throws in Substring.
	/// </summary>
	public static String AddSpacesForCamelCase(string unfiltered)
	{
		string filteredReturn=unfiltered.Substring(0,1);
		for(int i=1;i<unfiltered.Length;i++){
			string partOne=unfiltered.Substring(i-1,1);
			string partTwo=unfiltered.Substring(i,1);
			string partTwoUpper=partTwo.ToUpper();
			if(partTwo==partTwoUpper&&partTwo!=" "&&partOne!=" "&&partOne!="_"){
				filteredReturn=filteredReturn+" ";
				filteredReturn=filteredReturn+partTwo.ToLower();

				}
			else{
				filteredReturn=filteredReturn+partTwo.ToLower();

				}
		}
		return filteredReturn;
	}

	/// <summary>
	/// Splits on single spaces, capitalises only the first word and lowercases the others; a
	/// leading space makes the first part empty, and setFirstLetterUpper throws on it.
	/// </summary>
	public static string fixCasing (string unfiltered)
	{
		string[] arrayFromSplit=unfiltered.Split(' ');
		string filteredReturn=setFirstLetterUpper(arrayFromSplit[0]);
		for(int j=1;j<arrayFromSplit.Length;j++){
			filteredReturn=filteredReturn+(" "+arrayFromSplit[j].ToLower());
			}
		return filteredReturn;
	}

	public static string setFirstLetterUpper (string unfiltered)
	{
		return unfiltered.Substring(0,1).ToUpper()+unfiltered.Substring(1);
	}


	/// <summary>
	/// Returns false over the top buttons, skin toggle, tree panel or bottom menu; y is flipped
	/// because pointer positions count from the bottom of the screen while GUI Rects count from the
	/// top.
	/// </summary>
	public virtual bool isValidhitTestPosition (Vector2 pos)
	{
		pos.y=Screen.height-pos.y;
		Debug.Log("mouse pos:"+pos);
		if(isWIthinRectangle(pos,zoneFactory("TopButtonsZone"))){
			return false;
			}
		if(isWIthinRectangle(pos,zoneFactory("SkinOnOffZone"))){
			return false;
			}
			else if(isWIthinRectangle(pos,zoneFactory("TreeSelectionZone"))){
			return false;
			}
			else if (CHBottomLogicOnly.isMenuUp)
			{
				if(isWIthinRectangle(pos,zoneFactory("MenuUpZone"))){
					
					return false;
					}
				}
			else{
				if(isWIthinRectangle(pos,zoneFactory("MenuDownZone"))){
					return false;
					}
				}

		return true;
	}

	public virtual bool isWIthinRectangle (Vector2 pos, Rect rect)
	{
		return rect.Contains(pos);
	}

	/// <summary>
	/// For a 768 px high screen the menu zone starts at y 718 and runs 240 px past the bottom, and
	/// the skin zone spans x 0 to 240 and y 658 to 898; an unknown name yields an empty Rect that
	/// contains no point.
	/// </summary>
	public virtual Rect zoneFactory (object type)
	{
		Rect zone=new Rect();
		Vector2 zonePosBottom=new Vector2(0,Screen.height-50);
		if(Equals(type,"MenuDownZone")){
			zone=new Rect(0,zonePosBottom.y,Screen.width,240);

			}
		else if(Equals(type,"MenuUpZone")){
			zone=new Rect(0,zonePosBottom.y,Screen.width,240);

			}
		else if(Equals(type,"TopButtonsZone")){
			int buttonHeight=APButtons.buttonHeight;
			Debug.Log(buttonHeight);
			int navHeight=APButtons.navBarHeight;
			Debug.Log(navHeight);
			int totalHeight=buttonHeight+navHeight;
			Debug.Log("TopButtonsHeight"+totalHeight);
			zone=new Rect(0,0,Screen.width,totalHeight);
			
			}
		else if(Equals(type,"SkinOnOffZone")){
			zone=new Rect(0,zonePosBottom.y-60,240,240);
			}
			else if(Equals(type,"TreeSelectionZone")){
			zone=APButtons.treeRect;
			}
		return zone;
	}
	/// <summary>
	/// The instantiated copy, named with "(Clone)", is preferred over a scene object with the plain
	/// name.
	/// </summary>
	public static GameObject GetCHButtons ()
	{
        if (GameObject.Find("CHButtons(Clone)") != null)
        {
            return GameObject.Find("CHButtons(Clone)");
        }
        else
        {
            return GameObject.Find("CHButtons");
        }
	}

	public virtual bool isIOS()
	{
		return false;
	}

	public virtual void  Main ()
	{
	}
}
