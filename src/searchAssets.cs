/*
 * After each level load, runs any pending search term from GlobalVars once. The trimmed name is
 * looked up with GameObject.Find; if found, it becomes SelectHighlight's scene selection. The term
 * is then cleared.
 */
using UnityEngine;
using System;
    
[System.Serializable]
public class searchAssets : MonoBehaviour {
//Functions
	public virtual void Start () {
	}
	
	public virtual void OnLevelWasLoaded ( int level ) {
		//we are in the correct scene, SEARCH IF WE NEED TO
		if( GlobalVars.externalSearchAssetRequest != string.Empty ){
			Debug.Log ("Got and externalSearchRequest");
			searchForAsset ( GlobalVars.externalSearchAssetRequest );
			GlobalVars.externalSearchAssetRequest = string.Empty;
		}
	}
	
	public virtual void searchForAsset(String name){
		String name_ = name.Trim();	
		
			GameObject myGameObject =GameObject.Find(name_); 
		if( myGameObject ){
			Debug.Log("trying to select" + myGameObject );
			SelectHighlight.setSceneSelectedObject(myGameObject);
		}else
			Debug.Log("unable to find either :" + name );
	}
	
	public virtual void Main () {
	}
}
