/*
 * Pedestrian bot driven by a three-state machine. PlayerController sets virtual stick values, _j1x
 * for turning and _j1y for forward, and CharControl turns them into rigidbody velocity and yaw
 * each frame. State 0 idles, state 1 walks toward target, and state 2 runs in panic; life under 80
 * or SetPanic forces panic. Hits and hard collisions feed Damage, and death drops money, plays a
 * dying clip and removes the bot. Every 60 frames, a bot more than 120 units from the player is
 * destroyed.
 */
using System.Collections;
using UnityEngine;

public class gBotCharacter : MonoBehaviour {
	public Animation anim;

	public int life;

	public float speedMove;

	public float speedRot;

	public float speedJump;

	public Rigidbody rigidBody;

	public GameObject money;

	private float _j1x;

	private float _j1y;

	private float _j2x;

	private float _j2y;

	private float _jjump;

	public bool isLife;

	public gJumper jumper;

	public gCarSelector carSelector;

	public CapsuleCollider collider;

	public int state;

	public Vector3 target;

	private void Start()
	{
		life = 100;
		isLife = true;
	}

	private void Update()
	{
		if(isLife) 
		{
			PlayerController();
			CharControl();
			Deleter();
		}
	}

	private void Deleter()
	{
		if(Time.frameCount % 60 == 0 && Vector3.Distance(transform.position, MyGlob.Instance.player.position) > 120.0f) 
		{
			Destroy(gameObject);
		}
	}

	public void SetPanic()
	{
		state = 2;
	}

	private void PlayerController()
	{
		switch(this.state) 
		{
		case 0:
			if(this.anim.isPlaying) 
			{
				this.anim.Stop();
			}
			if(this.life < 80) 
			{
				this.state = 2;
			}
			// Stick values shrink by 3% per frame until under 0.1, so a walking bot coasts to a
			// stop.
			if(Mathf.Abs(this._j1y) > 0.1f) 
			{
				this._j1y *= 0.97f;
			}
			if(Mathf.Abs(this._j1x) > 0.1f) 
			{
				this._j1x *= 0.97f;
			}
			if(Time.frameCount % 30 == 0) 
			{
				// The integer Range excludes 2, so idle only chooses idle or walk.
				this.state = UnityEngine.Random.Range(0, 2);
			}
			break;
		case 1:
			if(!this.anim.IsPlaying("Hit_from_front")) 
			{
				if(!this.anim.IsPlaying("walk")) 
				{
					this.anim.Play("walk");
				}
				if(this.life < 80) 
				{
					this.state = 2;
				}
				if(Time.frameCount % 200 == 0) 
				{
					this.state = UnityEngine.Random.Range(0, 2);
				}
				if(Time.frameCount % 60 == 0) 
				{
					base.transform.LookAt(this.target);
					// Only yaw is kept, so the bot stays upright.
					base.transform.rotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
					this._j1x = 0f;
					this._j1y = 0.5f;
				}
			}
			break;
		case 2:
			if(!this.anim.IsPlaying("Run")) 
			{
				this.anim.Play("Run");
			}
			if(Time.frameCount % 20 == 0) 
			{
				this._j1x = UnityEngine.Random.Range(-1f, 1f);
				// Squaring keeps the sign but favours small turns: -0.6 becomes -0.36.
				this._j1x = Mathf.Abs(this._j1x) * this._j1x;
				this._j1y = 1f;
			}
			break;
		}
	}

	private void CharControl()
	{
		Vector3 velocity = this.rigidBody.velocity;
		if(this._jjump > 0f) 
		{
			this.rigidBody.velocity = new Vector3(0f, this.speedJump, 0f) + base.transform.forward * this._j1y * this.speedMove;
			this._jjump = 0f;
		}
		else 
		{
			// Vertical speed is kept so gravity still acts; horizontal speed comes from forward
			// input, for example 0.5 × speedMove when walking.
			this.rigidBody.velocity = new Vector3(0f, velocity.y, 0f) + base.transform.forward * this._j1y * this.speedMove;
		}
		Quaternion rotation = base.transform.rotation;
		base.transform.rotation = Quaternion.Euler(0f, rotation.eulerAngles.y + this._j1x * Time.deltaTime * this.speedRot, 0f);
	}

	private void OnCollisionEnter(Collision coll)
	{
		if(coll.relativeVelocity.magnitude > 5f) 
		{
			// Damage equals the impact speed truncated, so 12.7 deals 12. Above 15, the bot dies
			// regardless of life, unless that damage has killed it already.
			Damage((int)coll.relativeVelocity.magnitude);
			if(coll.relativeVelocity.magnitude > 15f && this.isLife) 
			{
				if(coll.collider.tag == "Car") 
				{
					MyGlob.Instance.death++;
				}
				Death();
			}
		}
	}

	private void Death()
	{
		GetComponent<CapsuleCollider>().enabled = false;
		this.rigidBody.isKinematic = true;
		this.isLife = false;
		GameObject drop = (GameObject)Instantiate(this.money, base.transform.position, base.transform.rotation);
		// The drop amount is 10 to 99.
		drop.GetComponent<gMoney>().money = UnityEngine.Random.Range(10, 100);
		drop.GetComponent<gMoney>().hasLife = true;
		StartCoroutine("CDeath");
	}

	public void Damage(int minus)
	{
		this.life -= minus;
		if(this.life <= 0) 
		{
			this.life = 0;
			MyGlob.Instance.death++;
			Death();
		}
		else 
		{
			this.anim.Play("Hit_from_front");
		}
	}

	private IEnumerator CDeath()
	{
		anim.CrossFade("Dying_A");
		yield return new WaitForSeconds(2f);
		Destroy(base.gameObject);
		yield break;
	}
}
