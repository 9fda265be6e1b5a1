using UnityEngine;

/// <summary>
/// Sits on CameraRigPrefab and orbits it while one finger or the left mouse button drags from
/// the model: a horizontal drag turns it about the vertical axis, a vertical drag tilts it. A drag
/// that starts on a UI zone (SelectHighlight.isValidhitTestPosition) leaves it. ResetCamera puts
/// the rig back to the rotation it had at Start.
/// </summary>
[System.Serializable]
public class touchOrbitCube : MonoBehaviour
{
	public bool isRotating;
	[System.NonSerialized]
	private static touchOrbitCube rig;
	private Quaternion startRotation;
	private Vector3 lastPointer;
	private bool pressedOnModel;
	private float turn;
	private float tilt;
	// degrees turned for each pixel dragged
	private float degreesPerPixel = 0.3f;

	public virtual void  Start ()
	{
		rig = this;
		startRotation = transform.rotation;
	}

	/// <summary>
	/// Touch 0 drives the mouse, so one finger and the left button take the same path; a second
	/// finger is a pinch or pan, not an orbit.
	/// </summary>
	public virtual void  Update ()
	{
		if(Input.GetMouseButtonDown(0)){
			lastPointer=Input.mousePosition;
			pressedOnModel=SelectHighlight.GetCHButtons().GetComponent<SelectHighlight>().isValidhitTestPosition(Input.mousePosition);
		}
		else if(pressedOnModel&&Input.GetMouseButton(0)&&Input.touchCount<2){
			Vector3 delta=Input.mousePosition-lastPointer;
			lastPointer=Input.mousePosition;
			if(delta.x!=0||delta.y!=0){
				isRotating=true;
				turn+=delta.x*degreesPerPixel;
				tilt-=delta.y*degreesPerPixel;
				transform.rotation=startRotation*Quaternion.Euler(tilt,turn,0);
			}
		}
	}

	/// <summary>
	/// Cleared after every Update of the release frame has read it, so SelectHighlight can tell
	/// the end of a drag from a tap.
	/// </summary>
	public virtual void  LateUpdate ()
	{
		if(Input.GetMouseButtonUp(0)){
			isRotating=false;
		}
	}

	public static void  ResetCamera ()
	{
		if(rig){
			rig.turn=0;
			rig.tilt=0;
			rig.transform.rotation=rig.startRotation;
		}
	}
}
