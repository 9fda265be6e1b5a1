/*
 * Highlights selected objects and undoes the highlight, sharing the selection through
 * SelectHighlight.prevSelectedObject and prevSelectedObjects. Each highlight call first
 * unhighlights whatever those fields hold, then applies the enabled effects, then records the new
 * selection, so only one selection is lit at a time. The post effect moves objects with a mesh
 * renderer onto layer 8 and enables the DarkenEffect GUITexture. The vertex-lit effect swaps in
 * yellow VertexLit copies of the materials and keeps the originals in prevMats. The multi-object
 * paths change only each object's own layer, with no parent or name fallback.
 */
using UnityEngine;

[System.Serializable]
public class UndoableHighlightAction : MonoBehaviour {
	[System.NonSerialized]
	public static Material[] prevMats;
	[System.NonSerialized]
	public static bool usesVertexLitHighlight = false;
	public UndoableHighlightAction () {
	}
	
	[System.NonSerialized]
	public static bool usesPostEffect = true;
	[System.NonSerialized]
	public static bool usesGreyScale = true;
	
	//Messages
	public virtual void Start () {
		// Each instance's Start sets this back to true, overriding any earlier change.
		usesGreyScale = true;
		
	}
	
	/// <summary>
	/// Unhighlighting comes before highlighting, so re-selecting the same object works. With the
	/// post effect, removePostEffect first turns DarkenEffect off, and ApplyPostEffect then turns
	/// it back on.
	/// </summary>
	public static void  HighlightMat ( GameObject  @object ) { // Called by SelectHighlight.cs
		GameObject prevObj = SelectHighlight.prevSelectedObject;
		GameObject[] prevObjs = SelectHighlight.prevSelectedObjects;
	
		if (prevObj != null) // If object has been hightlights already
			UnHighlightMat (prevObj); // unhighlight it
	
		if (prevObjs != null) 
			MultiUnHighlightMat(prevObjs);
	
		if( usesPostEffect ){
			ApplyPostEffect(@object);
		}
	
		if( usesVertexLitHighlight ){
			ApplyVertexLit (@object);
		}
	
		SelectHighlight.prevSelectedObject = @object;
		// Clearing the group means the next highlight call unhighlights only this object.
		SelectHighlight.prevSelectedObjects = null;
	}
	
	public static void  MultiHighlightMats ( GameObject[] objects) { // Called by SelectHighlight.cs
		GameObject prevObj = SelectHighlight.prevSelectedObject;
		GameObject[] prevObjs = SelectHighlight.prevSelectedObjects;
	
		if (prevObj != null) // If object has been hightlights already
			UnHighlightMat (prevObj); // unhighlight it
	
		if (prevObjs != null) 
			MultiUnHighlightMat(prevObjs);
	
		// objects and each of its elements must be non-null, because Length and name are read with
		// no check.
		for( int x = 0; x < objects.Length; x++){
			print( "Applying post effect to object:" + objects[x].name);
			
			if( usesPostEffect ){
				ApplyPostEffectTreeObject(objects[x]);
			}
	
			if( usesVertexLitHighlight ){
				ApplyVertexLit (objects[x]);
			}
		}
	
		SelectHighlight.prevSelectedObject = null;
		// The array is kept as given, so the next highlight call unhighlights exactly these
		// objects.
		SelectHighlight.prevSelectedObjects = objects;
	}
	
	public static void UnHighlightMat(GameObject @object) { // restores an object's shader
		if( usesPostEffect ){
			removePostEffect (@object);
		}
	
		if( usesVertexLitHighlight ){
			RemoveVertexLit (@object);
		}
	}
	
	/// <summary>
	/// Resets the layer of each object to 0 through removePostEffectTreeObject, whatever
	/// usesPostEffect holds. A null array returns at once.
	/// </summary>
	public static void MultiUnHighlightMat(GameObject[] objects) { // restores an object's shader
		if (objects == null) {
			return;
		} else {
			for( int i = 0; i < objects.Length; i++){
				removePostEffectTreeObject (objects[i]);
			}
		}
	}
	
	public static void ApplyVertexLit(GameObject @object) { // highlights an object with bright light
		// Clone keeps the original materials for RemoveVertexLit; the shader is swapped below on
		// copies of them.
		prevMats = (Material[])@object.renderer.materials.Clone();
	
		// Unity hands back a copy of the array here, so it has to be assigned back below for the
		// change to show.
		Material[] materials = @object.renderer.materials;
		for( int i = 0; i < materials.Length; i++)
			materials[i] = new Material(materials[i]);
		foreach( Material m in materials){
			m.shader = Shader.Find("VertexLit");
			m.SetColor ("_Diffuse", Color.yellow);
		}
		@object.renderer.materials = materials;
	}
	
	public static void RemoveVertexLit(GameObject @object){ // removes the highlight revealing the original shader/material
		// Restores whatever prevMats holds, which are the originals of the last object passed to
		// ApplyVertexLit.
		@object.renderer.materials =  prevMats;
	}
	
	public static void ApplyPostEffect( GameObject @object ){
	    if( @object ) {
	        MeshRenderer meshRend = @object.GetComponent<MeshRenderer>();
	        SkinnedMeshRenderer smesh = @object.GetComponent<SkinnedMeshRenderer>();
	        if (meshRend != null || smesh != null ){
	        	@object.layer = 8;
	        }else{
	        	print ("PARENT MESH HIGHLIGHITNG!!!!");
	        	print (@object.name);
	        	// An object with no renderer must have a parent, since transform.parent is read
	        	// without a check.
	        	GameObject parentObject = @object.transform.parent.gameObject;
	        	MeshRenderer meshRendParent = parentObject.GetComponent<MeshRenderer>();
	        	SkinnedMeshRenderer smeshParent = parentObject.GetComponent<SkinnedMeshRenderer>();
	        	if (meshRendParent != null || smeshParent != null ){
	       			parentObject.layer = 8;
	       		}else if( @object.name == "diaphragm" ){//if we clicked on the left or right diapgragm
					GameObject rootDiaphragm = GameObject.Find("Root_diaphragm");
					if( rootDiaphragm )
	        			ApplyPostEffect (GameObject.Find("Root_diaphragm"));
	       		}else if( @object.name == "bronchi" ){ //if we clicked o the left or right bronchial tree
					GameObject bronchioles = GameObject.Find("bronchioles");
					if( bronchioles )
	        			ApplyPostEffect (GameObject.Find("bronchioles"));
	       		}
	        }
	        
	        // DarkenEffect is turned on even when no layer was changed. An object named
	        // DarkenEffect with a GUITexture must exist.
	        if(usesGreyScale){
	            GUITexture normalEffect = GameObject.Find("DarkenEffect").gameObject.GetComponent<GUITexture>();
				normalEffect.enabled =true;
	        }
	    }
	}
	
	/// <summary>
	/// Unlike ApplyPostEffect, this has no parent or name fallback. DarkenEffect is turned on even
	/// when the object is null.
	/// </summary>
	public static void ApplyPostEffectTreeObject( GameObject @object ){
	    if( @object ) {
	        MeshRenderer meshRend = @object.GetComponent<MeshRenderer>();
	        SkinnedMeshRenderer smesh = @object.GetComponent<SkinnedMeshRenderer>();
	        if (meshRend != null || smesh != null ){
	        	@object.layer = 8;
	        }
	    }
	   
	    if(usesGreyScale){
	        GUITexture normalEffect = GameObject.Find("DarkenEffect").gameObject.GetComponent<GUITexture>();
			normalEffect.enabled =true;
	    }
	}
	
	/// <summary>
	/// Mirrors ApplyPostEffect's search order, setting layer 0 instead of 8.
	/// </summary>
	public static void removePostEffect (GameObject @object){
	    if( @object ) {
	        MeshRenderer meshRend = @object.GetComponent<MeshRenderer>();
	        SkinnedMeshRenderer smesh = @object.GetComponent<SkinnedMeshRenderer>();
	        if (meshRend != null || smesh != null ){
	        	@object.layer = 0;
	        }else{
	        	print ("PARENT MESH HIGHLIGHITNG!!!!");
	        	GameObject parentObject = @object.transform.parent.gameObject;
	        	MeshRenderer meshRendParent = parentObject.GetComponent<MeshRenderer>();
	        	SkinnedMeshRenderer smeshParent = parentObject.GetComponent<SkinnedMeshRenderer>();
	        	if (meshRendParent != null || smeshParent != null ){
	       			parentObject.layer = 0;
	       		}else if( @object.name == "diaphragm" ){//if we clicked on the left or right diapgragm
					GameObject rootDiaphragm = GameObject.Find("Root_diaphragm");
					if( rootDiaphragm )
	        			removePostEffect (GameObject.Find("Root_diaphragm"));
	       		}else if( @object.name == "bronchi" ){ //if we clicked o the left or right bronchial tree
					GameObject bronchioles = GameObject.Find("bronchioles");
					if( bronchioles )
	        			removePostEffect (GameObject.Find("bronchioles"));
	       		}
	        }
	    }
		// Runs even when the object is null and whatever usesGreyScale holds.
		GUITexture normalEffect = GameObject.Find("DarkenEffect").gameObject.GetComponent<GUITexture>();
		normalEffect.enabled =false;
	}
	public static void removePostEffectTreeObject (GameObject @object){
	    if( @object ) {
	        MeshRenderer meshRend = @object.GetComponent<MeshRenderer>();
	        SkinnedMeshRenderer smesh = @object.GetComponent<SkinnedMeshRenderer>();
	        if (meshRend != null || smesh != null ){
	        	@object.layer = 0;
	        }
	    }
	}
	// runs on the ios/android version of the app:
	public virtual bool isIOS () {
		return false;
	}
	
	public virtual bool canUseGreyScaleEffect () {
		return true;
	}
	
	public virtual void Main () {
	}
}
