using UnityEngine;
using Xunit;

// The engine keeps its scene in static state, as the scripts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests
{
	[Fact]
	public void DragTurnsTheRigWhileRotatingAndResetCameraPutsItBack()
	{
		Host.Reset();
		GameObject rig = new GameObject("CameraRigPrefab");
		touchOrbitCube orbit = rig.AddComponent<touchOrbitCube>();
		Host.SetMouse(0, new Vector2(100, 100), true);
		Host.Frame();
		Host.SetMouse(0, new Vector2(160, 100), true);
		Host.Frame();
		Assert.True(orbit.isRotating);
		Assert.Equal(0, rig.transform.rotation.x, 3);
		Assert.NotEqual(0, rig.transform.rotation.y, 3);
		Host.SetMouse(0, new Vector2(160, 140), true);
		Host.Frame();
		Assert.NotEqual(0, rig.transform.rotation.x, 3);
		Host.SetMouse(0, new Vector2(160, 140), false);
		Host.Frame();
		Assert.False(orbit.isRotating);
		touchOrbitCube.ResetCamera();
		Assert.Equal(1, rig.transform.rotation.w, 5);
	}
}
