/*
 * Swaps an object between its own materials and one shared transparent material. Two parallel
 * lists keep the objects made transparent and their original material arrays at matching indices.
 * TransMat, set on an instance, is copied into the static transMaterial on the first Update, and
 * TransparentObject needs it set by then. OpaqueObject finds the object, restores its materials
 * and removes its pair from both lists.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UndoableTransparencyAction : MonoBehaviour {
	[System.NonSerialized]
	public static Array preTransMaterialObjects = new Array();
	[System.NonSerialized]
	public static Array preTransMaterials = new Array();
	[System.NonSerialized]
	public static Material transMaterial;
	
	public Material TransMat;
	
	//Messages
	public virtual void Update () {
		if( transMaterial == null ) transMaterial = TransMat;
	}
	
	//Functions
	public static void  TransparentObject ( GameObject  g ) {
		if( g != null ){
		    Material[] materials = g.renderer.materials;
			print( "Testing:" + materials[0].name + " indexOf:" + transMaterial.name );
		    print( materials[0].name.IndexOf(transMaterial.name) );
		    // Transparency is judged by name only: if the first material's name contains
		    // transMaterial's name, the object counts as transparent already and is passed to
		    // SelectHighlight.OpaqueObject.
		    if(materials[0].name.IndexOf(transMaterial.name) == -1 ){//if the obj not is transparent
		    	// store 
		    	preTransMaterialObjects.Add(g);
		        // This reads a fresh array, so the stored originals stay apart from materials,
		        // which is overwritten below.
		        preTransMaterials.Add(g.renderer.materials);
		        
		        for (int i = 0; i < materials.Length; i++) {
		            print( "set:" + materials[i].name + " to:" + transMaterial.name );
		            materials[i] = transMaterial;
		        }
		    	g.renderer.materials = materials;
		    	print( "preTransMaterialObjects count:" + preTransMaterialObjects.length);
		    	print( "preTransMaterials count:" + preTransMaterials.length);
		    }else{
		    	SelectHighlight.OpaqueObject(g);
		    	print( "Added phyics colliders to:" + g.name );
		    }
		}
	}
	
	public static void  multiTransparentObjects ( GameObject[]  g ) {
	}
	
	public static void  OpaqueObject ( GameObject  g ) {
		int replaceIndx = -1;
	
	    print( "searching transMaterialObjects for:" + g.name );
	    for( int i = 0; i < preTransMaterialObjects.length; i++ ){
	        if(g == preTransMaterialObjects[i] as GameObject){
	            print( "found a transparent object:" + g.name );
	            replaceIndx = i;
	            break;
	        }
	    }
	    
	    if(replaceIndx != -1){
	        // Removing from the object list does not shift preTransMaterials, so replaceIndx still
	        // points at the matching entry there.
	        preTransMaterialObjects.RemoveAt(replaceIndx);
	        
	        g.renderer.materials = (Material[])preTransMaterials[replaceIndx];
	        preTransMaterials.RemoveAt(replaceIndx);
	    }
	}
	
	public static void  multiOpaqueObjects ( GameObject[]  g ) {
		}
	
	public virtual void Main () {
	}
}
