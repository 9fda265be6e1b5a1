/*
 * Moves and rescales the object it is attached to in response to two-finger touch gestures, the
 * mouse scroll wheel and middle-button mouse drags. Each frame, Update counts touches still in
 * progress and, with two or more, sends the gesture either to panning or to pinch scaling. Panning
 * is vertical along world Y or sideways along local right. Pinch scaling changes the X and Z
 * scale. The scroll wheel scales the same way. Update sets isMousePanning while the middle button
 * is held, and OnGUI reads it to apply mouse-drag pans. Start records the starting local position
 * that bounds sideways pans.
 */
using UnityEngine;

[System.Serializable]
public class pinchZoomCubeCam : MonoBehaviour
{
    public float minZoom;

    public float maxZoom;

    public float elevationRate;

    public bool isMousePanning;

    public bool isHorizontalPanning;

    public int maxVerticalPanUp;

    public int minVerticalPanDown;

    public int maxHorizontalPanPositive;

    public int maxHorizontalPanNegative;

    public float startWorldX;

    public float startWorldZ;

    public float startLocalX;

    public float startLocalZ;

    public pinchZoomCubeCam()
    {
        // Update replaces this with deltaTime * 20 every frame. At 60 fps that is about 0.333,
        // which keeps pan and zoom speeds independent of frame rate.
        this.elevationRate = 0.1F;
        this.maxVerticalPanUp = 40;
        this.minVerticalPanDown = -30;
        this.maxHorizontalPanPositive = 15;
        this.maxHorizontalPanNegative = -15;
    }

    public virtual void Start()
    {
        this.startWorldX = this.transform.position.x;
        this.startWorldZ = this.transform.position.z;
        // These local X and Z values are the origin for the 15-unit sideways pan limit in Update
        // and OnGUI.
        this.startLocalX = this.transform.localPosition.x;
        this.startLocalZ = this.transform.localPosition.z;
    }

    public virtual void Update()
    {
        int nbTouches = 0;
        this.elevationRate = Time.deltaTime * 20;
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            // Touches that have not ended or been cancelled count as active. A touch that ends
            // during a sideways pan triggers postPanReorientCamera, but a cancelled touch does
            // not.
            if (touches[i].phase != TouchPhase.Ended && touches[i].phase != TouchPhase.Canceled)
            {
                nbTouches++;
                continue;
            }
            if (touches[i].phase == TouchPhase.Ended && this.isHorizontalPanning) this.postPanReorientCamera();
        }
        if (nbTouches > 1)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);
            // touchesPosDiff is positive when the fingers spread apart.
            Vector2 touchesCurPos = (touch0.position - touch1.position);
            // The previous finger positions are rebuilt by subtracting each deltaPosition.
            Vector2 touchesPrevPos = (touch0.position - touch0.deltaPosition - (touch1.position - touch1.deltaPosition));
            float touchesPosDiff = (touchesCurPos.magnitude - touchesPrevPos.magnitude);
            int magY = 0;
            int magX = 0;
            Vector3 newPosition = this.transform.position;
            // Keeps the signed vertical move of whichever finger moved more. The int cast drops
            // fractions, so moves under one pixel count as 0.
            if (Mathf.Abs(touch1.deltaPosition.y) > Mathf.Abs(touch0.deltaPosition.y)) magY = (int)touch1.deltaPosition.y;
            else magY = (int)touch0.deltaPosition.y;
            if (Mathf.Abs(touch1.deltaPosition.x) > Mathf.Abs(touch0.deltaPosition.x)) magX = (int)touch1.deltaPosition.x;
            else magX = (int)touch0.deltaPosition.x;
            // The gesture is a pan if either axis moved more than the finger spread changed;
            // otherwise it is a pinch. When the two axis moves are equal, neither pan branch runs.
            if ((Mathf.Abs(magY) > Mathf.Abs(touchesPosDiff)) 
                        || (Mathf.Abs(magX) > Mathf.Abs(touchesPosDiff)))
            {
                if (Mathf.Abs(magY) > Mathf.Abs(magX))
                {
                    // Dragging up lowers the object. For example, magY 10 at rate 0.333 gives 10 *
                    // 0.333 / 20, about 0.167 units down. A move outside the inclusive bounds is
                    // skipped, not clamped.
                    float newYPos = this.transform.position.y - ((magY * this.elevationRate) / 20);
                    if ((newYPos <= this.maxVerticalPanUp) && (newYPos >= this.minVerticalPanDown))
                    {
                        SelectHighlight.target = null;
                        newPosition.y = (newYPos > this.minVerticalPanDown) ? newYPos : this.minVerticalPanDown;
                        this.transform.position = newPosition;
                    }
                }
                if (Mathf.Abs(magX) > Mathf.Abs(magY))
                {
                    // The signs of forward.z and -forward.x predict how a move along local right
                    // changes local X and Z. Only that prediction is checked against the strict
                    // 15-unit limit. The actual move is the Translate call below.
                    int forwardZ = (int)Mathf.Sign(this.transform.forward.z);
                    int forwardX = (int)(-1 * Mathf.Sign(this.transform.forward.x));
                    float newLocalX = this.transform.localPosition.x + ((magX * forwardZ * this.elevationRate) / 20);
                    float newLocalZ = this.transform.localPosition.z + ((magX * forwardX * this.elevationRate) / 20);
                    float absLocalX = Mathf.Abs(this.startLocalX - newLocalX);
                    float absLocalZ = Mathf.Abs(this.startLocalZ - newLocalZ);
                    if ((absLocalX < 15) && (absLocalZ < 15))
                    {
                        this.isHorizontalPanning = true;
                        this.transform.Translate((Vector3.right * ((magX * this.elevationRate) / 20)), Space.Self);
                    }
                }
            }
            else
            {
                float curScale = this.transform.localScale.x;
                // Spreading the fingers shrinks the scale. For example, a spread change of 10 at
                // rate 0.333 gives -0.1 * 10 * 20 * 0.333, about -6.67. The Y scale is fixed at 5,
                // and a result outside the exclusive min and max bounds is dropped.
                float scaleMod = ((-0.1F * touchesPosDiff) * 20 * this.elevationRate);
                float newScale = (curScale + scaleMod);
                if ((newScale > this.minZoom) && (newScale < this.maxZoom)) this.transform.localScale = new Vector3(newScale, 5, newScale);
            }
            // Runs after every frame with two or more touches, even when no move or scale was
            // applied.
            this.clearSelection();
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            float curScale = this.transform.localScale.x;
            // Scrolling down gives a negative axis value, which grows the scale. For example, -0.1
            // * 30 * 0.333 = -1, so the scale becomes cur + 1.
            float scaleMod = ((Input.GetAxis("Mouse ScrollWheel") * 30) * this.elevationRate);
            float newScale = (curScale - scaleMod);
            if ((newScale > this.minZoom) && (newScale < this.maxZoom)) this.transform.localScale = new Vector3(newScale, 5, newScale);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            float curScale = this.transform.localScale.x;
            float scaleMod = ((Input.GetAxis("Mouse ScrollWheel") * 30) * this.elevationRate);
            float newScale = (curScale - scaleMod);
            if ((newScale > this.minZoom) && (newScale < this.maxZoom)) this.transform.localScale = new Vector3(newScale, 5, newScale);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("SceneSelector");
        }
        // Holds the middle-button state for OnGUI, which handles the drag deltas.
        this.isMousePanning = Input.GetMouseButton(2);
        if (Input.GetMouseButtonUp(2))
        {
            if (this.isHorizontalPanning) this.postPanReorientCamera();
        }
    }

    public virtual void OnGUI()
    {
        Event e = Event.current;
        // OnGUI can run several times per frame, once per event. GUI delta y grows downward, so
        // dragging down raises the object. Dividing by 10 instead of 20 makes each pixel move
        // twice as far as in the touch pan, and these vertical bounds are strict.
        if (e.isMouse && this.isMousePanning)
        {
            Vector3 newPosition = this.transform.position;
            if (Mathf.Abs(e.delta.y) > Mathf.Abs(e.delta.x))
            {
                newPosition.y = (this.transform.position.y + ((e.delta.y * this.elevationRate) / 10));
                if ((e.delta.y != 0) && (newPosition.y < this.maxVerticalPanUp) && 
                            (newPosition.y > this.minVerticalPanDown))
                {
                    print("panning to y:" + newPosition.y);
                    newPosition.y = (newPosition.y > this.minVerticalPanDown) ? newPosition.y : this.minVerticalPanDown;
                    this.transform.position = newPosition;
                }
            }
            else if (Mathf.Abs(e.delta.y) < Mathf.Abs(e.delta.x))
            {
                int forwardZ = (int)Mathf.Sign(this.transform.forward.z);
                int forwardX = (int)(-1 * Mathf.Sign(this.transform.forward.x));
                print("forwardZ:" + forwardZ);
                float newLocalX = this.transform.localPosition.x + ((e.delta.x * forwardZ) * this.elevationRate) / 10;
                float newLocalZ = this.transform.localPosition.z + ((e.delta.x * forwardX) * this.elevationRate) / 10;
                float absLocalX = Mathf.Abs(this.startLocalX - newLocalX);
                float absLocalZ = Mathf.Abs(this.startLocalZ - newLocalZ);
                Debug.Log("e.delta.x =" + e.delta.x);
                Debug.Log("forward" + this.transform.forward);
                Debug.Log("New Abs X =" + absLocalX);
                if ((absLocalX < 15) && (absLocalZ < 15))
                {
                    this.isHorizontalPanning = true;
                    this.transform.Translate((Vector3.right * ((e.delta.x * this.elevationRate) / 10)), Space.Self);
                }
            }
        }
    }

    public virtual void postPanReorientCamera()
    {
    }

    public virtual void clearSelection()
    {
        // Sets SelectHighlight.zoomingIn to false.
        SelectHighlight.zoomingIn = false;
    }

    public virtual void Main()
    {
    }
}
