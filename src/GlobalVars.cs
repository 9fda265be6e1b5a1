/*
 * Static fields carry scene-loading state across level loads: the pending and current scene names,
 * the current and previous asset bundles, a cached path and a search term to run after loading.
 * updateScene promotes the pending scene name to current.
 */
using UnityEngine;

[System.Serializable]
public class GlobalVars : MonoBehaviour {
	// Used To Pass Unity Variables To Another Scene
	[System.NonSerialized]
	public static AssetBundleRequest assetRequest;
	[System.NonSerialized]
	public static AssetBundle cachedBundle;
	[System.NonSerialized]
	public static AssetBundle previous_cachedBundle;
	
	[System.NonSerialized]
	public static string nextSceneToLoad = string.Empty;
	[System.NonSerialized]
	public static string currentScene = string.Empty;

	[System.NonSerialized]
	public static string cachedPath = string.Empty;
	[System.NonSerialized]
	public static string externalSearchAssetRequest = string.Empty;
	
	public virtual void Awake () {
		// Keeps this object alive when a new level loads.
		DontDestroyOnLoad (this);
	}
	
	/// <summary>
	/// Moves nextSceneToLoad into currentScene and clears it. When previous_cachedBundle is set, it
	/// is unloaded while already-loaded objects are kept; the current bundle then moves into the
	/// previous slot. When it is null, both bundle fields stay as they are.
	/// </summary>
	public static void updateScene(){
		currentScene = nextSceneToLoad;
		nextSceneToLoad= string.Empty;
		if( previous_cachedBundle != null ){
			previous_cachedBundle.Unload(false); //delete files associated with that bundle
			previous_cachedBundle = cachedBundle;
			cachedBundle = null;
		}
	}
	
	public virtual void Main () {
	}
}
