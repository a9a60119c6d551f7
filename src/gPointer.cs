using UnityEngine;

/// <summary>
/// Has no behaviour; exists only as an empty component.
/// </summary>
public class gPointer : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
