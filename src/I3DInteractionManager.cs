/*
 * Drives an orbit camera for the I3D mode. Pan, pinch zoom and drag rotation move two target
 * objects: targetReferenceX holds yaw and position, and targetReferenceY holds pitch. Each frame
 * the camera's parent and grandparent are eased towards those targets. Unlike a plain orbit,
 * panning follows the current yaw and pitch is held between two limits. Start records the starting
 * distance and angles so that Reset can restore them later.
 */
using UnityEngine;
using TUIOsharp;
using System;

public class I3DInteractionManager : MonoBehaviour
{
	public static I3DInteractionManager instance;
	public float sensibilityFactor = 0.01f;
	public float inertialFactor = 0.02f;

	public GameObject showroomCamMaster, targetReferenceX, targetReferenceY;

	private Vector3 prevPos;
	private Vector3 curPos;

	private float speedX;

    /// <summary>
    /// Captured by SaveDefaultValues at Start and written back by Reset.
    /// </summary>
    [Header("StartValues")]
    float startDistance;
    float startXref;
    float startYref;

	// touch
	private float lastUItime;
	private float deltaX;
	private float deltaY;
	private bool  navEnabled;

	//zoom touch
	private float distance;
	private float previousDistance;
	private float distanceDelta;
	private float distanceToCenter;

	private Camera cam;
	public float maxDistance;
	public float minDistance;
	private Vector3 tempPos;

	public bool debugPan;

	private RaycastHit hit;
	private Ray ray;

    /// <summary>
    /// Needs Start to have run, since it uses cam. It snaps the rig straight to the reset targets
    /// instead of easing, so there is no visible slide back.
    /// </summary>
    public void Reset()
    {
        cam.transform.localPosition = new Vector3(0, 0, -startDistance);
        targetReferenceX.transform.localRotation = Quaternion.AngleAxis(startXref, Vector3.up);
        targetReferenceY.transform.localRotation = Quaternion.AngleAxis(startYref, Vector3.right);
        targetReferenceX.transform.localPosition = Vector3.zero;

        transform.parent.parent.localRotation = targetReferenceX.transform.rotation;
        transform.parent.localRotation = targetReferenceY.transform.localRotation;
        transform.parent.parent.localPosition = targetReferenceX.transform.localPosition;
    }

    public void SaveDefaultValues()
    {
        // Stored as a positive distance; Reset negates it again.
        startDistance = -cam.transform.localPosition.z;
        // Reads world-space angles, which Reset applies as local rotations about up and right.
        startXref = targetReferenceX.transform.rotation.eulerAngles.y;
        startYref = targetReferenceY.transform.rotation.eulerAngles.x;
    }
	
    void Start()
	{
		instance = this;
		cam = GetComponent<Camera>();
        SaveDefaultValues();
	}

	void Update()
	{ 		 
		// Pans on three touches, or with the mouse while LeftAlt is held.
		if(Input.touchCount == 3 || Input.GetKey(KeyCode.LeftAlt))
		{
			if(Input.touchCount>0){
				// Rotating the drag vector by the yaw makes screen drags move along the rig's
				// current heading rather than fixed world axes.
				targetReferenceX.transform.localPosition -= targetReferenceX.transform.localRotation*new Vector3(Input.GetTouch(0).deltaPosition.x, 0, Input.GetTouch(0).deltaPosition.y) * sensibilityFactor ;
			}
			else if(Input.GetKey(KeyCode.LeftAlt))
			{
				targetReferenceX.transform.localPosition -= targetReferenceX.transform.localRotation*new Vector3(Input.mousePosition.x - prevPos.x, 0, Input.mousePosition.y - prevPos.y) * sensibilityFactor ;
			}
			// Updated here so the Alt mouse pan measures movement from the previous frame.
			prevPos=Input.mousePosition;
		}
		else if(Input.touchCount == 2)
		{
			tempPos = cam.transform.localPosition;
			distanceToCenter = tempPos.z ;

			distance = Mathf.Sqrt(Mathf.Pow(Input.GetTouch(0).position.x-Input.GetTouch(1).position.x,2) + Mathf.Pow(Input.GetTouch(0).position.y-Input.GetTouch(1).position.y,2));


			// A finger that has just landed only resets the baseline, so the first frame of a
			// pinch never zooms.
			if(Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Began)
			{
				previousDistance = distance;
			}
			else
			{ 

				distanceDelta = (distance-previousDistance);
				// Fingers moving 100 pixels apart add 0.3 to the negative z, moving the camera
				// closer.
				distanceToCenter += distanceDelta*0.003f;

				// The bounds are negated because z is negative: with minDistance 2 and maxDistance
				// 10, z stays within -10 to -2.
				distanceToCenter = Mathf.Clamp(distanceToCenter,-maxDistance,-minDistance);

				Debug.Log("Setting distance to "+distanceToCenter);

				tempPos.z = distanceToCenter;
				cam.transform.localPosition = tempPos;

				previousDistance = distance;
			}	
			
		}	
		else
		{
			curPos = Input.mousePosition;

			if(Input.GetMouseButtonDown(0))
            {
                navEnabled = true;
            }

			if(Input.GetMouseButton(0)  && navEnabled)
			{
					lastUItime = Time.time;          
					// Ignores jumps of 100 pixels or more, such as when prevPos is stale after a
					// pan or zoom.
					if(Vector3.Distance(curPos, prevPos) < 100f)
						{
                            deltaX = curPos.x - prevPos.x;
                            // Positive when the pointer moves down the screen.
                            deltaY = prevPos.y - curPos.y;
                        }
					else
						{
                            deltaX = 0;
                            deltaY = 0;
                        }                    
			}
			else
                {
                    deltaX = 0;
                    deltaY = 0;
                }
			prevPos = curPos;  
            
            targetReferenceX.transform.Rotate(Vector3.up ,deltaX * Time.deltaTime * 5f);
            // Blocks pitch when the reference's up axis has a world y below 0.05 and deltaY is
            // positive, or above 0.98 and deltaY is negative; any other case rotates. At y = 0.99,
            // only a positive deltaY gets through.
            if (targetReferenceY.transform.TransformDirection(Vector3.up).y < 0.05f && deltaY > 0)
            {}
            else if (targetReferenceY.transform.TransformDirection(Vector3.up).y > 0.98f && deltaY < 0)
            {}
            else
            {
                targetReferenceY.transform.Rotate(Vector3.right, deltaY * Time.deltaTime * 5f);
            }

        }

		// Runs every frame whatever the input, so the rig keeps gliding after release.
		transform.parent.parent.rotation = Quaternion.Lerp(transform.parent.parent.rotation,targetReferenceX.transform.rotation,inertialFactor) ;
		transform.parent.localRotation = Quaternion.Lerp(transform.parent.localRotation, targetReferenceY.transform.localRotation,inertialFactor) ;
		transform.parent.parent.localPosition = Vector3.Lerp(transform.parent.parent.localPosition,targetReferenceX.transform.localPosition,inertialFactor) ;
	}

	void OnEnable ()
	{
		
	}
	
	void OnDisable ()
	{
		
	}
	
	void tapStateChangeHandler(object sender, EventArgs e)
	{
		
	}
	
	void dragStateChangeHandler(object sender, EventArgs e)
	{

	}
}
