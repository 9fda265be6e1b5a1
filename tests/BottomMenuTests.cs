/*
 * Checks the bottom menu: the bar that slides up from the arrow, the system chooser on it, the
 * skin toggle, the reset button and the scene-loading messages the activity sends. Tests mostly
 * feed clicks, drags and frames through the harness and read CHBottomButtons' menuPos and static
 * flags, the drawn styles and the loaded level. The hit-test test instead calls the menu's test
 * methods directly; their positions mix two origins: isPosWithin… takes y from the bottom (768 -
 * 730), the touch and release tests take it from the top. The skin tests assert that a swap off
 * and back always restores the saved skin.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BottomMenuTests : PlayerTest
{
	/// <summary>
	/// Looked up on every use, so it follows the BottomMenu of whichever scene was opened last.
	/// </summary>
	static CHBottomButtons Menu
	{
		get { return Find("BottomMenu").GetComponent<CHBottomButtons>(); }
	}

	[Fact]
	public void TheBarSlidesUpFromTheArrowFollowsADragAndSlidesDownOnAReleaseAboveIt()
	{
		Open("SkeletalSystem");
		// At rest on a 1024x768 screen the bar sits at y 713; raised it sits at 528.
		Assert.Equal(713, Menu.menuPos.y);
		// A click in the arrow zone starts the slide; ten frames in the bar is part way up.
		Run("click 512 750", "frames 10");
		Assert.InRange(Menu.menuPos.y, 529, 712);
		Run("frames 120");
		Assert.Equal(528, Menu.menuPos.y, 0);
		// The raised bar draws the system tiles.
		Assert.Contains(Host.drawList, d => d.style == "CirculatoryButton");
		// A click above the raised bar sends it back down and hides the tiles.
		Run("click 512 300", "frames 120");
		Assert.Equal(713, Menu.menuPos.y, 0);
		Assert.DoesNotContain(Host.drawList, d => d.style == "CirculatoryButton");
		// Pressing on the arrow and dragging up pulls the bar along with the finger.
		Run("wait 0.5", "down 512 750", "drag 512 730", "drag 512 710");
		Assert.Equal(670, Menu.menuPos.y);
		Assert.True(CHBottomButtons.isMenuPulling);
		// within 40 pixels of the raised bar's top it snaps up instead of following the finger on
		Run("drag 512 680", "drag 512 650", "drag 512 620", "drag 512 590", "drag 512 565", "drag 512 540");
		Assert.True(CHBottomButtons.isMenuUp);
		// Released while up, the bar stays up and settles at 528.
		Run("up 512 540", "frames 120");
		Assert.True(CHBottomButtons.isMenuUp);
		Assert.Equal(528, Menu.menuPos.y, 0);
	}

	[Fact]
	public void ATileLoadsItsSystemButNotWhileTheChooserScrolls()
	{
		Open("SkeletalSystem");
		Run("click 512 750", "frames 120");
		// The scroll arrow moves the chooser, so its first tile is drawn at x -100.
		Press("ScrollArrowStyle");
		Run("frames 1");
		Assert.Equal(-100, Host.drawList.Single(d => d.style == "AllSystemsButton").rect.x);
		// A tile pressed while the chooser scrolls loads nothing, even 40 frames later.
		Press("MusculoskeletalButton");
		Run("frames 40");
		Assert.DoesNotContain("LoadScene MusculoskeletalSystem", log.ToString());
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		// Starts the player again, so the next chooser is not scrolling.
		Example.Start(Scenes.BundleStart, log);
		Open("SkeletalSystem");
		Run("click 512 750", "frames 120");
		Press("CirculatoryButton");
		// The tile first tells the activity, then the level loads within 40 frames.
		Assert.Contains("activity: LoadScene CirculatorySystem", log.ToString());
		Run("frames 40");
		Assert.Equal("CirculatorySystem", Application.loadedLevelName);
	}

	[Fact]
	public void OnALargeScreenTheChoosersScrollbarBringsTheLastTileOnScreen()
	{
		Run("screen 2048 1536");
		Open("SkeletalSystem");
		// The drag runs along the chooser's scrollbar at the screen's bottom.
		Run("click 1024 1500", "frames 120", "down 100 1516", "drag 1900 1516", "up 1900 1516");
		// After the drag, the last tile's right edge is on screen.
		Assert.InRange(Host.drawList.Single(d => d.style == "SkeletalButton").rect.xMax, 0, 1928);
	}

	[Fact]
	public void SkinOffOutlinesTheBodyAndSkinOnRestoresItInStepWithTheBreathing()
	{
		Open("SkeletalSystem");
		Press("OFF");
		// Skin off gives both skin slots the outline material and stops the body's animation.
		Assert.Equal(new[] { "OutlineMaterial", "OutlineMaterial" }, Materials("ROOT_human"));
		Assert.False(Find("ROOT_human").animation.isPlaying);
		Run("frames 1");
		Assert.Contains(Host.drawList, d => d.text == "OFF" && d.style == "skinOFFTOGGLED");
		Run("wait 2.2");
		Press("ON");
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
		Assert.True(Find("ROOT_human").animation.isPlaying);
		float other = Find("Skeletal_system").animation["breathing"].time;
		Assert.True(other > 2);
		// Skin on restarts the breathing at the other system's whole seconds plus half a second:
		// with it at 2.3 the skin starts at 2.5.
		Assert.Equal((int)other + 0.5f, Find("ROOT_human").animation["breathing"].time, 3);
		Run("frames 1");
		Assert.Contains(Host.drawList, d => d.text == "ON" && d.style == "skinONTOGGLED");
	}

	[Fact]
	public void TheResetButtonResetsAll()
	{
		Open("SkeletalSystem");
		Run("down 512 600", "drag 600 640", "up 600 640", "wait 0.5");
		ClickPart("L_humerus");
		Press("HideButton");
		// The reset button empties the undo stack, shows the hidden part and puts the rig back.
		Press("RefreshButton");
		Assert.Equal(0, SelectHighlight.undoStack.length);
		Assert.True(Find("L_humerus").renderer.enabled);
		Assert.Equal(1, Find("CameraRigPrefab").transform.rotation.w, 5);
	}

	[Fact]
	public void TheActivitysMessagesSwapTheSkinAfterAFemaleScene()
	{
		// The female scene is loaded first, so the skin swap is checked in a scene that follows
		// it.
		Run("send LoadObjectAssetLoader LoadSceneFromAndroid ReproductiveSystemFemale", "wait 1");
		Run("send LoadObjectAssetLoader LoadSceneFromAndroid SkeletalSystem", "wait 1", "send CHButtons SkinOff");
		Assert.Equal(new[] { "OutlineMaterial", "OutlineMaterial" }, Materials("ROOT_human"));
		Run("wait 3", "send CHButtons SkinOn");
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
	}

	[Fact]
	public void SynchronizedLoadNextSceneClearsShowsTheLoadingPictureAndLoadsHalfASecondLater()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		// The message clears the selection and stores the next scene; the level changes only after
		// half a second, not after 20 frames.
		Run("send CHButtons SynchronizedLoadNextScene CirculatorySystem");
		Assert.Null(SelectHighlight.SelectedObject);
		Assert.Equal("CirculatorySystem", GlobalVars.nextSceneToLoad);
		Run("frames 20");
		Assert.Equal("SkeletalSystem", Application.loadedLevelName);
		Run("wait 0.5");
		Assert.Equal("CirculatorySystem", Application.loadedLevelName);
		// The same message sent to BottomMenu also loads a scene without an exception.
		string said = Run("send BottomMenu SynchronizedLoadNextScene RespiratorySystem", "wait 0.6");
		Assert.DoesNotContain("Exception", said);
		Assert.Equal("RespiratorySystem", Application.loadedLevelName);
	}

	[Fact]
	public void MenuHitTestsFollowTheArrowZoneAndTheRaisedBarsTop()
	{
		Open("SkeletalSystem");
		CHBottomButtons menu = Menu;
		// the arrow zone on 1024x768: 342 to 682 across, 723 to 778 down from the top
		Assert.True(menu.isPosWithinBottomMenuButtonDownTrigger(new Vector2(400, 768 - 730)));
		Assert.False(menu.isPosWithinBottomMenuButtonDownTrigger(new Vector2(300, 768 - 730)));
		// A point 700 from the top lies outside the arrow zone, so the up trigger is false there.
		Assert.False(menu.isPosWithinBottomMenuButtonUpTrigger(new Vector2(400, 768 - 700)));
		// a press that starts off the bar can't raise it when released over the arrow
		menu.touchDownIsMenuTest(new Vector2(100, 300));
		menu.MenuDownInputUpTests(new Vector2(400, 730));
		Assert.False(CHBottomButtons.isMenuUp);
		menu.touchDownIsMenuTest(new Vector2(400, 730));
		menu.MenuDownInputUpTests(new Vector2(400, 730));
		// A press and release both over the arrow raise the bar.
		Assert.True(CHBottomButtons.isMenuUp);
		// raised: a release over the bar keeps it up, one above its top (518) sends it down
		menu.MenuUpInputUpTests(new Vector2(100, 600));
		Assert.True(CHBottomButtons.isMenuUp);
		menu.MenuUpInputUpTests(new Vector2(100, 517));
		Assert.False(CHBottomButtons.isMenuUp);
		// on a large screen the arrow zone is the middle half of the width
		Run("screen 2048 1536");
		Open("SkeletalSystem");
		Assert.True(Menu.isPosWithinBottomMenuButtonDownTrigger(new Vector2(600, 1536 - 1450)));
		// On 2048 pixels the middle half runs from 512 to 1536, so x 600 is inside and x 500 is
		// not.
		Assert.False(Menu.isPosWithinBottomMenuButtonDownTrigger(new Vector2(500, 1536 - 1450)));
	}

	[Fact]
	public void TheSkinSwapKeepsTheSavedSkinAndFindsTheFemaleBody()
	{
		Open("SkeletalSystem");
		CHBottomLogicOnly logic = Find("CHButtons").GetComponent<CHBottomLogicOnly>();
		logic.SkinOn();
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
		logic.SkinOff();
		// A second SkinOff in a row does not lose the saved skin: the SkinOn after it still gives
		// back both skin materials.
		logic.SkinOff();
		logic.SkinOn();
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
		// with a female body beside the male one, the male alone loses and gets back its skin
		new GameObject("female_Body").AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material(Shader.Find("Diffuse")) { name = "FemaleSkinMat" } };
		// Start runs again so the logic finds the newly made female_Body.
		logic.Start();
		logic.SkinOff();
		logic.SkinOn();
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
		Assert.Equal(new[] { "FemaleSkinMat" }, Materials("female_Body"));
		Open("ReproductiveSystemFemale");
		logic = Find("CHButtons").GetComponent<CHBottomLogicOnly>();
		// In the female scene, female_Body is the body whose skin is swapped and whose animation
		// stops.
		logic.SkinOff();
		Assert.Equal(new[] { "OutlineMaterial", "OutlineMaterial" }, Materials("female_Body"));
		Assert.False(Find("female_Body").animation.isPlaying);
		logic.SkinOn();
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("female_Body"));
	}
}
