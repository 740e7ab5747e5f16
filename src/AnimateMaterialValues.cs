/*
 * Sets the material's emission colour every frame from emissionValue, so animating that float
 * brightens or dims the material.
 */
using UnityEngine;

public class AnimateMaterialValues : MonoBehaviour
{
	public Material mat;
	public float emissionValue;

	private void Start ( )
	{
	}

    private void Update()
    {
		Color emission = Color.white * Mathf.LinearToGammaSpace(emissionValue);
		mat.SetColor("_EmissionColor",emission); 		
    }

} 
