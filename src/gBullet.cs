/*
 * Moves forward at speed, destroys itself after maxLife seconds, and explodes when a raycast finds
 * something within 2.5 units ahead.
 */
using UnityEngine;

public class gBullet : MonoBehaviour {

	public float speed;

	public float maxLife;

	public GameObject explosion;

	private float _life;

	private void Update() 
	{
		this._life += Time.deltaTime;
		base.transform.position += base.transform.forward * this.speed * Time.deltaTime;
		if(this._life > this.maxLife) 
		{
			Destroy(base.gameObject);
		}
		// The ray is cast only on even frames, so a hit counts only if it is within 2.5 units at
		// one of those checks.
		if(Time.frameCount % 2 == 0) 
		{
			CastRay();
		}
	}

	private void CastRay()
	{
		RaycastHit raycastHit;
		if(Physics.Raycast(base.transform.position, base.transform.forward, out raycastHit, 100f) && raycastHit.distance < 2.5f) 
		{
			Explode();
		}
	}

	private void Explode()
	{
		Instantiate(this.explosion, base.transform.position, base.transform.rotation);
		Destroy(base.gameObject);
	}
}
