/*
 * Stays kinematic until hit faster than force, then frees once and gives both bodies the impact's
 * relative velocity.
 */
using UnityEngine;

public class gBreakable : MonoBehaviour {
	public float force;

	private bool isFree;

	private void OnCollisionEnter(Collision coll)
	{
		if(!this.isFree && coll.relativeVelocity.magnitude > this.force) 
		{
			base.GetComponent<Rigidbody>().isKinematic = false;
			this.isFree = true;
			base.GetComponent<Rigidbody>().velocity = coll.relativeVelocity;
			coll.rigidbody.velocity = coll.relativeVelocity;
		}
	}
}
