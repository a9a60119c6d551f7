/*
 * Drives a helicopter. While it is occupied, Update spins rspeed up toward 600 at 200 per second,
 * and after the player leaves it winds down to 0. Sound pitch and rotor rotation follow rspeed.
 * FixedUpdate turns the sticks and Jump into torque and lift scaled by rspeed, so control
 * strengthens as the rotor spins up. Fire is rate-limited by _fireA reaching _fireD.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class gHeliController : MonoBehaviour {
	public Transform	top;
	public Rigidbody	rigidBody;
	public bool			isUsedByPlayer;
	public float 		speed;
	public float 		rotSpeed;
	public float 		topSpeed;
	public Transform	pointShoot1;
	public Transform	pointShoot2;
	public GameObject	bullet;
	float				rspeed;
	public AudioSource 	snd;

	int 				id;
	public float 		_fireA;
	public float		_fireD = 1f;

	void Update () {
		if (isUsedByPlayer) {
			if (rspeed < 600) {
				rspeed += Time.deltaTime*200f;
				if (Time.frameCount % 2 == 0) {
					// Pitch maps rspeed 0 to 0.25 and 600 to 1.0. The sound is disabled at pitch
					// 0.275 or below, which is about rspeed 20.
					snd.pitch = rspeed / 800f + 0.25f;
				}
				if (!snd.enabled) {
					snd.enabled = true;
					snd.Play();
				}
			}
		} else {
			if (rspeed > 0) {
				rspeed -= Time.deltaTime*200f;
				if (rspeed < 0) {
					rspeed = 0;
				}
			}
			if (Time.frameCount % 2 == 0) {
				snd.pitch = rspeed / 800f + 0.25f;
			}

			if (snd.pitch <= 0.275f) {
				snd.enabled = false;
			}
		}

		if (rspeed > 0) {
			top.Rotate(0,rspeed*Time.deltaTime,0);
		}
		if (_fireA < _fireD) {
			_fireA += Time.deltaTime;
		}
	}

	void FixedUpdate () {
		if (isUsedByPlayer) {
			float j1x = CrossPlatformInputManager.GetAxis("Horizontal");
			float j1y = CrossPlatformInputManager.GetAxis("Vertical");

			bool _jump = CrossPlatformInputManager.GetButton("Jump");

			Vector3 _add = rigidBody.velocity;

			if (_jump == true) {
				// Lift is added to velocity in proportion to rspeed/600, so it is full only at top
				// rotor speed.
				_add += transform.up * Time.deltaTime * topSpeed * rspeed / 600f;
			}

			rigidBody.velocity = _add;
			if (j1x != 0) {
				rigidBody.AddRelativeTorque(0,j1x*rotSpeed*Time.deltaTime*rspeed*10f,-j1x*rotSpeed*Time.deltaTime*rspeed*1f);
			}

			if (j1y != 0) {
				rigidBody.AddRelativeTorque(j1y*Time.deltaTime*rotSpeed*3200,0,0);
			}

		}
	}

	void Fire() {
		// Update grows _fireA up to _fireD. A shot resets it to 0 and starts the cooldown.
		if (_fireA > _fireD) {
			_fireA = 0;
			Shoot();
		}
	}
	
	void Shoot() {
		id ++;
		// id alternates the two barrels shot by shot.
		if (id % 2 == 0) {
			Instantiate(bullet,pointShoot1.position,pointShoot1.rotation);
		} else {
			Instantiate(bullet,pointShoot2.position,pointShoot2.rotation);
		}
	}

	public void SelectByPlayer() {
		isUsedByPlayer = true;
		MyGlob.Instance.policeStars = 5;
		Camera.main.SendMessage("SetHeli");
	}

	public void UnSelectByPlayer() {
		isUsedByPlayer = false;
	}

}
