/*
 * Drives scenes through the PlayerTest harness and checks the action buttons (hide, transparent,
 * isolate, undo, reset, help and back) by what they change: renderers, colliders, layers,
 * materials, the camera rig and SelectHighlight's undo lists. Most tests open a scene, pick a
 * part, press a button, then assert both the scene and the entry names recorded in undoAction. The
 * last two tests skip input and call SelectHighlight and UndoableTransparencyAction directly, so
 * the undo rules are checked apart from the buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ActionTests : PlayerTest
{
	/// <summary>
	/// Copies undoAction's entries into a string array, oldest first, so a test can compare the
	/// whole history at once; after a hide and then a tree hide it reads { "hide", "multiHide" },
	/// and Last() is the newest entry.
	/// </summary>
	static string[] Undo()
	{
		return Enumerable.Range(0, SelectHighlight.undoAction.length).Select(i => (string)SelectHighlight.undoAction[i]).ToArray();
	}

	/// <summary>A double click on the part: its whole tree is selected.</summary>
	void SelectTree(string part)
	{
		// Both clicks land on the same screen point, so they count as one double click; the waits
		// keep them apart from the clicks before and after.
		string at = Example.ScreenPoint(part);
		Run("wait 0.5", "click " + at, "click " + at, "wait 0.5");
	}

	[Fact]
	public void HideTurnsOffThePartOrTheWholeTreeWithOneUndoEntry()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Press("HideButton");
		GameObject part = Find("L_humerus");
		Assert.False(part.renderer.enabled);
		Assert.False(part.collider.enabled);
		// A hidden part also drops to layer 0, besides losing its renderer and collider.
		Assert.Equal(0, part.layer);
		SelectTree("R_radius");
		Press("HideButton");
		// The tree picked from R_radius is all of Skeletal_system, so every renderer under it goes
		// off.
		Assert.All(Find("Skeletal_system").GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		// One press gives one entry, even for a whole tree: "multiHide" is pushed once, not once
		// per child.
		Assert.Equal(new[] { "hide", "multiHide" }, Undo());
		Open("RespiratorySystem");
		ClickPart("diaphragm");
		Press("HideButton");
		// In this scene, hiding the clicked diaphragm turns off the renderer of the object named
		// Root_diaphragm.
		Assert.False(Find("Root_diaphragm").renderer.enabled);
	}

	[Fact]
	public void TransparentSwapsEveryMaterialForTheGlassAndBackOnASecondPress()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Press("TransparentButton");
		// Every material slot of the part gets the single GlassMat.
		Assert.Equal(new[] { "GlassMat" }, Materials("L_humerus"));
		// The see-through part's collider is off as well.
		Assert.False(Find("L_humerus").collider.enabled);
		Assert.Equal(new[] { "trans" }, Undo());
		Run("wait 0.5");
		// The part is still selected, so a second press brings back its own material.
		Press("TransparentButton");
		Assert.Equal(new[] { "L_humerusMat" }, Materials("L_humerus"));
		SelectTree("R_radius");
		Press("TransparentButton");
		Assert.All(Find("Skeletal_system").GetComponentsInChildren<Renderer>(), r => Assert.Equal("GlassMat", r.material.name));
		Assert.Equal("multiTrans", Undo().Last());
		// Making a whole tree see-through leaves the DarkenEffect texture off.
		Assert.False(Find("DarkenEffect").guiTexture.enabled);
	}

	[Fact]
	public void IsolateShowsOnlyThePartMadeOpaqueAndHidesTheActions()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Press("TransparentButton");
		Run("wait 0.5");
		// Isolating a see-through part first makes it opaque again, then moves it and ROOT_human
		// to layer 8 and turns the main camera off.
		Press("IsolateButton");
		Assert.True(SelectHighlight.isIsolating);
		Assert.False(Find("MainCamera").camera.enabled);
		Assert.Equal(8, Find("ROOT_human").layer);
		Assert.Equal(new[] { "L_humerusMat" }, Materials("L_humerus"));
		Assert.Equal(8, Find("L_humerus").layer);
		Assert.Equal("iso", Undo().Last());
		Run("frames 1");
		// While isolating, the hide, transparent and isolate buttons are not drawn at all.
		Assert.DoesNotContain(Host.drawList, d => d.style == "HideButton" || d.style == "TransparentButton" || d.style == "IsolateButton");
		Run("wait 0.5");
		ClickPart("R_radius");
		// A click on another part does not change the selection during an isolation.
		Assert.Equal("L_humerus", SelectHighlight.SelectedObject.name);
		// the activity's setTransparent ends the isolation and makes the isolated part see-through
		Assert.DoesNotContain("Exception", Run("send CHButtons setTransparent true"));
		Assert.False(SelectHighlight.isIsolating);
		Assert.Equal(new[] { "GlassMat" }, Materials("L_humerus"));
	}

	[Fact]
	public void UndoReversesTheNewestEntryAndClearsTheSelection()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Press("HideButton");
		Run("wait 0.5");
		ClickPart("R_radius");
		// The undo reverses only the hide of L_humerus, clears the selection and puts the newly
		// picked R_radius back on layer 0.
		Press("UndoButton");
		Assert.True(Find("L_humerus").renderer.enabled);
		Assert.True(Find("L_humerus").collider.enabled);
		Assert.Null(SelectHighlight.SelectedObject);
		Assert.Equal(0, Find("R_radius").layer);
		Run("wait 0.5");
		ClickPart("R_radius");
		// With the undo list empty, Undo still clears the selection and empties the label text in
		// APButtons.
		Press("UndoButton");
		Assert.Null(SelectHighlight.SelectedObject);
		Assert.Equal("", APButtons.selectedObject);
	}

	[Fact]
	public void ResetOnThePhoneRowUndoesEverythingAndPutsTheRigBack()
	{
		Run("phone 1");
		Open("SkeletalSystem");
		// A one-finger drag over the model tilts the rig, so the rotation's w moves away from 1.
		Run("down 512 600", "drag 600 640", "up 600 640");
		Assert.NotEqual(1, Find("CameraRigPrefab").transform.rotation.w, 3);
		Run("wait 0.5");
		ClickPart("L_humerus");
		Press("HideButtonPhone");
		Run("wait 0.5");
		ClickPart("R_radius");
		Press("TransparentButtonPhone");
		Run("wait 0.5");
		// The phone row's reset empties the undo stack, undoes both the hide and the see-through
		// part, clears the selection and sets the rig back to the identity rotation.
		Press("ResetAllButtonPhone");
		Assert.Equal(0, SelectHighlight.undoStack.length);
		Assert.True(Find("L_humerus").renderer.enabled);
		Assert.Equal(new[] { "R_radiusMat" }, Materials("R_radius"));
		Assert.Equal("", APButtons.selectedObject);
		Assert.Equal(1, Find("CameraRigPrefab").transform.rotation.w, 5);
	}

	[Fact]
	public void HelpOpensTheImageUntilItIsClickedAndBackGoesToTheActivity()
	{
		Open("SkeletalSystem");
		Press("helpButtonStyle");
		Run("frames 1");
		DrawCommand help = Host.drawList.Single(d => d.style == "helpScreenStyle");
		Assert.Equal(new Rect(299, 93, 426, 583).ToString(), help.rect.ToString());
		Assert.Contains("activity: Help", log.ToString());
		// Clicking the help image itself closes it.
		Press("helpScreenStyle");
		Run("frames 1");
		Assert.DoesNotContain(Host.drawList, d => d.style == "helpScreenStyle");
		Run("wait 0.5");
		Press("BackButtonStyleNonHD");
		Assert.Contains("activity: onBackPressed", log.ToString());
	}

	[Fact]
	public void TheTitleAndSizesFollowTheScreen()
	{
		Open("SkeletalSystem");
		Assert.Contains(Host.drawList, d => d.text == "Interactive Human Body" && d.style == "titleTextStyle");
		// a tablet's help button is two thirds of the 60 pixels
		Assert.Equal(new Rect(974, 154, 40, 40).ToString(), Host.drawList.Single(d => d.style == "helpButtonStyle").rect.ToString());
		// On a 2048x1536 screen the HD title and button styles are drawn, at the rects checked
		// below.
		Run("screen 2048 1536");
		Open("SkeletalSystem");
		Assert.Contains(Host.drawList, d => d.text == "Interactive Human Body" && d.style == "titleTextStyleHD");
		Assert.Equal(new Rect(0, -45, 622, 180).ToString(), Host.drawList.Single(d => d.style == "BackButtonStyleHD").rect.ToString());
		Assert.Equal(new Rect(0, 62, 410, 184).ToString(), Host.drawList.Single(d => d.style == "HideButton").rect.ToString());
		Run("screen 1024 768", "phone 1");
		Open("SkeletalSystem");
		// In phone mode the title is drawn empty with the phone style.
		Assert.Contains(Host.drawList, d => d.text == "" && d.style == "titleTextStylePhone");
		Assert.DoesNotContain(Host.drawList, d => d.text == "Interactive Human Body");
	}

	[Fact]
	public void UndoRulesTakeEachKindBackNewestFirst()
	{
		Open("SkeletalSystem");
		GameObject humerus = Find("L_humerus"), radius = Find("R_radius"), root = Find("Skeletal_system");
		SelectHighlight.setSceneSelectedObject(humerus);
		SelectHighlight.HideSelected();
		SelectHighlight.setSceneSelectedObject(radius);
		SelectHighlight.TransparentSelected();
		// The first undo takes back only the newest entry, the transparency of R_radius, and
		// leaves L_humerus hidden.
		SelectHighlight.UndoAction();
		Assert.Equal(new[] { "R_radiusMat" }, Materials("R_radius"));
		Assert.True(radius.collider.enabled);
		Assert.False(humerus.renderer.enabled);
		SelectHighlight.UndoAction();
		Assert.True(humerus.renderer.enabled && humerus.collider.enabled);
		// An undo with nothing left still leaves the stack at length 0.
		SelectHighlight.UndoAction();
		Assert.Equal(0, SelectHighlight.undoStack.length);
		// multiHide, multiTrans and multiIso take back every child of the group root
		SelectHighlight.SelectedObjects = SelectHighlight.GetAllChildren(root);
		SelectHighlight.HideSelected();
		SelectHighlight.UndoAction();
		Assert.All(root.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
		SelectHighlight.SelectedObjects = SelectHighlight.GetAllChildren(root);
		SelectHighlight.TransparentSelected();
		Assert.Equal("multiTrans", Undo().Single());
		SelectHighlight.UndoAction();
		Assert.All(root.GetComponentsInChildren<Renderer>(), r => Assert.NotEqual("GlassMat", r.material.name));
		SelectHighlight.SelectedObjects = SelectHighlight.GetAllChildren(root);
		SelectHighlight.isolateSelected();
		Assert.Equal("multiIso", Undo().Single());
		SelectHighlight.UndoAction();
		Assert.False(SelectHighlight.isIsolating);
		Assert.True(Find("MainCamera").camera.enabled);
		// an isolation's undo puts a tilted rig back and the skin on its layer
		SelectHighlight.setSceneSelectedObject(humerus);
		SelectHighlight.isolateSelected();
		Find("CameraRigPrefab").transform.rotation = Quaternion.Euler(20, 0, 0);
		SelectHighlight.UndoAction();
		Assert.Equal(1, Find("CameraRigPrefab").transform.rotation.w, 5);
		Assert.Equal(0, Find("ROOT_human").layer);
		// The isolation's undo also leaves the DarkenEffect texture off.
		Assert.False(Find("DarkenEffect").guiTexture.enabled);
	}

	[Fact]
	public void OpaqueLeavesAPartThatIsNotSeeThroughAlone()
	{
		Open("SkeletalSystem");
		// ROOT_human was never made see-through, so opaque keeps its two skin materials and stores
		// nothing in preTransMaterialObjects.
		UndoableTransparencyAction.OpaqueObject(Find("ROOT_human"));
		Assert.Equal(new[] { "SkinMat", "SkinDetailMat" }, Materials("ROOT_human"));
		Assert.Equal(0, UndoableTransparencyAction.preTransMaterialObjects.length);
	}
}
