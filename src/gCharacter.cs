/*
 * Controls the on-foot character and its HUD, weapon cycling, money, life, clock, car entry and
 * exit, death, and PlayerPrefs save and load. Update catches one-frame presses and checks for
 * death. FixedUpdate then runs PlayerController, which turns input into the _j1x, _j1y and _jjump
 * fields, and after it CharControl, which applies those fields to the Rigidbody. This order must
 * stay. Life and money can change from outside through Damage, Death and the money property.
 * Inside a car the body is kinematic and copies carTransform each step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class gCharacter : MonoBehaviour {
	public GameObject           CheatCar;
	public Animation            anim;
	public GameObject[]         weaponMesh;
	public GameObject[]         btnWeap;
	public Text                 weaponNums;
	public int                  currWeapID;
	public int                  life;
	public Text					uiMoney;
	public Text					uiMoneyS;
	public Text					uiLife;
	public Text					uiLifeS;
	public Text					uiTime;
	public Text					uiTimeS;
	public gWeaponController    weaponController;
	public Transform            target;
	public float                speedMove;
	public float                speedRot;
	public float                speedJump;
	public Rigidbody            rigidBody;
	float                       _j1x;
	float                       _j1y;
	float                       _j2x;
	float                       _j2y;
	public float                _jjump;
	public bool                 isPlayer;
	public gJumper              jumper;
	public gCarSelector         carSelector;
	public CapsuleCollider      collider;
	public bool                 inCar;
	public Transform            carTransform;
	public bool                 isActive;
	public GameObject           targetPointer;
	public gWeather             weather;

	float                       _freezy;
	public SkinnedMeshRenderer  playerMesh;

	float                       _pa;
	bool                        _submit;
	bool                        _tap;

	/// <summary>
	/// The target pointer is parked at this far position whenever there is no target.
	/// </summary>
	Vector3                     _farFields = new Vector3(1000,1000,1000);
	/// <summary>
	/// This is the starting cash when Load is never called.
	/// </summary>
	int							_money = 10000;

	void CHEATHEALTH() {
		life = 100;
		UpdateLife();
	}

	void CHEATMONEY() {
		money += 250;
		UpdateMoney();
	}

	void CHEATMACHETE() {
		weaponController.weapons[1].nums = 9999;
	}

	void CHEATCAR() {
		GameObject _go = (GameObject)Instantiate(CheatCar, transform.position + transform.forward * 5f ,transform.rotation);
		_go.transform.Rotate(0,90,0);
	}

	/// <summary>
	/// The empty loop relies on GetNextWeapon to advance currWeapID, so it skips every slot whose
	/// nums is 0 or less. For example, from slot 7 with ammo in slot 0, it wraps to 0. A count
	/// above 9000 is shown as unlimited.
	/// </summary>
	public void NextWeapon() {
		while (GetNextWeapon(currWeapID).nums <= 0) {
		}
		SetActiveWeapon();
		if (weaponController.currW.nums > 9000) {
			weaponNums.text = "∞";
		} else {
			weaponNums.text = weaponController.currW.nums.ToString();
		}
	}

	/// <summary>
	/// Exactly the button for currWeapID is shown among slots 0 to 7. Slot 0 never toggles a mesh,
	/// and null meshes are skipped. btnWeap needs at least eight entries.
	/// </summary>
	void SetActiveWeapon() {
		weaponController.SetWeapon(currWeapID);
		for (var i=0;i<8;i++) {
			if (i == currWeapID) {
				btnWeap[i].SetActive(true);
				if (i > 0 && weaponMesh[i] != null) {
					weaponMesh[i].SetActive(true);
				}
			} else {
				btnWeap[i].SetActive(false);
				if (i > 0 && weaponMesh[i] != null) {
					weaponMesh[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Cycles through 0 to 7. Writing currWeapID here is the side effect that NextWeapon's loop
	/// depends on.
	/// </summary>
	gWeaponController.Weapon GetNextWeapon(int prev) {
		if (prev < 7) {
			prev++;
		} else {
			prev = 0;
		}
		currWeapID = prev;
		return weaponController.weapons[prev];
	}

	/// <summary>
	/// The setter redraws both money labels, so += from AddMoney or a pickup updates the HUD at
	/// once.
	/// </summary>
	public int money {
		set {
			_money = value;
			UpdateMoney();
		}
		get {
			return _money;
		}
	}

	/// <summary>
	/// Steps _money by one until it equals added, redrawing every tenth value and yielding each
	/// time, so the count visibly rolls; added is the target total, not a delta.
	/// </summary>
	IEnumerator CSetMoney(int added) {
		int modif = 1;
		if (added < _money) {
			modif = -1;
		}
		while (_money != added) {
			_money += modif;
			if (_money % 10 == 0) {
				UpdateMoney();
				yield return null;
			}
		}
		yield return null;
		UpdateMoney();
	}

	void UpdateMoney() {
		uiMoney.text = "$"+_money;
		uiMoneyS.text = "$"+_money;
	}

	/// <summary>
	/// Negative life is clamped to 0 here. That keeps Damage's subtraction from ever showing below
	/// zero.
	/// </summary>
	void UpdateLife() {
		if (life < 0) {
			life = 0;
		}
		uiLife.text = "♥"+life;
		uiLifeS.text = "♥"+life;
	}

	/// <summary>
	/// NextWeapon starts searching from the slot after the inspector's currWeapID, so the first
	/// armed slot after it is equipped.
	/// </summary>
	void Start () {
		life = 100;
		isActive = true;
		NextWeapon();
	}
	
	void Update () {
		if (isActive) {
			if (isPlayer) {
				// Presses hold for one frame, so they wait here for the next fixed step.
				_submit |= CrossPlatformInputManager.GetButtonDown("Submit");
				_tap |= Input.GetMouseButtonDown(0);
			}
			// This block runs once, because isActive becomes false. Money is kept, but every
			// stored weapon count is reset to 0 before the camera is told SetDeath.
			if (life <= 0) {
				rigidBody.velocity = Vector3.zero;
				anim.Play("Daying_on_back");
				life = 0;
				isActive = false;
				Camera.main.SendMessage("SetDeath");
				PlayerPrefs.SetInt("player_money",_money);
				PlayerPrefs.SetInt("player_w1",0);
				PlayerPrefs.SetInt("player_w2",0);
				PlayerPrefs.SetInt("player_w3",0);
				PlayerPrefs.SetInt("player_w4",0);
				PlayerPrefs.SetInt("player_w5",0);
				PlayerPrefs.SetInt("player_w6",0);
				PlayerPrefs.SetInt("player_w7",0);
				PlayerPrefs.Save();
			}
			// Every fifth frame, falling below y = -16 calls Death. That only zeroes life, so the
			// check above finishes the death on a later frame.
			if (Time.frameCount % 5 == 0) {
				if (transform.position.y < -16f) {
					Death();
				}
				UpdateLife();
			}
			if (Time.frameCount % 60 == 0) {
				UpdateTime();
			}
		}
	}

	void UpdateTime() {
		// Converts weather.a to minutes of the day, wrapped at 1440. For example, a = 100 gives
		// 400 + 500 = 900, which is shown as 15:00.
		int t = ((int)(weather.a*4f)+500) % 1440;

		int hours = t / 60 % 24;
		int minutes = t % 60;

		string tmpH;
		string tmpM;
		// Pads to two digits, so 9 h 5 min becomes "09:05".
		if (hours < 10) {
			tmpH = "0"+hours;
		} else {
			tmpH = ""+hours;
		}
		if (minutes < 10) {
			tmpM = "0"+minutes;
		} else {
			tmpM = ""+minutes;
		}

		string str = tmpH+":"+tmpM;

		uiTime.text = str;
		uiTimeS.text = str;
	}

	void FixedUpdate () {
		if (isActive) {
			if (isPlayer) {
				PlayerController();
			}
			CharControl();
		}
	}

	/// <summary>
	/// Pushing either stick axis past 0.75 drops the target. Otherwise the character keeps turning
	/// toward it through Aling.
	/// </summary>
	void PlayerController() {
		_j1x = CrossPlatformInputManager.GetAxis("Horizontal");
		_j1y = CrossPlatformInputManager.GetAxis("Vertical");

		// Firing sets _freezy to 0.5 s. Until it runs out, forward input is zeroed and locomotion
		// animations are not switched.
		if (_freezy > 0) {
			_freezy -= Time.deltaTime;
			_j1y = 0;
		}

		if (Mathf.Abs(_j1y) > 0.75f || Mathf.Abs(_j1x) > 0.75f) {
			target = null;
		} else {
			Aling();
		}

		// Backward input is clamped after the target test, so reversing runs at most at half
		// speed.
		if (_j1y < -0.5f) {
			_j1y = -0.5f;
		}



		UpdateTarget();

		// Jump only arms _jjump. CharControl applies the impulse later in the same step and clears
		// it.
		if (CrossPlatformInputManager.GetButton("Jump")) {
			if (!inCar) {
				if (jumper.canJump) {
					_jjump = 1;
					anim.CrossFade("Jump");
				}
			}
		}
		if (_submit) {
			_submit = false;
			if (!inCar) {
				SelectCar();
			} else {
				UnSelectCar();
			}
		}

		if (CrossPlatformInputManager.GetButton("Fire")) {
			if (inCar) {
				carTransform.SendMessage("Fire");
			} else {
				// Weapon types 2 and 3 play the throw animation, slots 0 and 1 the kick, and the
				// others the firing animation. This happens only while ammo remains.
				if (weaponController.currW.nums > 0) {
					if (weaponController.currW.typeW == 2 || weaponController.currW.typeW == 3) {
						anim.Play("Grenade_throw");
					} else {
						if (currWeapID < 2) {
							anim.Play("Butt_kick");
						} else {
							anim.Play("Fire_standing");
						}
					}
				}

				// For slots 2 to 4, the sound is checked before weaponController.Fire, so it plays
				// only when the shot is ready and loaded.
				if (currWeapID > 1 && currWeapID < 5) {
					if (weaponController.currW.nums > 0 && weaponController.currW.isReady == true) {
						Debug.LogWarning("--------->");
						weaponMesh[currWeapID].GetComponent<AudioSource>().Play();
					}
				}

				weaponController.Fire();
				_freezy = 0.5f;
				if (weaponController.currW.nums > 9000) {
					weaponNums.text = "∞";
				} else {
					weaponNums.text = weaponController.currW.nums.ToString();
				}
			}
		}

		// Forward input below 0.5 walks and 0.5 or more runs. Negative input walks backward, and
		// zero plays the combat idle.
		if (_freezy <= 0 && life > 0 && !anim.IsPlaying("Jump")) {
			if (_j1y > 0) {
				if (_j1y < 0.5f) {
					if (!anim.IsPlaying("Walking")) {
						anim.CrossFade("Walking");
					}
				} else {
					if (!anim.IsPlaying("Run")) {
						anim.CrossFade("Run");
					}
				}
			} else if (_j1y < 0) {
				if (!anim.IsPlaying("Walking_back")) {
					anim.CrossFade("Walking_back");
				}
			} else {
				if (!anim.IsPlaying("Combat_mode")) {
					anim.CrossFade("Combat_mode");
				}
			}
		}

		// A tap targets a collider tagged Bot or Car that is hit by the ray within the weapon's
		// _distance plus 15.
		if (!inCar) {
			if (_tap) {
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray,out hit,weaponController.currW._distance+15f)) {
					if (hit.collider.tag == "Bot") {
						target = hit.collider.transform;
					}
					if (hit.collider.tag == "Car") {
						target = hit.collider.transform;
					}
				}
			}
		}
		// Cleared every step, even in a car, so a tap never carries over.
		_tap = false;
	}

	void AddMoney(int dMoney) {
		money += dMoney;
	}

	/// <summary>
	/// Forward force is added only while current speed is below abs(_j1y*speedMove), which caps
	/// speed. A jump impulse replaces the push for that step. Yaw turns by _j1x*speedRot degrees
	/// per second, with x and z tilt forced to zero.
	/// </summary>
	void CharControl() {
		if (!inCar) {
			Vector3 _curV = rigidBody.velocity;
			if (_jjump > 0) {
				rigidBody.AddForce(new Vector3(0,speedJump*17f,0),ForceMode.Impulse);
				_jjump = 0;
			} else if (_curV.magnitude < Mathf.Abs(_j1y*speedMove)) {
				rigidBody.AddForce(transform.forward * _j1y * speedMove * 17f,ForceMode.Impulse);
			}

			Quaternion _rot = transform.rotation;
			transform.rotation = Quaternion.Euler(0f,_rot.eulerAngles.y + _j1x * Time.deltaTime * speedRot,0f);
		} else {
			transform.position = carTransform.position;
			transform.rotation = carTransform.rotation;
		}
	}

	/// <summary>
	/// Needs a car in carSelector. It hides and freezes the body, disables its colliders, and tells
	/// the car SelectByPlayer.
	/// </summary>
	void SelectCar() {
		if (carSelector.car != null) {
			inCar = true;
			carTransform = carSelector.car;
			carTransform.SendMessage("SelectByPlayer");
			Debug.Log("Enter in car...");
			rigidBody.isKinematic = true;
			collider.enabled = false;
			transform.FindChild("jumper").GetComponent<BoxCollider>().enabled = false;
			playerMesh.enabled = false;
		}
	}

	/// <summary>
	/// Places the character at the car's "playerExit" child and restores physics. canJump stays
	/// false until the jumper sees ground again.
	/// </summary>
	void UnSelectCar() {
		if (carTransform != null) {
			playerMesh.enabled = true;
			Transform _exit = carTransform.FindChild("playerExit");
			transform.position = _exit.position;
			transform.rotation = _exit.rotation;
			inCar = false; 
			carTransform.SendMessage("UnSelectByPlayer");
			carTransform = null;
			carSelector.car = null;
			Debug.Log("Exit from car");
			rigidBody.isKinematic = false;
			collider.enabled = true;
			transform.FindChild("jumper").GetComponent<BoxCollider>().enabled = true;
			jumper.canJump = false;
			Camera.main.SendMessage("SetPlayer");
		}
	}

	/// <summary>
	/// Each call turns 5% of the remaining angle toward the target, and the weapon is aimed at it
	/// too.
	/// </summary>
	void Aling() {
		if (target != null && !inCar) {
			weaponController.LookAtTarget(target.position);
			Vector3 _dif = target.position - transform.position;
			Quaternion _targetRotation = Quaternion.LookRotation(_dif,transform.up);
			transform.rotation = Quaternion.Slerp(transform.rotation,_targetRotation,0.05f);
		}
	}

	/// <summary>
	/// The pointer bobs 1.5 above the target by ±0.2, with a phase of 5 radians per second.
	/// </summary>
	void UpdateTarget() {
		if (target != null) {
			_pa += Time.deltaTime;
			targetPointer.transform.position = target.position + new Vector3(0,1.5f + Mathf.Sin(_pa * 5f)*0.2f,0);
		} else {
			targetPointer.transform.position = _farFields;
		}
	}

	public void Death() {
		life = 0;
	}

	public void CameraShake() {
		StartCoroutine("Shake");
	}

	/// <summary>
	/// Amplitude starts at 2 and falls by 4 per second, so the shake lasts about half a second.
	/// Vertical jitter is one fifth of horizontal, and the offsets accumulate on the camera
	/// position.
	/// </summary>
	IEnumerator Shake() {
		float _p = 2f;
		while (_p > 0) {
			float _r1 = Random.Range(-0.5f,0.5f)*_p;
			float _r2 = Random.Range(-0.5f,0.5f)*_p*0.2f;
			float _r3 = Random.Range(-0.5f,0.5f)*_p;
			Camera.main.transform.position += new Vector3(_r1,_r2,_r3);
			yield return null;
			_p -= Time.deltaTime * 4f;
		}
		yield return null;
	}

	public void Damage(int minus) {
		life -= minus;
		UpdateLife();
	}

	void AddPoliceWeapon() {
		weaponController.weapons[3].nums += 10;
	}

	/// <summary>
	/// Only hits from Car-tagged colliders above 10 relative speed hurt. Damage is (speed−10)/2,
	/// truncated and capped at 10: 18 gives 4, and 40 gives 10.
	/// </summary>
	void OnCollisionEnter(Collision coll) {
		float _speed = coll.relativeVelocity.magnitude;

		if (coll.collider.tag == ("Car")) {
			if (_speed > 10) {
				int _damage = (int)((_speed-10)/2f);
				if (_damage > 10) {
					_damage = 10;
				}
				Damage(_damage);
			}
		} else {

		}
	}

	/// <summary>
	/// Slot 0's count is not stored, and PlayerPrefs.Save is not called here.
	/// </summary>
	void Save() {
		PlayerPrefs.SetFloat("player_x",transform.position.x);
		PlayerPrefs.SetFloat("player_y",transform.position.y);
		PlayerPrefs.SetFloat("player_z",transform.position.z);
		PlayerPrefs.SetInt("player_life",life);
		PlayerPrefs.SetInt("player_money",_money);
		PlayerPrefs.SetInt("player_w1",weaponController.weapons[1].nums);
		PlayerPrefs.SetInt("player_w2",weaponController.weapons[2].nums);
		PlayerPrefs.SetInt("player_w3",weaponController.weapons[3].nums);
		PlayerPrefs.SetInt("player_w4",weaponController.weapons[4].nums);
		PlayerPrefs.SetInt("player_w5",weaponController.weapons[5].nums);
		PlayerPrefs.SetInt("player_w6",weaponController.weapons[6].nums);
		PlayerPrefs.SetInt("player_w7",weaponController.weapons[7].nums);
	}

	/// <summary>
	/// Missing keys read as 0, so the position defaults to the origin, and life 0 becomes 100.
	/// </summary>
	void Load() {
		transform.position = new Vector3(PlayerPrefs.GetFloat("player_x"),PlayerPrefs.GetFloat("player_y"),PlayerPrefs.GetFloat("player_z"));
		life = PlayerPrefs.GetInt("player_life");
		if (life <= 0) {
			life = 100;
		}

		money = PlayerPrefs.GetInt("player_money");

		weaponController.weapons[1].nums = PlayerPrefs.GetInt("player_w1");
		weaponController.weapons[2].nums = PlayerPrefs.GetInt("player_w2");
		weaponController.weapons[3].nums = PlayerPrefs.GetInt("player_w3");
		weaponController.weapons[4].nums = PlayerPrefs.GetInt("player_w4");
		weaponController.weapons[5].nums = PlayerPrefs.GetInt("player_w5");
		weaponController.weapons[6].nums = PlayerPrefs.GetInt("player_w6");
		weaponController.weapons[7].nums = PlayerPrefs.GetInt("player_w7");
		UpdateMoney();
	}
}
