/*
 * Checks the camera controls in SkeletalSystem: a one-finger drag turns CameraRigPrefab, while
 * pinch, two-finger pan, the wheel and a middle drag scale and move CameraTransitionCube. Tests
 * feed touches and mouse input a frame at a time, then compare the rig's rotation or the cube's
 * scale and position before and after. The bounds test sets the cube just inside a limit first and
 * checks that a step past it is dropped whole and a step back inside is taken.
 */
using UnityEngine;
using Xunit;

// The engine keeps its scene in static state, as the scripts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests : PlayerTest
{
	static Transform Rig
	{
		get { return Find("CameraRigPrefab").transform; }
	}

	static Transform Cube
	{
		get { return Find("CameraTransitionCube").transform; }
	}

	[Fact]
	public void AOneFingerDragTurnsTheRigWhileRotatingAndResetCameraPutsItBack()
	{
		Open("SkeletalSystem");
		// A purely sideways move turns the rig about the vertical only, so rotation.x stays 0
		// while y changes.
		Run("touch 0 Began 512 600", "frames 1", "touch 0 Moved 572 600 60 0", "frames 1");
		Assert.True(Rig.GetComponent<touchOrbitCube>().isRotating);
		Assert.Equal(0, Rig.rotation.x, 3);
		Assert.NotEqual(0, Rig.rotation.y, 3);
		// An upward move then tilts it, so x changes too.
		Run("touch 0 Moved 572 560 0 -40", "frames 1");
		Assert.NotEqual(0, Rig.rotation.x, 3);
		Run("touch 0 Ended 572 560", "frames 1");
		Assert.False(Rig.GetComponent<touchOrbitCube>().isRotating);
		touchOrbitCube.ResetCamera();
		Assert.Equal(1, Rig.rotation.w, 5);
	}

	[Fact]
	public void ADragOrbitsOnlyFromTheModelAndPressesNoButtonWhereItEnds()
	{
		Open("SkeletalSystem");
		ClickPart("L_humerus");
		// A drag that starts in the menu's arrow zone does not turn the rig.
		Run("down 512 745", "drag 512 685", "up 512 685");
		Assert.Equal(1, Rig.rotation.w, 5);
		// A drag from the model turns the rig, and its release is not taken as a button press, so
		// the selected part stays shown.
		Run("down 700 600", "drag 400 300", "up 102 108");
		Assert.True(Find("L_humerus").renderer.enabled);
		Assert.NotEqual(1, Rig.rotation.w, 3);
	}

	/// <summary>Two fingers moving in one frame, each by its own step (origin top left).</summary>
	void TwoFingers(int x0, int y0, int dx0, int dy0, int x1, int y1, int dx1, int dy1)
	{
		Run("touch 0 Moved " + x0 + " " + y0 + " " + dx0 + " " + dy0, "touch 1 Moved " + x1 + " " + y1 + " " + dx1 + " " + dy1, "frames 1");
	}

	[Fact]
	public void PinchZoomsPansAndTheWheelAndMiddleButtonWork()
	{
		Open("SkeletalSystem");
		// Fingers spreading apart shrink the cube's scale, keeping x and z equal; fingers closing
		// grow it again.
		TwoFingers(400, 384, -1, 0, 624, 384, 1, 0);
		Assert.InRange(Cube.localScale.x, 8, 9.9f);
		Assert.Equal(Cube.localScale.x, Cube.localScale.z);
		float spread = Cube.localScale.x;
		TwoFingers(401, 384, 1, 0, 623, 384, -1, 0);
		Assert.True(Cube.localScale.x > spread);
		// Both fingers moving the same way pan: down the screen raises the cube, sideways moves it
		// in x only.
		TwoFingers(400, 400, 0, 10, 600, 400, 0, 10);
		Assert.True(Cube.position.y > 1);
		float up = Cube.position.y;
		TwoFingers(410, 400, 10, 0, 610, 400, 10, 0);
		Assert.True(Cube.position.x > 0);
		Assert.Equal(up, Cube.position.y);
		float scale = Cube.localScale.x;
		// A positive wheel step shrinks the cube and negative steps grow it.
		Run("wheel 0.1");
		Assert.True(Cube.localScale.x < scale);
		Run("wheel -0.1", "wheel -0.1");
		Assert.True(Cube.localScale.x > scale);
		Run("mdrag 0 30");
		Assert.True(Cube.position.y > up);
	}

	[Fact]
	public void PinchAndPanStopAtTheirBounds()
	{
		Open("SkeletalSystem");
		// a spread that would take the scale under minZoom is dropped whole
		Cube.localScale = new Vector3(2.5f, 5, 2.5f);
		TwoFingers(400, 384, -1, 0, 624, 384, 1, 0);
		Assert.Equal(2.5f, Cube.localScale.x);
		// The same holds for a pinch that would take the scale over the upper limit.
		Cube.localScale = new Vector3(29.5f, 5, 29.5f);
		TwoFingers(401, 384, 1, 0, 623, 384, -1, 0);
		Assert.Equal(29.5f, Cube.localScale.x);
		// a step past maxVerticalPanUp or minVerticalPanDown is dropped, one back inside is taken
		Cube.position = new Vector3(0, 39.9f, 0);
		TwoFingers(400, 400, 0, 10, 600, 400, 0, 10);
		Assert.Equal(39.9f, Cube.position.y);
		Cube.position = new Vector3(0, -29.9f, 0);
		TwoFingers(400, 400, 0, -10, 600, 400, 0, -10);
		Assert.Equal(-29.9f, Cube.position.y);
		TwoFingers(400, 400, 0, 10, 600, 400, 0, 10);
		Assert.True(Cube.position.y > -29.9f);
		// sideways within 15 of where it started
		Cube.position = new Vector3(14.9f, 1, 0);
		TwoFingers(410, 400, 10, 0, 610, 400, 10, 0);
		Assert.Equal(14.9f, Cube.position.x);
		TwoFingers(390, 400, -10, 0, 590, 400, -10, 0);
		Assert.True(Cube.position.x < 14.9f);
	}
}
