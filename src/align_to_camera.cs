/*
 * Each frame turns the object to share the main camera's forward and up directions, so it faces
 * the viewer like a billboard.
 */
using UnityEngine;

public class align_to_camera : MonoBehaviour {

    public Camera m_Camera;
    public Camera camAR;
    public Camera camI3D;

    void Update()
    {
        m_Camera = Camera.main;
        if (m_Camera != null)
        {
            transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
           m_Camera.transform.rotation * Vector3.up);
        }
    }

}
