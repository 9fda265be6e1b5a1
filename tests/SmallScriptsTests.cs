/*
 * Checks the scene's smaller scripts through the same player harness. It covers MobileQuality's
 * light, camera and quality messages, its material and mesh lists and its name filter, as well as
 * the screenshot capture, the AR camera background, the FPS counter, the garbage collector and
 * scene loading. Messages are sent with send commands. Results are read from scene objects, from
 * the draw list or from the output that Run returns.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallScriptsTests : PlayerTest
{
	/// <summary>
	/// Looks MobileQuality up on CHButtons on each access, so it always belongs to the scene that
	/// is currently open.
	/// </summary>
	static MobileQuality Quality
	{
		get { return Find("CHButtons").GetComponent<MobileQuality>(); }
	}

	[Fact]
	public void MobileQualitysMessagesTurnTheLightsAndCameras()
	{
		Open("SkeletalSystem");
		Run("send CHButtons ToggleLights");
		Assert.Null(Find("DirectionalLight"));
		// one ToggleLights flips the light after ExitUnity (TurnOffTheLights) and EnterUnity (TurnOnTheLights)
		Run("send CHButtons ToggleLights", "send CHButtons ExitUnity");
		Assert.Null(Find("DirectionalLight"));
		Assert.Equal(CameraClearFlags.SolidColor, Find("postEffectsCam").camera.clearFlags);
		Assert.False(Find("MainCamera").camera.enabled);
		Run("send CHButtons ToggleLights");
		Assert.NotNull(Find("DirectionalLight"));
		Run("send CHButtons EnterUnity");
		Assert.Equal(CameraClearFlags.Depth, Find("postEffectsCam").camera.clearFlags);
		Assert.True(Find("MainCamera").camera.enabled);
		Run("send CHButtons ToggleLights");
		Assert.Null(Find("DirectionalLight"));
		// Run returns the logged output, so the log line shows the quality setting after the
		// toggle.
		Assert.Contains("setting quality to False", Run("send CHButtons ToggleMobileQuality"));
		SelectHighlight.setSceneSelectedObject(Find("L_humerus"));
		// With a part isolated, EnterUnity leaves the main camera off.
		SelectHighlight.isolateSelected();
		Run("send CHButtons EnterUnity");
		Assert.False(Find("MainCamera").camera.enabled);
	}

	[Fact]
	public void MobileQualityListsTheScenesMaterialsAndMeshes()
	{
		Open("RespiratorySystem");
		// Both lists must match in exactly this order, with the respiratory scene's diaphragm
		// entries after the skeletal parts.
		Assert.Equal(new[] { "L_humerusMat", "R_radiusMat", "skullCapMat", "Root_diaphragmMat" }, Quality.getAllGameMaterials().Select(m => m.name));
		Assert.Equal(new[] { "Root_diaphragm", "shaderPlane" }, Quality.getAllGameMeshes().Select(m => m.name));
	}

	[Theory]
	[InlineData("L_humerus", "Left humerus")]
	[InlineData("R_radius", "Right radius")]
	[InlineData("spine_l", "Spine left")]
	[InlineData("toe_r", "Toe right")]
	[InlineData("skullCap", "Skull cap")]
	public void MobileQualitysOwnFilterNameString(string name, string shown)
	{
		Open("SkeletalSystem");
		// This filter also expands the _l and _r suffixes, so spine_l becomes Spine left.
		Assert.Equal(shown, Quality.filterNameString(name));
	}

	[Fact]
	public void CaptureScreenShotWritesTheNextFrameWithoutTheTopButtons()
	{
		Open("SkeletalSystem");
		string path = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid() + ".txt");
		// The capture is written on the next frame while APButtons is disabled, so its top buttons
		// are missing from the shot; APButtons is enabled again one frame later.
		Run("send CHButtons CaptureScreenShot " + path);
		Assert.False(Find("CHButtons").GetComponent<APButtons>().enabled);
		Run("frames 1");
		string shot = File.ReadAllText(path);
		File.Delete(path);
		Assert.Contains("MenuBGStyle", shot);
		Assert.DoesNotContain("HideButton", shot);
		Run("frames 1");
		Assert.True(Find("CHButtons").GetComponent<APButtons>().enabled);
	}

	[Fact]
	public void ARBGShowsTheFrontCameraAndTogglesToTheBack()
	{
		Open("AllBodySystems");
		Material feed = Find("ARBackground").renderer.material;
		WebCamTexture front = (WebCamTexture)feed.mainTexture;
		Assert.Equal("front", front.name);
		Assert.True(front.isPlaying);
		// The feed is drawn at 0.4 alpha over the scene.
		Assert.Equal(0.4f, feed.color.a);
		Press("Toggle Camera");
		WebCamTexture back = (WebCamTexture)feed.mainTexture;
		Assert.Equal("back", back.name);
		Assert.True(back.isPlaying);
		// Toggling stops the old feed, and toggling back reuses the same front texture instead of
		// a new one.
		Assert.False(front.isPlaying);
		Run("wait 0.5");
		Press("Toggle Camera");
		Assert.Same(front, feed.mainTexture);
		Assert.False(back.isPlaying);
	}

	[Fact]
	public void TheBackgroundBoxTheRateAndTheCollector()
	{
		Open("AllBodySystems");
		int collections = GC.CollectionCount(2);
		// The background box covers the full 1024 by 768 screen.
		Assert.Contains(Host.drawList, d => d.kind == "Box" && d.style == "BGStyle" && d.rect.width == 1024 && d.rect.height == 768);
		Run("frames 120");
		// At the default step the counter shows 60.00; with dt 0.05 it shows 20.00, since 1 / 0.05
		// = 20.
		Assert.Equal("60.00", Find("FPSCounter").guiText.text);
		// A generation 2 collection has run during these frames.
		Assert.True(GC.CollectionCount(2) > collections);
		Run("dt 0.05", "frames 30");
		Assert.Equal("20.00", Find("FPSCounter").guiText.text);
		FPS alone = new GameObject("alone").AddComponent<FPS>();
		// An FPS without a GUIText logs this error on its first frame and disables itself.
		Assert.Contains("FramesPerSecond needs a GUIText component!", Run("frames 1"));
		Assert.False(alone.enabled);
	}

	[Fact]
	public void LoadSceneGradualAndTheDigestiveSystemShowTheirObjects()
	{
		Open("AllBodySystems");
		Assert.True(Find("organs").activeInHierarchy);
		Open("DigestiveSystem");
		Assert.NotNull(Find("stomach"));
		Assert.NotNull(Find("maleOrgans"));
		// Hiding the DigestiveScripts system removes both stomach and maleOrgans.
		BodyGameObjectFactory.hideBodyBySytem("DigestiveScripts");
		Assert.Null(Find("stomach"));
		Assert.Null(Find("maleOrgans"));
		string path = Path.GetTempFileName();
		// Writes one object name per line.
		DigestiveScripts.listAllObjectsToFile(path);
		Assert.Equal(new[] { "stomach", "pylorus", "maleOrgans" }, File.ReadAllLines(path));
		File.Delete(path);
	}
}
