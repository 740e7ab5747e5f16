/*
 * Spins the object about the world up axis from horizontal drags of the first touch, easing
 * towards a target object's rotation.
 */
using UnityEngine;

public class mvt_centre : MonoBehaviour {

    public GameObject target;
    public float speed;
    
    private Vector3 prevMousePosition;
    private Vector3 curMousePosition;
    public bool invertMobile;
    private int dir;

    // Use this for initialization
    void Start ()
    {
        prevMousePosition = Input.mousePosition;
        // The target starts at this object's rotation, so nothing swings on the first frame.
        target.transform.rotation = transform.rotation;
        if (invertMobile)
            dir = -1;
        else
            dir = 1;
    }
	
	// Update is called once per frame
	void Update () {

        if(Input.touchCount>0){
             
            // A 10-pixel drag with speed 0.5 turns the target 5 degrees.
            target.transform.Rotate(Vector3.up ,dir * Input.touches[0].deltaPosition.x * speed );
        }



        // Closes 5% of the remaining rotation per frame, giving inertia.
        transform.rotation = Quaternion.Lerp(transform.rotation, target.transform.rotation, 0.05f);
    }
}
