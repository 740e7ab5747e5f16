/*
 * Serializable record pairing a type name with its system object, camera and positioning
 * transform.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class CamType
{
    public string type;

    public GameObject system;

    public Camera cam;

    public Transform positioning;
}
