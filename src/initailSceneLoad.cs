using UnityEngine;

/// <summary>
/// The static flag survives scene loads, so only the first Start redirects to SkeletalSystem.
/// </summary>
[System.Serializable]
public class initailSceneLoad : MonoBehaviour {
	// Attach This Script To Empy Object In Empty Start Scene

	// Use this for initialization
	[System.NonSerialized]
	private static bool firstLoad = true;
	
	public virtual void Start () {
		if(firstLoad){
			firstLoad = false;
			GlobalVars.nextSceneToLoad = "SkeletalSystem";
			Application.LoadLevel("SkeletalSystem");
		}
	
	}
	
	//this function should only be called if the old object is not needed to highlight the asset
	public virtual void setSearchObjectForNextScene( string name) {
		GlobalVars.externalSearchAssetRequest = name;
	}
	
	//load a scene called from GotoSceneButton.cs
	public virtual void LoadScene( string name ) {
		//don't allow the player to exit scene while player is currently loading a scene
		if( name != Application.loadedLevelName ){
			//Unhighlight highlighted object
			SelectHighlight CHButtonsObj = SelectHighlight.GetCHButtons().gameObject.GetComponent<SelectHighlight>();
			// Clears highlighting before leaving, since the selection refers to objects in the
			// current scene.
			CHButtonsObj.clearSelection();
		
			GameObject LoadingObject = GetLoadingObject();
	        LoadingObject.guiTexture.enabled =true;
	        LoadingImageAnimated LoadingImageScript = LoadingObject.GetComponent<LoadingImageAnimated>();
	        LoadingImageScript.enabled =true;
	        
	        Application.LoadLevelAsync (name);
		}else{
			//we are in the correct scene, SEARCH IF WE NEED TO
			if( GlobalVars.externalSearchAssetRequest != string.Empty ){
				print ("Got and externalSearchRequest");
				searchForAsset ( GlobalVars.externalSearchAssetRequest );
				GlobalVars.externalSearchAssetRequest = string.Empty;
			}
		}
	}
	
	public virtual void LoadSceneWithAsset( string sceneName, string  assetName) {
		if(sceneName == Application.loadedLevelName){
			searchForAsset(assetName);
		}else{
			print ("About to load a new search asset scene");
			setSearchObjectForNextScene(assetName);
			LoadScene(sceneName);
		}
	}
	
	/// <summary>
	/// Leading and trailing spaces are trimmed because GameObject.Find matches exact names.
	/// </summary>
	public virtual void searchForAsset(string name){
		string name_ = name.Trim();	
		
		GameObject myGameObject =GameObject.Find(name_); 
		
		if( myGameObject ){
			print ("FOund it without hash lookup");
			SelectHighlight.setSceneSelectedObject(myGameObject);
		}else
			print ("unable to find either :" + name );
	}
	
	/// <summary>
	/// Returns null if neither name is found, and the caller then throws.
	/// </summary>
	public virtual GameObject GetLoadingObject() {
		GameObject @object = GameObject.Find("LoadingGUITexture");
        if( @object == null ) @object = GameObject.Find("LoadingGUITexture(Clone)");
        return @object;
	}
	
	public virtual void Main () {
	}
}
