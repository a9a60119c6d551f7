using UnityEngine;

/// <summary>
/// Explodes when its life timer runs out, or on first contact when expOnTouch is set.
/// </summary>
public class gGranade : MonoBehaviour {
	public bool			expOnTouch;
	public float		life;
	public GameObject	expl;
	public GameObject	fx;

	void Update () {
		life -= Time.deltaTime;
		if (life < 0) {
			Explode();
		}
	}

	void Explode() {
		Instantiate(expl,transform.position,transform.rotation);
		if (fx != null) {
			// Spawns 5 to 9 effect copies; the upper bound of int Random.Range is exclusive.
			int _fxNums = Random.Range(5,10);
			for (int i=0;i<_fxNums;i++) {
				Instantiate(fx,transform.position,Quaternion.identity);
			}
		}
		Destroy(gameObject);
		// Destroy waits for the frame's end; until then neither a touch nor the timer explodes it again.
		expOnTouch = false;
		enabled = false;
	}

	void OnCollisionEnter () {
		if (expOnTouch) {
			Explode();
		}
	}
}
