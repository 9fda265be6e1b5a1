// The levels and prefabs as the app's scenes and bundles hold them, with the objects that the scripts
// find by name and the inspector fields that a scene sets. Art is blank: named materials and boxes.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each name is a level whose body root is the name with System replaced by _system.
	/// </summary>
	public static readonly string[] BodySystems = {
		"AllBodySystems", "CirculatorySystem", "DigestiveSystem", "EndocrineSystem", "MuscularSystem", "MusculoskeletalSystem",
		"NervousSystem", "RenalSystem", "ReproductiveSystemMale", "ReproductiveSystemFemale", "RespiratorySystem", "SkeletalSystem" };
	/// <summary>
	/// The start level whose scene holds initialBundleSceneLoad.
	/// </summary>
	public const string BundleStart = "initialEmptyBundleScene";
	/// <summary>The other start, whose scene holds initailSceneLoad.</summary>
	public const string NormalStart = "InitialScene";
	/// <summary>The level that LoadAssetBunles builds from bundles.</summary>
	public const string BundledScene = "BundledSkeletalSystem";
	/// <summary>
	/// The two bundle addresses, given to the loader in the same order as its asset names.
	/// </summary>
	public const string SkeletonUrl = "http://www.mdhost.example/assetBundles/skeletalSystem.unity3d";
	public const string SkinUrl = "http://www.mdhost.example/assetBundles/skin.unity3d";
	/// <summary>The object with initailSceneLoad that the activity's LoadScene reaches on the other start.</summary>
	public const string SceneLoadManager = "SceneLoadManager";

	/// <summary>
	/// Set by Register from the start level and kept until the next Register; when true, every body
	/// scene also gets a SceneLoadManager.
	/// </summary>
	static bool normalStart;

	public static void Register(string start)
	{
		normalStart = start == NormalStart;
		Host.RegisterLevel(BundleStart, InitialEmptyBundleScene);
		Host.RegisterLevel(NormalStart, InitialScene);
		// Each pass of foreach has its own system variable for the lambda to capture, so each
		// builder builds its own system.
		foreach (string system in BodySystems)
			Host.RegisterLevel(system, () => BodyScene(system));
		Host.RegisterLevel("SceneSelector", () => Make("LevelSelector", null, typeof(LevelSelector)));
		Host.RegisterLevel("SceneLoader", () => Make("LooadSceneAsynch", null, typeof(LooadSceneAsynch)));
		Host.RegisterLevel(BundledScene, BundledSkeletalSystem);
		// Prefab builders: Object.Instantiate calls a builder anew for every copy.
		Host.RegisterPrefab("LoadingGUITexture", LoadingTexture);
		Host.RegisterPrefab("CHButtons", CHButtons);
		// The bundled skeleton is built without colliders, unlike the skeletons in body scenes;
		// its needCollisions entry in BundledSkeletalSystem is 1.
		Host.RegisterPrefab("Skeleton_system", () => Skeleton("Skeleton_system", false));
		Host.RegisterPrefab("Body_skin", () => {
			GameObject skin = Make("Body_skin");
			Skin("ROOT_human", skin.transform).AddComponent<MeshFilter>().mesh = new Mesh { name = "skin", bounds = new Bounds(Vector3.zero, new Vector3(6, 8, 2)) };
			return skin;
		});
	}

	/// <summary>
	/// The constructor registers the object with Host and gives it a Transform; components are
	/// added in the given order and each runs Awake at once, so a component's Awake sees earlier
	/// components but none of the fields set after Make returns.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static Material Mat(string name)
	{
		// A new material on every call, so two boxes never share one.
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	/// <summary>
	/// Made once, so every scene's scripts are handed the same material objects.
	/// </summary>
	public static readonly Material GlassMat = Mat("GlassMat"), OutlineMaterial = Mat("OutlineMaterial"), HighlightMat = Mat("HighlightMat");

	static void InitialEmptyBundleScene()
	{
		// In this order GlobalVars exists before the Awake of the two loaders.
		Make("LoadObjectAssetLoader", null, typeof(GlobalVars), typeof(initialBundleSceneLoad), typeof(searchAssets));
		LoadingTexture();
	}

	static void InitialScene()
	{
		Make(SceneLoadManager, null, typeof(initailSceneLoad), typeof(initialSceneLoadNormal));
		LoadingTexture();
	}

	static GameObject LoadingTexture()
	{
		// Centred: position (0.5, 0.5) with a 200 by 200 inset starting at -100, -100; the texture
		// and its animation both start disabled.
		GameObject loading = Make("LoadingGUITexture", null, typeof(GUITexture), typeof(LoadingImageAnimated));
		loading.transform.position = new Vector3(0.5f, 0.5f, 0);
		loading.guiTexture.pixelInset = new Rect(-100, -100, 200, 200);
		loading.guiTexture.enabled = false;
		LoadingImageAnimated animated = loading.GetComponent<LoadingImageAnimated>();
		animated.pictureArray = new[] { new Texture { name = "Loading1" }, new Texture { name = "Loading2" }, new Texture { name = "Loading3" } };
		animated.enabled = false;
		return loading;
	}

	/// <summary>What a body scene holds around the body: the darkening, the camera cube that a selection glides, the rig
	/// turned about it with the cameras, and the light.</summary>
	static void Stage()
	{
		GameObject darken = Make("DarkenEffect", null, typeof(GUITexture));
		// Sized to the screen as it is when the stage is built; a later screen command does not
		// resize it.
		darken.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		darken.guiTexture.enabled = false;
		GameObject cube = Make("CameraTransitionCube", null, typeof(BinaryFind));
		cube.transform.localPosition = new Vector3(0, 1, 0);
		cube.transform.localScale = new Vector3(10, 5, 10);
		pinchZoomCubeCam zoom = cube.AddComponent<pinchZoomCubeCam>();
		zoom.minZoom = 2;
		zoom.maxZoom = 30;
		// The rig and cameras hang under the cube, so moving the cube moves the view; the camera's
		// local z of -1 is scaled by the cube's 10, putting it at world (0, 1, -10).
		GameObject rig = Make("CameraRigPrefab", cube.transform, typeof(touchOrbitCube));
		GameObject main = Make("MainCamera", rig.transform, typeof(Camera));
		main.tag = "MainCamera";
		main.transform.localPosition = new Vector3(0, 0, -1);
		GameObject post = Make("postEffectsCam", rig.transform, typeof(Camera));
		post.transform.localPosition = new Vector3(0, 0, -1);
		post.camera.clearFlags = CameraClearFlags.Depth;
		Make("DirectionalLight", null, typeof(Light));
	}

	/// <summary>The buttons object: selection, top buttons, bottom logic and the rest, with the bottom menu on a child of its own.</summary>
	static GameObject CHButtons()
	{
		// Looks up MainCamera and CameraTransitionCube, so it must run after Stage; otherwise
		// GameObject.Find gives null and .camera throws; SelectHighlight's Awake runs before these
		// fields are set.
		GameObject buttons = Make("CHButtons", null, typeof(SelectHighlight), typeof(APButtons), typeof(CHBottomLogicOnly), typeof(MobileQuality),
			typeof(iOSCaptureScreen), typeof(UndoableHighlightAction), typeof(UndoableTransparencyAction), typeof(UndoableHideAction));
		SelectHighlight select = buttons.GetComponent<SelectHighlight>();
		select.startCamera = GameObject.Find("MainCamera").camera;
		select.CameraTransitionCube = GameObject.Find("CameraTransitionCube");
		select.HighlighMat = HighlightMat;
		buttons.GetComponent<UndoableTransparencyAction>().TransMat = GlassMat;
		buttons.GetComponent<CHBottomLogicOnly>().OutlineMaterial = OutlineMaterial;
		buttons.GetComponent<CHBottomLogicOnly>().glassMat = GlassMat;
		// The bottom menu gets the same two materials as CHBottomLogicOnly.
		CHBottomButtons menu = Make("BottomMenu", buttons.transform).AddComponent<CHBottomButtons>();
		menu.OutlineMaterial = OutlineMaterial;
		menu.glassMat = GlassMat;
		return buttons;
	}

	static GameObject Box(string name, Transform parent, Vector3 position, bool collider = true, bool renderer = true)
	{
		GameObject part = Make(name, parent);
		part.transform.localPosition = position;
		// With renderer false, the part has no materials at all.
		if (renderer)
			part.AddComponent<MeshRenderer>().materials = new[] { Mat(name + "Mat") };
		// A part without a collider gets a mesh whose bounds are the same 1x2x1, so it has a size
		// either way.
		if (collider)
			part.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		else
			part.AddComponent<MeshFilter>().mesh = new Mesh { name = name, bounds = new Bounds(Vector3.zero, new Vector3(1, 2, 1)) };
		return part;
	}

	static void Breathing(GameObject go)
	{
		// An Animation that plays an empty clip named breathing.
		Animation animation = go.AddComponent<Animation>();
		animation.AddClip(new AnimationClip(), "breathing");
		animation.Play();
	}

	/// <summary>The one small body: a root, an outer "*" group, an L_ and an R_ part and a camelCase part.</summary>
	static GameObject Skeleton(string rootName, bool colliders)
	{
		GameObject root = Make(rootName);
		Breathing(root);
		// The * group has no renderer or collider of its own; only its two children and skullCap
		// do.
		GameObject arm = Make("Arm_bones*", root.transform);
		Box("L_humerus", arm.transform, new Vector3(-2.5f, 1, 0), colliders);
		Box("R_radius", arm.transform, new Vector3(2.5f, 1, 0), colliders);
		Box("skullCap", root.transform, new Vector3(0, 3, 0), colliders);
		return root;
	}

	static GameObject Skin(string name, Transform parent = null)
	{
		GameObject skin = Make(name, parent);
		skin.AddComponent<SkinnedMeshRenderer>().materials = new[] { Mat("SkinMat"), Mat("SkinDetailMat") };
		Breathing(skin);
		return skin;
	}

	static void BodyScene(string system)
	{
		// SkeletalSystem gives Skeletal_system, and AllBodySystems gives AllBody_systems, since
		// every System in the name is replaced.
		GameObject body = Skeleton(system.Replace("System", "_system"), true);
		if (system == "RespiratorySystem")
		{
			// Respiratory only: diaphragm has a collider but no renderer, and its child
			// Root_diaphragm has a renderer but no collider.
			GameObject diaphragm = Box("diaphragm", Make("Lungs*", body.transform).transform, new Vector3(0, -1, 0), true, false);
			Box("Root_diaphragm", diaphragm.transform, Vector3.zero, false);
		}
		// The female scene's skin is named female_Body; every other scene's is ROOT_human.
		Skin(system == "ReproductiveSystemFemale" ? "female_Body" : "ROOT_human");
		Box("shaderPlane", null, new Vector3(0, 0, 20), false);
		LoadingTexture();
		// Stage comes before CHButtons, which finds the camera and the cube by name.
		Stage();
		CHButtons();
		// On the InitialScene start only; this manager lacks the initialSceneLoadNormal that the
		// InitialScene level's own manager has.
		if (normalStart)
			Make(SceneLoadManager, null, typeof(initailSceneLoad));
		if (system == "DigestiveSystem")
		{
			GameObject cube = Make("Cube", null, typeof(DigestiveScripts));
			DigestiveScripts scripts = cube.GetComponent<DigestiveScripts>();
			scripts.systemObject = Box("stomach", null, new Vector3(0, -2, 0));
			Box("pylorus", scripts.systemObject.transform, new Vector3(0.5f, 0, 0));
			scripts.maleObject = Box("maleOrgans", null, new Vector3(1.5f, -2, 0));
			// Making stomach inactive also hides pylorus, whose activeInHierarchy follows its
			// parent.
			scripts.systemObject.active = scripts.maleObject.active = false;
			cube.AddComponent<BodyGameObjectFactory>().ScriptName = "DigestiveScripts";
		}
		if (system == "AllBodySystems")
		{
			GameObject organs = Box("organs", null, new Vector3(0, -2, 0));
			organs.active = false;
			// organs starts inactive and is the only entry in LoadSceneGradual's list.
			Make("LoadSceneGradual", null, typeof(LoadSceneGradual)).GetComponent<LoadSceneGradual>().LoadList = new[] { organs };
			GameObject background = Make("ARBackground", null, typeof(MeshRenderer));
			background.renderer.materials = new[] { Mat("CameraFeedMat") };
			background.AddComponent<ARBG>();
			Make("BGCamera", null, typeof(BGCameraGUI));
			GameObject fps = Make("FPSCounter", null, typeof(GUIText), typeof(FPS));
			fps.transform.position = new Vector3(0.9f, 0.95f, 0);
			Make("GarbageCollector", null, typeof(GarbageCollector));
		}
	}

	/// <summary>The scene that LoadAssetBunles fills from bundles: only the stage and the LoadObject are in it.</summary>
	static void BundledSkeletalSystem()
	{
		// Only the stage is built here; the skeleton and the skin come through the loader.
		Stage();
		LoadAssetBunles loader = Make("LoadObject", null, typeof(LoadAssetBunles)).GetComponent<LoadAssetBunles>();
		// The four arrays line up by index: entry 0 pairs the first address with Skeleton_system,
		// 1 and scale one, and entry 1 pairs the second with Body_skin, 0 and 1.02.
		loader.assetPaths = new[] { SkeletonUrl, SkinUrl };
		loader.assetNames = new[] { "Skeleton_system", "Body_skin" };
		loader.needCollisions = new byte[] { 1, 0 };
		loader.initialScales = new[] { Vector3.one, new Vector3(1.02f, 1.02f, 1.02f) };
	}
}
