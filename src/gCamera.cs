using UnityEngine;

/// <summary>
/// Main camera: follows the player from behind and above, a taken helicopter from farther off, nothing after death.
/// </summary>
public class gCamera : MonoBehaviour {
	public gCharacter	player;
	public float		dist = 6f;
	public float		height = 3f;
	Transform			_target;
	float				_far;

	void Start () {
		SetPlayer();
	}

	void SetPlayer () {
		_target = player.transform;
		_far = 1f;
	}

	void SetHeli () {
		_target = player.carTransform;
		_far = 3f;
	}

	void SetDeath () {
		_target = null;
	}

	// Follows in Update, so coroutines such as CameraShake move it after and their offsets show.
	void Update () {
		if (_target != null) {
			transform.position = _target.position - _target.forward*dist*_far + new Vector3(0,height*_far,0);
			transform.LookAt(_target.position);
		}
	}
}
