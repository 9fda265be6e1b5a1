using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// isLoading is static so a second load request is ignored until the running load ends.
/// </summary>
[System.Serializable]
public class initialBundleSceneLoad : MonoBehaviour {
	// Level Manager Script For Collecting Peices From Asset Bundle And Loading Levels
	// Attach This Script To Empy Object In Empty Start Scene

	[System.NonSerialized]
	private static bool isLoading = false;
	// Use this for initialization
	public virtual void Start () {
		isLoading = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public virtual string GetCurrentScene(){
		return Application.loadedLevelName;
	}
	
	public virtual void LoadSceneFromAndroid ( 	string scene) {
		if( isLoading == false ){
			Debug.Log("We are currently in scene:" +GlobalVars.currentScene+" about to move to:"+ scene );
			if( scene != GlobalVars.currentScene ){//only if we are loading a different scene than the current scene
				// The empty start scene has no CHButtons, so deselection is skipped there.
				if( Application.loadedLevelName != "initialEmptyBundleScene")
					//deselect any highlighted objects:
					(SelectHighlight.GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight)) as SelectHighlight).clearSelection();

				string url = "https://bundles.example/scenes/Android/Scenes1.0/";
				GlobalVars.nextSceneToLoad = scene;
		 		isLoading = true;
				StartCoroutine(LoadSceneAssetBundle(url+scene+"SceneBundle.unity3d", scene));
			}else{	//we are already loaded in the correct scene
				Debug.Log("We are already in the correct scene, cheking for search" );
				if( GlobalVars.externalSearchAssetRequest != string.Empty ){
					Debug.Log ("Got an externalSearchRequest:" + GlobalVars.externalSearchAssetRequest);
					searchForAsset( GlobalVars.externalSearchAssetRequest );
					GlobalVars.externalSearchAssetRequest = string.Empty;
				}
			}
		}
	}
	
	//this function should only be called if the old object is not needed to highlight the asset
	public virtual void setSearchObjectForNextScene( string name) {
		GlobalVars.externalSearchAssetRequest = name;
		Debug.Log ("set search term for next scene to:"+name );
	}
	
	public virtual IEnumerator  LoadSceneAssetBundle ( 	string myPath,	string myName){

			// Version 4 is the cache key; the same URL with the same version is taken from the
			// cache instead of downloaded.
			WWW www = WWW.LoadFromCacheOrDownload (myPath, 4);
			GameObject LoadingObject = GameObject.Find("LoadingGUITexture");
			if( LoadingObject == null ) LoadingObject = GameObject.Find("LoadingGUITexture(Clone)");
			LoadingObject.guiTexture.enabled =true;
	        LoadingImageAnimated LoadingImageScript = LoadingObject.GetComponent<LoadingImageAnimated>();
	        LoadingImageScript.enabled =true;
	        bool startedDownload = false;

			// A failed download is already done, so its error also keeps the loop going.
			while(! www.isDone || www.error != null){	
                // On a download error the scene name is loaded directly as a level, then the
                // loading UI is hidden.
                if(www.error != null) {
                	Debug.Log("Alex:  Download error");
                	Debug.Log(www.error);
                	LoadingImageAnimated.LoadingText = "Loading Scene:  " + myName;
					yield return StartCoroutine(LoadAsync(myName));
		        	LoadingObject.guiTexture.enabled =false;
		        	LoadingImageScript.enabled =false;
					isLoading = false;
                	yield break;
                }
                // Progress goes from 0 to 1; for example 0.37 shows as 37%.
                int prog = (int)(www.progress * 100);
                if(!startedDownload && prog > 0) startedDownload = true;
                Debug.Log("downloading: " + www.url + " at : " + prog);
                LoadingImageAnimated.LoadingText = "Downloading " + prog + "%";
                yield return new WaitForSeconds(.1f);
	        }
            yield return www;
           Debug.Log("Downloaded/or loaded cache of the www asset bundle no errors");
            LoadingImageAnimated.LoadingText = "Loading Scene:  " + myName;


            AssetBundle bundle = www.assetBundle;
            GlobalVars.cachedBundle = bundle;
			if( Application.loadedLevelName != "initialEmptyBundleScene")
				//deselect any highlighted objects:
				(SelectHighlight.GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight)) as SelectHighlight).clearSelection();
			// The load is awaited, so a second request is ignored until the level has loaded.
			isLoading = true;
            yield return StartCoroutine(LoadAsync(myName));
            isLoading = false;
	}
	
	/// <summary>
	/// Progress is logged every 0.3 seconds until the level is loaded.
	/// </summary>
	public virtual IEnumerator LoadAsync(string myName){
		AsyncOperation async = Application.LoadLevelAsync(myName);
        while(! async.isDone)
     	{ 
            int loadprog = (int)(async.progress * 100);
            Debug.Log("Loading " + loadprog + "%");
            yield return new WaitForSeconds(.3f);
        }    
        yield return async;
	}
	
	public virtual bool isConnectionError( string error){
		// Throws if error is null.
		return error.Contains("offline");
	}
	
	public virtual void LoadSceneWithAsset( string sceneName, string  assetName) {
		if(sceneName == Application.loadedLevelName){
			searchForAsset(assetName);
		}else{
			Debug.Log ("About to load a new search asset scene");
			setSearchObjectForNextScene(assetName);
			LoadSceneFromAndroid( sceneName );
		}

	}

	public virtual void searchForAsset(string name){
		string name_ = name.Trim();	
		GameObject myGameObject =GameObject.Find(name_); 
		if( myGameObject ){
			Debug.Log("Found it without hash lookup");
			SelectHighlight.setSceneSelectedObject(myGameObject);
		}else
			Debug.Log("unable to find either :" + name );
	}

	public virtual bool isIOSDevice() {
		return false;
	}
	
	public virtual void Main () {
	}
}
