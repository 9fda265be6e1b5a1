/*
 * Drives the skeletal and respiratory scenes through scripted mouse, touch and button input. It
 * then checks what SelectHighlight and APButtons hold: the selected part or tree, the shown label,
 * the highlight layer and the camera glide. Each test opens a scene with Open, feeds Run commands
 * such as down, up, click, touch, wait and frames, and asserts on the static selection state. What
 * each check sees therefore depends on the order of the Run steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : PlayerTest
{
	/// <summary>
	/// Maps each object to its name, with null for a null or destroyed entry, so a whole selection
	/// array can be compared against an expected name list in one assertion.
	/// </summary>
	static string[] Names(GameObject[] objects)
	{
		return objects.Select(o => o ? o.name : null).ToArray();
	}

	[Fact]
	public void AfterAnOrbitAClickSelectsHighlightsAndGlidesTheCameraToThePart()
	{
		Open("SkeletalSystem");
		// Orbits the view first with a press, drag and release, so the later click must still be
		// read as a selection and not as part of the drag.
		Run("down 900 600", "drag 1000 600", "up 1000 600", "wait 0.5");
		ClickPart("L_humerus");
		GameObject part = Find("L_humerus");
		Assert.Same(part, SelectHighlight.SelectedObject);
		Assert.Equal("Left humerus", APButtons.selectedObject);
		// Layer 8 is the layer these tests expect on every highlighted part; clearing the
		// selection puts parts back on layer 0.
		Assert.Equal(8, part.layer);
		Assert.True(Find("DarkenEffect").guiTexture.enabled);
		// The tree runs from the part up to its root: L_humerus, then its group Arm_bones*, then
		// Skeletal_system.
		Assert.Equal(new[] { "L_humerus", "Arm_bones*", "Skeletal_system" }, Names(APButtons.selectedTree));
		Run("frames 30");
		// After 30 frames the glide has stopped within 0.1 of the collider centre; the next 10
		// frames check that the cube no longer moves.
		Vector3 stopped = Find("CameraTransitionCube").transform.position;
		Assert.False(SelectHighlight.zoomingIn);
		Assert.True(Vector3.Distance(stopped, part.collider.bounds.center) <= 0.1f);
		Run("frames 10");
		Assert.Equal(stopped.x, Find("CameraTransitionCube").transform.position.x);
	}

	[Fact]
	public void VertexLitHighlightingGivesThePartItsShaderBackWhenAnotherIsSelected()
	{
		Open("SkeletalSystem");
		// Switches highlighting to the VertexLit path, whose shader swap must be undone when the
		// selection moves to another part.
		UndoableHighlightAction.usesVertexLitHighlight = true;
		ClickPart("L_humerus");
		Assert.Equal("VertexLit", Find("L_humerus").renderer.material.shader.name);
		Run("wait 0.5");
		ClickPart("skullCap");
		Assert.Same(Find("skullCap"), SelectHighlight.SelectedObject);
		// Selecting skullCap gives L_humerus its Diffuse shader back.
		Assert.Equal("Diffuse", Find("L_humerus").renderer.material.shader.name);
	}

	[Fact]
	public void ClickingTheSelectedPartAgainSelectsItsWholeTree()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Run("wait 0.5");
		ClickPart("L_humerus");
		// A whole-tree selection leaves the single SelectedObject null and fills SelectedObjects
		// instead, root first, then the group and the parts.
		Assert.Null(SelectHighlight.SelectedObject);
		Assert.Equal(new[] { "Skeletal_system", "Arm_bones*", "L_humerus", "R_radius", "skullCap" }, Names(SelectHighlight.SelectedObjects));
		Assert.Equal("Skeletal system", APButtons.selectedObject);
		Assert.All(Find("Skeletal_system").GetComponentsInChildren<Renderer>(), r => Assert.Equal(8, r.gameObject.layer));
	}

	[Fact]
	public void DoubleClickSelectsTheTreeAndOnEmptySpaceClears()
	{
		Open("SkeletalSystem");
		string part = Example.ScreenPoint("R_radius");
		// Two clicks at the same point with no wait between them, then one frame so that the GUI
		// label is drawn.
		Run("click " + part, "click " + part, "frames 1");
		Assert.Equal(5, SelectHighlight.SelectedObjects.Length);
		// Reads the label drawn with selectedObjectStyle from the recorded draw list.
		Assert.Equal("Skeletal system", Host.drawList.Single(d => d.kind == "Label" && d.style == "selectedObjectStyle").text);
		// Two clicks on empty space clear the selection, the label and the highlight layer.
		Run("wait 0.5", "click 512 600", "click 512 600");
		Assert.Null(SelectHighlight.SelectedObjects);
		Assert.Equal("", APButtons.selectedObject);
		Assert.Equal(0, Find("R_radius").layer);
	}

	[Fact]
	public void BreadcrumbsSelectTheOuterGroupAndTheRoot()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		Assert.Contains(Host.drawList, d => d.kind == "Label" && d.text == "Left humerus");
		// Breadcrumb buttons are labelled with the group's readable name followed by " > ".
		Press("Arm bones > ");
		Assert.Equal(new[] { "Arm_bones*", "L_humerus", "R_radius" }, Names(SelectHighlight.SelectedObjects));
		Assert.Equal(8, Find("R_radius").layer);
		// The transparent button swaps materials only within the selected group. R_radius gets
		// GlassMat, while skullCap, outside Arm_bones*, keeps its own material, and exactly one
		// undo entry is pushed.
		Press("TransparentButton");
		Assert.Equal(new[] { "GlassMat" }, Materials("R_radius"));
		Assert.Equal(new[] { "skullCapMat" }, Materials("skullCap"));
		Assert.Equal(1, SelectHighlight.undoStack.length);
		Run("wait 0.5");
		Press("Skeletal system > ");
		Assert.Equal(5, SelectHighlight.SelectedObjects.Length);
		Assert.Equal("Skeletal system", APButtons.selectedObject);
		Assert.Equal(8, Find("skullCap").layer);
	}

	/// <summary>Puts the part under a screen point (origin top left), as if the body lay behind it.</summary>
	static void PlaceBehind(string part, float x, float y)
	{
		// Unity counts screen rows from the bottom, so y is flipped; the part is then placed 10
		// units along the ray.
		Ray ray = Find("MainCamera").camera.ScreenPointToRay(new Vector3(x, Screen.height - y, 0));
		Find(part).transform.position = ray.origin + ray.direction * 10;
	}

	[Fact]
	public void ADragOffThePartOrAClickOnAButtonZoneSelectsNothing()
	{
		Open("SkeletalSystem");
		// Pressing on one part and releasing on another part, or on empty space, selects nothing.
		Run("down " + Example.ScreenPoint("L_humerus"), "up " + Example.ScreenPoint("R_radius"), "frames 10");
		Run("down " + Example.ScreenPoint("L_humerus"), "up 512 600", "frames 10");
		Assert.Null(SelectHighlight.SelectedObject);
		// the top bar, the breadcrumb row, the skin toggles' corner and the bottom bar
		foreach (float[] zone in new[] { new float[] { 700, 100 }, new float[] { 700, 180 }, new float[] { 230, 712 }, new float[] { 900, 740 } })
		{
			PlaceBehind("skullCap", zone[0], zone[1]);
			// Confirms that the part really lies under the zone before clicking, so a miss can
			// only come from the zone itself.
			Assert.Equal(zone[0] + " " + zone[1], Example.ScreenPoint("skullCap"));
			Run("wait 0.5", "click " + zone[0] + " " + zone[1]);
			Assert.Null(SelectHighlight.SelectedObject);
		}
	}

	[Fact]
	public void TapsSelectThroughTheTouchPath()
	{
		Open("SkeletalSystem");
		string part = Example.ScreenPoint("L_humerus");
		// an Ended touch is handled when another touch began before it in the same frame
		Run("touch 1 Began " + part, "frames 1", "touch 2 Began " + part, "touch 1 Ended " + part, "frames 1");
		Assert.Same(Find("L_humerus"), SelectHighlight.SelectedObject);
		Run("touch 2 Ended " + part, "wait 0.5");
		part = Example.ScreenPoint("R_radius");
		// Two taps on R_radius, each Ended while a newer touch has begun in the same frame, select
		// its whole tree of five objects.
		Run("touch 3 Began " + part, "frames 1", "touch 4 Began " + part, "touch 3 Ended " + part, "frames 1",
			"touch 5 Began " + part, "touch 4 Ended " + part, "frames 1");
		Assert.Equal(5, SelectHighlight.SelectedObjects.Length);
	}

	[Fact]
	public void ATapOnAThinPartPicksItAndNotThePartRightBesideIt()
	{
		Open("SkeletalSystem");
		// thin upright rods: the humerus about 5 pixels wide, the radius over the next 8 pixels to its right
		Find("L_humerus").GetComponent<BoxCollider>().size = new Vector3(0.06f, 2, 0.06f);
		Find("R_radius").transform.localPosition = new Vector3(-2.4f, 1, 0);
		Find("R_radius").GetComponent<BoxCollider>().size = new Vector3(0.1f, 2, 0.1f);
		string part = Example.ScreenPoint("L_humerus");
		// A single tap on the humerus's centre must pick it, even though the wider radius sits
		// right beside it.
		Run("touch 0 Began " + part, "frames 1", "touch 0 Ended " + part, "frames 1");
		Assert.Same(Find("L_humerus"), SelectHighlight.SelectedObject);
	}

	[Fact]
	public void SelectingTheDiaphragmHighlightsItsMesh()
	{
		Open("RespiratorySystem");
		ClickPart("diaphragm");
		Assert.Equal("diaphragm", SelectHighlight.SelectedObject.name);
		// Selecting the diaphragm also puts its mesh object, Root_diaphragm, on the highlight
		// layer.
		Assert.Equal(8, Find("Root_diaphragm").layer);
	}

	[Theory]
	[InlineData("L_humerus", "Left humerus")]
	[InlineData("R_radius", "Right radius")]
	[InlineData("skullCap", "Skull cap")]
	[InlineData("Arm_bones*", "Arm bones")]
	[InlineData("Skeleton_system(Clone)", "Skeleton system")]
	public void FilterNameStringMakesPartNamesReadable(string name, string shown)
	{
		// The filter splits camelCase and underscores, turns L_ and R_ into Left and Right, and
		// drops a trailing * or (Clone).
		Assert.Equal(shown, SelectHighlight.filterNameString(name));
	}

	[Fact]
	public void GetTreeRunsFromThePartUpToItsRoot()
	{
		Open("SkeletalSystem");
		SelectHighlight select = Find("CHButtons").GetComponent<SelectHighlight>();
		Assert.Equal(3, select.GetTreeCount(Find("L_humerus")));
		Assert.Equal(new[] { "L_humerus", "Arm_bones*", "Skeletal_system" }, Names(select.GetTree(Find("L_humerus"))));
		// A root counts itself, so its tree has length 1.
		Assert.Equal(1, select.GetTreeCount(Find("ROOT_human")));
		Assert.Equal(new[] { "ROOT_human" }, Names(select.GetTree(Find("ROOT_human"))));
	}
}
