/*
 * Orbits the object up and down around its parent's position, about the parent's right axis.
 * Vertical drags of the first touch drive a smoothed speed that coasts to zero after release.
 */
using UnityEngine;

public class mvt_hauteur : MonoBehaviour {

    public float speed;
    private float curSpeed;

    private Vector3 prevMousePosition;
    private Vector3 curMousePosition;
    public bool invertMobile;
    private int dir;

    // Use this for initialization
    void Start () {

        prevMousePosition = Input.mousePosition;

        if (invertMobile)
            dir = -1;
        else
            dir = 1;
    }
	
	// Update is called once per frame
	void Update () {

        if(Input.touchCount>0){

            // Speed moves 5% of the way to the drag value each frame: going from 0 towards 2 gives
            // 0.1 on the first frame.
            curSpeed = Mathf.Lerp(curSpeed , dir * Input.touches[0].deltaPosition.y * speed ,0.05f);
      
        }
        else
        {
            curSpeed = Mathf.Lerp(curSpeed , 0 , 0.05f);
        }
        // curSpeed is applied as degrees per frame.
        transform.RotateAround(transform.parent.position,transform.parent.TransformDirection(Vector3.right),curSpeed);

   
    }
}
