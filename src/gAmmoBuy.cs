/*
 * Ammo pickup that spins while the player is within 50 units. When a Hero-tagged collider enters
 * and the player has enough money, it charges price and adds num rounds to weapon slot id.
 */
using UnityEngine;
using UnityEngine.UI;

public class gAmmoBuy : MonoBehaviour
{
	public gCharacter playerChar;

	public int price;

	public string nameW;

	public int num;

	public int id;
	
	private float _time = 0f;
	
	private bool isNear;
	
	private void Update()
	{
		if(this._time > 0f) 
		{
			this._time -= Time.deltaTime;
		}
		
		// Player distance is checked only every 300 frames, and isNear keeps its last value in
		// between.
		if(Time.frameCount % 300 == 0) 
		{
			if(Vector3.Distance(base.transform.position, this.playerChar.transform.position) < 50.0f) 
			{
				this.isNear = true;
			}
			else 
			{
				this.isNear = false;
			}
		}
		
		if(this.isNear) 
		{
			base.transform.Rotate(0f, Time.deltaTime * 100.0f, 0f);
		}
	}
	
	private void OnTriggerEnter(Collider coll)
	{
		if(coll.tag == "Hero" && playerChar.money >= price) 
		{
			this.playerChar.money -= this.price;
			// id must be a valid index into the weapon list, and each new entry buys again.
			this.playerChar.weaponController.weapons[this.id].nums += this.num;
			this._time = 1.5f;
			MyGlob.Instance.sndTAKE();
			Debug.Log("buy " + nameW);
			Camera.main.SendMessage("AddMission4Counter");
		}
	}
}
