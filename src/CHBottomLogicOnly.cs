/*
 * Swaps the scene's male or female body between its own materials and one outline material, and
 * shows a loading overlay while moving to another scene. Start finds the bodies by name and stores
 * them in static fields, which the static layer methods also use. SkinOff saves the body's
 * materials in skinMats before replacing them, so SkinOn can only restore them after a SkinOff has
 * run. Scene changes run as coroutines: one downloads an asset bundle and hands it to the
 * SceneLoader scene through GlobalVars, and the other clears selection and camera state, then
 * loads the named scene asynchronously.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CHBottomLogicOnly : MonoBehaviour
{
	[NonSerialized]
	public static bool isMenuUp;

	[NonSerialized]
	public static bool isMenuPulling;

	private bool DidTouchDownInsideBottomMenu;

	public bool isSkin;

	public bool isBodyNone;

	public Material glassMat;

	public bool isGlass;

	[NonSerialized]
	public static bool isMale = true;

	[NonSerialized]
	public static GameObject MaleMesh;

	[NonSerialized]
	public static GameObject FemaleMesh;

	public bool isLoadingFromAssetBundles;

	public Material OutlineMaterial;

	/// <summary>
	/// Holds the body's materials saved by SkinOff; SkinOn puts these back.
	/// </summary>
	public Material[] skinMats;

	public object animationObject;

	public bool isIPADHD;

	private bool isPhoneOrPod;

	private bool isLoading;

	public CHBottomLogicOnly()
	{
		// Starting with isSkin true lets the first SkinOff run and makes a SkinOn before it return
		// at once.
		isSkin = true;
	}

	public virtual void Start()
	{
		// GameObject.Find returns only active objects, so an inactive body leaves its static field
		// unchanged.
		if (GameObject.Find("ROOT_human"))
		{
			MaleMesh = GameObject.Find("ROOT_human").gameObject;
			isMale = true;
		}
		if (GameObject.Find("female_Body"))
		{
			FemaleMesh = GameObject.Find("female_Body").gameObject;
			// A female body in the scene marks it as female even when a male root was also found.
			isMale = false;
		}
		isIPADHD = getIsIpadHD();
		isPhoneOrPod = getIsPhoneOrPod();
		// isIOS returns false here, so SkinOff runs from Start only when an override returns true.
		if (isIOS())
		{
			SkinOff();
		}
	}

	public static void setSkinToISOLayer()
	{
		if (MaleMesh)
		{
			// Moves each stored body to layer 8 and skips any that is null.
			MaleMesh.layer = 8;
		}
		if (FemaleMesh)
		{
			FemaleMesh.layer = 8;
		}
	}

	public static void setSkinToDefaultLayer()
	{
		if (MaleMesh)
		{
			MaleMesh.layer = 0;
		}
		if (FemaleMesh)
		{
			FemaleMesh.layer = 0;
		}
	}

	public virtual void SkinOff()
	{
		// The guard stops a second SkinOff from overwriting skinMats with outline materials, which
		// would leave SkinOn nothing to restore.
		if (!isSkin)
		{
			return;
		}
		isBodyNone = true;
		isSkin = false;
		isGlass = false;
		if (MaleMesh)
		{
			skinMats = MaleMesh.renderer.materials;
			Material[] oldMats = MaleMesh.renderer.materials;
			Material[] materials = new Material[oldMats.Length];
			for (int i = 0; i < oldMats.Length; i++)
			{
				// Every material slot gets the same outline material, and the array keeps the
				// original length.
				materials[i] = OutlineMaterial;
			}
			MaleMesh.renderer.materials = materials;
			// The Animation is looked up on the root of the body's hierarchy, not on the body
			// itself.
			GameObject topParent = GetTopParent(MaleMesh);
			if (topParent.GetComponent(typeof(Animation)) != null)
			{
				topParent.animation.Stop();
			}
		}
		else if (FemaleMesh)
		{
			skinMats = FemaleMesh.renderer.materials;
			Material[] oldMats = FemaleMesh.renderer.materials;
			Material[] materials = new Material[oldMats.Length];
			for (int j = 0; j < oldMats.Length; j++)
			{
				materials[j] = OutlineMaterial;
			}
			FemaleMesh.renderer.materials = materials;
			GameObject topParent = GetTopParent(FemaleMesh);
			if (topParent.GetComponent(typeof(Animation)) != null)
			{
				topParent.animation.Stop();
			}
		}
	}

	public virtual void SkinOn()
	{
		if (isSkin)
		{
			return;
		}
		isSkin = true;
		isGlass = false;
		isBodyNone = false;
		if (MaleMesh)
		{
			MaleMesh.renderer.materials = skinMats;
			int myTime = 0;
			// Takes the time of the first other Animation that has a breathing state, or of any
			// that has Take 001, cut to whole seconds. For example, 3.7 becomes 3, so the body
			// resumes at 3.5.
			Animation[] anims = (Animation[])FindObjectsOfType(typeof(Animation));
			for (int i = 0; i < anims.Length; i++)
			{
				Animation animation = anims[i];
				if (animation.animation["breathing"] != null && animation != GetTopParent(MaleMesh).animation)
				{
					myTime = (int)animation.animation["breathing"].time;
					break;
				}
				if (animation.animation["Take 001"] != null)
				{
					myTime = (int)animation.animation["Take 001"].time;
					break;
				}
			}
			GameObject topParent = GetTopParent(MaleMesh);
			if (topParent.GetComponent(typeof(Animation)) != null)
			{
				topParent.animation.Play();
				topParent.animation["breathing"].time = myTime + 0.5f;
			}
			Debug.Log("myTime" + myTime);
		}
		else if (FemaleMesh)
		{
			FemaleMesh.renderer.materials = skinMats;
		}
	}

	public virtual void ResetAll()
	{
		SelectHighlight.ResetAll();
		touchOrbitCube.ResetCamera();
	}

	public virtual IEnumerator DownloadAndCacheNextScene(string myPath, string nextScene, string myName)
	{
		GameObject loading = GameObject.Find("LoadingGUITexture");
		if (loading == null) loading = GameObject.Find("LoadingGUITexture(Clone)");
		// Looks for the overlay under both its scene name and its instantiated clone name.
		loading.guiTexture.enabled = true;
		((LoadingImageAnimated)loading.GetComponent(typeof(LoadingImageAnimated))).enabled = true;
		Debug.Log("Caching next system:" + nextScene);
		// The cached bundle is reused only while the version stays 2.
		WWW www = WWW.LoadFromCacheOrDownload(myPath, 2);
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error);
			loading.guiTexture.enabled = false;
			((LoadingImageAnimated)loading.GetComponent(typeof(LoadingImageAnimated))).enabled = false;
			// On a download error the overlay is hidden and no scene change happens.
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		AssetBundleRequest request = bundle.LoadAsync(myName, typeof(GameObject));
		// Yields one frame for each progress check until the asset has loaded.
		while (!request.isDone)
		{
			Debug.Log("%: " + request.progress);
			yield return null;
		}
		Debug.Log("Finished Caching system:" + nextScene);
		// These values are set before LoadLevel, so they are in place when SceneLoader starts.
		GlobalVars.nextSceneToLoad = nextScene;
		GlobalVars.cachedPath = myPath;
		GlobalVars.cachedBundle = bundle;
		GlobalVars.assetRequest = request;
		Application.LoadLevel("SceneLoader");
	}

	public virtual IEnumerator SynchronizedLoadNextScene(string scene)
	{
		// isLoading is never cleared here, so later calls on this instance do nothing.
		if (!isLoading)
		{
			isLoading = true;
			((SelectHighlight)SelectHighlight.GetCHButtons().gameObject.GetComponent(typeof(SelectHighlight))).clearSelection();
			ResetAll();
			GlobalVars.nextSceneToLoad = scene;
			GameObject loading = GameObject.Find("LoadingGUITexture");
			if (loading == null) loading = GameObject.Find("LoadingGUITexture(Clone)");
			loading.guiTexture.enabled = true;
			((LoadingImageAnimated)loading.GetComponent(typeof(LoadingImageAnimated))).enabled = true;
			isMenuUp = false;
			yield return new WaitForSeconds(0.5f);
			// The coroutine starts the load but does not wait for it to finish.
			Application.LoadLevelAsync(scene);
		}
	}

	public virtual bool isIOS()
	{
		return false;
	}

	public virtual bool getIsIpadHD()
	{
		return false;
	}

	public static bool getIsPhoneOrPod()
	{
		return false;
	}

	public virtual GameObject GetTopParent(GameObject @object)
	{
		// Walks up the parents until one has none. An object that has no parent returns itself.
		GameObject top = @object;
		Transform parent = top.transform.parent;
		while (true)
		{
			if (parent)
			{
				top = top.transform.parent.gameObject;
				parent = top.transform.parent;
			}
			if (!parent)
			{
				break;
			}
		}
		return top;
	}

	public virtual void Main()
	{
	}
}
