/*
 * Checks scene loading: the Android-driven bundle loader, the other start's scene manager, the
 * SceneLoader scene, the SceneSelector and the GlobalVars bundle swap. Tests send messages through
 * the harness, then step frames or seconds and assert the loading picture, the loading text, the
 * loaded level, the search selection and the GlobalVars fields. A download error is expected to be
 * logged while the rest goes on, and a request for the current scene runs its search at once and
 * loads nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : PlayerTest
{
	/// <summary>
	/// Looked up on every use, so it finds the loader after each level load.
	/// </summary>
	static initialBundleSceneLoad Loader
	{
		get { return Find("LoadObjectAssetLoader").GetComponent<initialBundleSceneLoad>(); }
	}

	void FromAndroid(string level)
	{
		// Forty frames are enough here for the download and the level load to finish.
		Run("send LoadObjectAssetLoader LoadSceneFromAndroid " + level, "frames 40");
	}

	[Fact]
	public void TheAndroidStartDownloadsASceneBundleAndLoadsIt()
	{
		Run("send LoadObjectAssetLoader LoadSceneFromAndroid SkeletalSystem");
		// The loading picture and its animation turn on as soon as the request arrives.
		Assert.True(Find("LoadingGUITexture").guiTexture.enabled);
		Assert.True(Find("LoadingGUITexture").GetComponent<LoadingImageAnimated>().enabled);
		Run("frames 8");
		// Eight frames in, the download percentage has two digits; five frames later the text
		// names the scene.
		Assert.Matches("^Downloading [1-9][0-9]%$", LoadingImageAnimated.LoadingText);
		Run("frames 5");
		Assert.Equal("Loading Scene:  SkeletalSystem", LoadingImageAnimated.LoadingText);
		// a second request while the level loads is ignored
		Run("send LoadObjectAssetLoader LoadSceneFromAndroid CirculatorySystem", "frames 2");
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		// The loaded bundle is kept in GlobalVars and the scene becomes the current one.
		Assert.NotNull(GlobalVars.cachedBundle);
		Assert.Equal("SkeletalSystem", GlobalVars.currentScene);
		Run("wait 0.5");
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		// a system whose bundle is not on the server is logged as a download error and still loads
		Assert.Contains("404 Not Found", Run("send LoadObjectAssetLoader LoadSceneFromAndroid NervousSystem", "frames 40"));
		Assert.Equal("NervousSystem", Application.loadedLevelName);
		// the current scene again loads nothing
		string said = Run("send LoadObjectAssetLoader LoadSceneFromAndroid NervousSystem", "frames 40");
		Assert.Contains("We are already in the correct scene", said);
		Assert.DoesNotContain("Downloading", said);
	}

	[Fact]
	public void ASearchRunsAfterTheLoadOrAtOnceInTheCurrentScene()
	{
		FromAndroid("SkeletalSystem");
		// The name is trimmed: " L_humerus " selects L_humerus in the next scene, and the stored
		// request is emptied once used.
		Loader.setSearchObjectForNextScene(" L_humerus ");
		FromAndroid("CirculatorySystem");
		Assert.Equal("CirculatorySystem", Application.loadedLevelName);
		Assert.Equal("L_humerus", SelectHighlight.SelectedObject.name);
		Assert.Equal("", GlobalVars.externalSearchAssetRequest);
		Loader.setSearchObjectForNextScene("R_radius");
		// In the scene already open the search runs at once.
		FromAndroid("CirculatorySystem");
		Assert.Equal("R_radius", SelectHighlight.SelectedObject.name);
		Loader.setSearchObjectForNextScene("no_such_part");
		// A part that is not in the scene is only logged.
		Assert.Contains("unable to find either :no_such_part", Run("send LoadObjectAssetLoader LoadSceneFromAndroid CirculatorySystem"));
		// Loads the scene and selects the part in one call.
		Loader.LoadSceneWithAsset("RespiratorySystem", "diaphragm");
		Run("frames 40");
		Assert.Equal("RespiratorySystem", Application.loadedLevelName);
		Assert.Equal("diaphragm", SelectHighlight.SelectedObject.name);
	}

	[Fact]
	public void LeavingTheBundleBuiltSceneWithItsWholeTreeSelectedShowsLoadingClearsAndLoads()
	{
		// Each sender in turn must take the bundle-built scene to CirculatorySystem the same way.
		foreach (string leave in new[] { "LoadObjectAssetLoader LoadSceneFromAndroid", "CHButtons(Clone) SynchronizedLoadNextScene", "BottomMenu SynchronizedLoadNextScene" })
		{
			Run("load " + Scenes.BundledScene, "wait 3");
			ClickPart("L_humerus");
			// Pressing the group label selects the group's whole tree, five objects here.
			Press("Skeleton system > ");
			Assert.Equal(5, SelectHighlight.SelectedObjects.Length);
			Run("send " + leave + " CirculatorySystem");
			// The loading picture shows at once and the selection list is cleared before the level
			// changes.
			Assert.True(Find("LoadingGUITexture(Clone)").guiTexture.enabled);
			Assert.Null(SelectHighlight.SelectedObjects);
			Run("wait 1");
			Assert.Equal("CirculatorySystem", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheOtherStartLoadsOnceAndItsLoadSceneClearsShowsLoadingAndLoads()
	{
		Example.Start(Scenes.NormalStart, log);
		// This start loads SkeletalSystem by itself within two frames.
		Run("frames 2");
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		ClickPart("L_humerus");
		// The manager's LoadScene clears the selection and shows the loading picture; the level
		// follows within five frames.
		Run("send SceneLoadManager LoadScene CirculatorySystem");
		Assert.Null(SelectHighlight.SelectedObject);
		Assert.True(Find("LoadingGUITexture").guiTexture.enabled);
		Run("frames 5");
		Assert.Equal("CirculatorySystem", Application.loadedLevelName);
		// A search set on the manager runs at once when the asked scene is already open.
		Find(Scenes.SceneLoadManager).GetComponent<initailSceneLoad>().setSearchObjectForNextScene("skullCap");
		Run("send SceneLoadManager LoadScene CirculatorySystem");
		Assert.Equal("skullCap", SelectHighlight.SelectedObject.name);
	}

	[Fact]
	public void TheSceneLoaderLoadsANextSceneNameLongerThanThree()
	{
		// A name longer than three letters is loaded; "Abc" leaves the player in SceneLoader.
		GlobalVars.nextSceneToLoad = "RenalSystem";
		Run("load SceneLoader", "frames 3");
		Assert.Equal("RenalSystem", Application.loadedLevelName);
		GlobalVars.nextSceneToLoad = "Abc";
		Run("load SceneLoader", "frames 3");
		Assert.Equal("SceneLoader", Application.loadedLevelName);
	}

	[Fact]
	public void DownloadAndCacheNextSceneHandsTheBundleThroughTheSceneLoader()
	{
		Open("SkeletalSystem");
		CHBottomLogicOnly logic = Find("CHButtons").GetComponent<CHBottomLogicOnly>();
		logic.StartCoroutine(logic.DownloadAndCacheNextScene(Scenes.SkeletonUrl, Scenes.BundledScene, "Skeleton_system"));
		Run("frames 16");
		// The bundle's URL is stored, and the bundle-built scene is loaded.
		Assert.Equal(Scenes.SkeletonUrl, GlobalVars.cachedPath);
		Assert.Equal(Scenes.BundledScene, Application.loadedLevelName);
		Run("wait 3");
		Assert.Contains("FOund a cached package", log.ToString());
		// Once there, the scene finds the cached bundle and makes exactly one clone of the named
		// object.
		Assert.Single(Host.All(), o => o.name == "Skeleton_system(Clone)");
	}

	[Fact]
	public void TheBundleBuiltSceneMakesItsObjectsAndSelectHideUndoWorkThere()
	{
		Open(Scenes.BundledScene);
		Run("wait 3");
		Assert.False(Find("LoadingGUITexture(Clone)").guiTexture.enabled);
		Assert.NotNull(Find("CHButtons(Clone)"));
		// The bundle-built scene makes the skin clone at scale 1.02 and gives parts mesh
		// colliders, but not ROOT_human, which becomes the male body.
		Assert.Equal(1.02f, Find("Body_skin(Clone)").transform.localScale.x);
		Assert.NotNull(Find("L_humerus").GetComponent<MeshCollider>());
		Assert.Null(Find("ROOT_human").collider);
		Assert.Same(Find("ROOT_human"), CHBottomLogicOnly.MaleMesh);
		ClickPart("L_humerus");
		// The label shows the part's long name, not its object name.
		Assert.Equal("Left humerus", APButtons.selectedObject);
		Press("HideButton");
		Assert.False(Find("L_humerus").renderer.enabled);
		Assert.Null(SelectHighlight.SelectedObject);
		Run("wait 0.5");
		Press("UndoButton");
		Assert.True(Find("L_humerus").renderer.enabled);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void TheSceneSelectorsButtonsLoadTheirSystemsAndEscapeOpensIt()
	{
		Open("SkeletalSystem");
		Run("key Escape", "frames 1");
		Assert.Equal("SceneSelector", Application.loadedLevelName);
		string[] systems = { "Circulatory", "Digestive", "Endocrine", "Muscular", "Nervous", "Renal", "ReproductiveMale", "ReproductiveFemale", "Respiratory", "Skeletal" };
		foreach (string system in systems)
		{
			// the last four lie past the screen's edge until the scrollbar is dragged
			if (System.Array.IndexOf(systems, system) >= 6)
				Run("down 100 758", "drag 700 758", "up 700 758");
			Press(system + "Button");
			Run("frames 1");
			// Most systems load "<name>System"; reproductive ones get "System" after the first 12
			// letters, so "ReproductiveMale" loads "ReproductiveSystemMale".
			Assert.Equal(system.StartsWith("Reproductive") ? system.Insert(12, "System") : system + "System", Application.loadedLevelName);
			Run("load SceneSelector", "frames 1");
		}
	}

	[Fact]
	public void TheLoadingPictureTurnsEveryFiveGuiFramesOverItsText()
	{
		Open("SkeletalSystem");
		Find("LoadingGUITexture").guiTexture.enabled = true;
		Find("LoadingGUITexture").GetComponent<LoadingImageAnimated>().enabled = true;
		string[] shown = Enumerable.Range(0, 3).Select(i => { Run("frames 5"); return Find("LoadingGUITexture").guiTexture.texture.name; }).ToArray();
		// Every five frames the picture moves to the next of three textures, wrapping from
		// Loading3 to Loading1.
		Assert.Equal(new[] { "Loading2", "Loading3", "Loading1" }, shown);
		// The loading text is drawn as a label at y 489.
		Assert.Contains(Host.drawList, d => d.kind == "Label" && d.text == LoadingImageAnimated.LoadingText && d.rect.y == 489);
	}

	static AssetBundle Download(string url)
	{
		// Asks for version 1 and steps frames until the request is done.
		WWW www = WWW.LoadFromCacheOrDownload(url, 1);
		while (!www.isDone)
			Host.Frame();
		return www.assetBundle;
	}

	[Fact]
	public void UpdateSceneSwapsBundlesOnlyOnceThereIsAPreviousOne()
	{
		AssetBundle first = Download(Scenes.SkeletonUrl), second = Download(Scenes.SkinUrl);
		GlobalVars.nextSceneToLoad = "RenalSystem";
		GlobalVars.cachedBundle = first;
		// With no previous bundle, updateScene makes the next scene current, empties the next one
		// and keeps the cached bundle.
		GlobalVars.updateScene();
		Assert.Equal("RenalSystem", GlobalVars.currentScene);
		Assert.Equal("", GlobalVars.nextSceneToLoad);
		Assert.Same(first, GlobalVars.cachedBundle);
		GlobalVars.previous_cachedBundle = second;
		// With a previous bundle, the cached one becomes the previous, the cache is emptied, and
		// the old previous bundle gives no asset afterwards.
		GlobalVars.updateScene();
		Assert.Same(first, GlobalVars.previous_cachedBundle);
		Assert.Null(GlobalVars.cachedBundle);
		Assert.Null(second.LoadAsync("Body_skin", typeof(GameObject)).asset);
	}

	[Fact]
	public void AFailedDownloadIsLoggedAndLoadsNothing()
	{
		Open("SkeletalSystem");
		CHBottomLogicOnly logic = Find("CHButtons").GetComponent<CHBottomLogicOnly>();
		logic.StartCoroutine(logic.DownloadAndCacheNextScene("http://www.mdhost.example/assetBundles/missing.unity3d", "RenalSystem", "x"));
		// The download error is logged, no scene loads and the cached path stays empty.
		Assert.Contains("404 Not Found", Run("frames 20"));
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		Assert.Equal("", GlobalVars.cachedPath);
		LoadAssetBunles loader = new GameObject("LoadObject").AddComponent<LoadAssetBunles>();
		loader.enabled = false;
		// The same missing download through LoadAssetBunles logs the error and makes no clone.
		loader.StartCoroutine(loader.DownloadAndCache("http://cdn.example/missing.unity3d", "CHButtons", 0, Vector3.one));
		Assert.Contains("404 Not Found", Run("frames 20"));
		Assert.Null(Find("CHButtons(Clone)"));
	}
}
