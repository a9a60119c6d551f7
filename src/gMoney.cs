/*
 * Pickup that bobs and spins around its start position. When a Hero-tagged collider enters, it
 * adds money to the player, plays a sound and destroys itself. isChanged pickups are recorded in
 * MyGlob's keys and removed at start once taken. With hasLife set, they vanish after life seconds,
 * since _a grows 3 per second.
 */
using UnityEngine;

public class gMoney : MonoBehaviour {
	public int 		money;
	public bool 	hasLife;
	public float	life;
	float			_a;
	Vector3			pos;
	public bool		isChanged;

	void Start () {
		pos = transform.position;
		if (isChanged && MyGlob.Instance.GetKey(gameObject) > 0) {
			Destroy(gameObject);
		}
	}

	void Update () {
		_a += Time.deltaTime * 3f;
		transform.position = pos + new Vector3(0,0.2f*Mathf.Sin(_a),0);
		transform.Rotate(0,Time.deltaTime*50f,0);
		if (hasLife) {
			if (_a > life*3f) {
				Destroy(gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider coll) {
		if (coll.tag == "Hero") {
			if (isChanged) {
				MyGlob.Instance.SetKey(gameObject,1);
				MyGlob.Instance.CheckMoneyPacks();
			}

			MyGlob.Instance.player.GetComponent<gCharacter>().money += money;
			MyGlob.Instance.sndTAKE();
			Destroy(gameObject);
		}
	}
}
