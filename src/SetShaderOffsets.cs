/*
 * Sends platformCurveAmount to the _QOffset shader property of the shared material, which changes
 * every renderer that uses it.
 */
using UnityEngine;

public class SetShaderOffsets : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		GetComponent <Renderer> ().sharedMaterial.SetVector ("_QOffset", GameManager.instance.platformCurveAmount); 
	}
}
