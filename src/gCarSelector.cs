/*
 * Remembers the grandparent of the last Car-tagged collider entered, and clears it when any
 * leaves.
 */
using UnityEngine;

public class gCarSelector : MonoBehaviour {
	public Transform car;

	private void OnTriggerEnter(Collider coll)
	{
		if(coll.tag == "Car") 
		{
			car = coll.transform.parent.parent;
		}
	}

	private void OnTriggerExit(Collider coll)
	{
		if(coll.tag == "Car") 
		{
			car = null;
		}
	}
}
