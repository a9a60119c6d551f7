/*
 * Gives the body a random horizontal velocity, each axis within [-10, 10].
 */
using UnityEngine;

public class gAddVel : MonoBehaviour {

	public Rigidbody rb;

	private void Start()
	{
		rb.velocity = new Vector3(Random.Range(-10.0f, 10.0f), 0f, Random.Range(-10.0f, 10.0f));
	}
}
