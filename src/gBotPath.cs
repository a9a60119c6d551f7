/*
 * Points any bot entering this trigger toward the next waypoint.
 */
using UnityEngine;

public class gBotPath : MonoBehaviour {

	public Transform next;

	private void OnTriggerEnter(Collider coll)
	{
		if(coll.tag == "Bot") 
		{
			coll.GetComponent<gBotCharacter>().target = next.position;
		}
	}
}
