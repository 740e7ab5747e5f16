/*
 * Turns touch and mouse input into orbit, pan and pinch zoom of a camera around a pivot rig.
 * Gestures only move two target objects: targetReferenceX holds yaw and position, and
 * targetReferenceY holds pitch. Every frame the camera's parent and grandparent are eased towards
 * those targets by inertialFactor, which gives the motion its lag. Three touches pan, two touches
 * zoom along the camera's local z, and otherwise a mouse drag rotates, each gated by its enabled
 * flag. The camera must sit two levels below the pivot.
 */
using UnityEngine;
using TUIOsharp;
using System;

public class FPInteractionManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null until this component has started; a later instance replaces
	/// it.
	/// </summary>
	public static FPInteractionManager instance;
	public float sensibilityFactor = 0.01f;
	/// <summary>
	/// Fraction of the remaining gap closed each frame: 0.02 closes 2% per frame.
	/// </summary>
	public float inertialFactor = 0.02f;

	public GameObject showroomCamMaster, targetReferenceX, targetReferenceY;

	private Vector3 prevPos;
	private Vector3 curPos;

	private float speedX;

	public bool rotationEnabled, panEnabled, zoomEnabled;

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

	private RaycastHit hit;
	private Ray ray;

	void Start()
	{
		instance = this;
		cam = GetComponent<Camera>();
	}

	void Update()
	{ 

		// pan
		if(Input.touchCount == 3 && panEnabled)
		{
			if(Input.touchCount>0){
				// Touch deltas are scaled by sensibilityFactor; the touchCount check is always
				// true here, so the LeftAlt branch never runs.
				targetReferenceX.transform.localPosition -= new Vector3(Input.GetTouch(0).deltaPosition.x, 0, Input.GetTouch(0).deltaPosition.y) * (sensibilityFactor) ;
			}
			else if(Input.GetKey(KeyCode.LeftAlt))
			{
				targetReferenceX.transform.localPosition -= new Vector3(Input.mousePosition.x - prevPos.x, 0, Input.mousePosition.y - prevPos.y) * (sensibilityFactor) ;
			}
		}

		// zoom
		else if(Input.touchCount == 2 && zoomEnabled)
		{
			tempPos = cam.transform.localPosition;
			// The camera's local z is negative when it sits in front of the pivot, so this holds a
			// negative distance.
			distanceToCenter = tempPos.z ;

			distance = Mathf.Sqrt(Mathf.Pow(Input.GetTouch(0).position.x-Input.GetTouch(1).position.x,2) + Mathf.Pow(Input.GetTouch(0).position.y-Input.GetTouch(1).position.y,2));

			// When either finger has just landed, only the baseline is recorded, so the gap left
			// from an earlier gesture causes no jump.
			if(Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Began)
			{

				previousDistance = distance;
			}
			else
			{ 

				distanceDelta = (distance-previousDistance);
				// Spreading the fingers raises z towards zero and brings the camera closer;
				// fingers moving 100 pixels further apart add 0.3.
				distanceToCenter += distanceDelta*0.003f;

				// The bounds are negated: with minDistance 2 and maxDistance 10, z stays within
				// -10 to -2.
				distanceToCenter = Mathf.Clamp(distanceToCenter,-maxDistance,-minDistance);

				Debug.Log("Setting distance to "+distanceToCenter);

				tempPos.z = distanceToCenter;
				cam.transform.localPosition = tempPos;

				previousDistance = distance;

			}			
		}	
		 		
		// rotation
		else if(rotationEnabled)
		{
			curPos = Input.mousePosition;



			if(Input.GetMouseButtonDown(0))
				navEnabled = true;

			if(Input.GetMouseButton(0)  && navEnabled)
			{
				lastUItime = Time.time;          
				// Moves above 100 pixels are dropped, because prevPos can be stale after frames
				// spent in the pan or zoom branch, which do not update it.
				if(Vector3.Distance(curPos, prevPos) < 100f)
				{
					deltaX = -(curPos.x - prevPos.x);
					deltaY = -(prevPos.y - curPos.y);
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

			// The angle scales with frame time: a 20-pixel drag at 60 fps turns about 20 × 1/60 ×
			// 5 ≈ 1.7 degrees.
			targetReferenceX.transform.Rotate(Vector3.up , deltaX * Time.deltaTime * 5f);
			targetReferenceY.transform.Rotate(Vector3.right, deltaY * Time.deltaTime * 5f);
		}

		// Rotation easing only runs while rotation is enabled, so the rig's rotation holds still
		// otherwise.
		if(rotationEnabled)
		{
			transform.parent.parent.rotation = Quaternion.Lerp(transform.parent.parent.rotation,targetReferenceX.transform.rotation,inertialFactor) ;
			transform.parent.localRotation = Quaternion.Lerp(transform.parent.localRotation, targetReferenceY.transform.localRotation,inertialFactor) ;
		}

		// Position easing runs whatever the flags are, so a pan keeps settling.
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
