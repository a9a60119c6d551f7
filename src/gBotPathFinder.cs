/*
 * Links 89 waypoints named by index into a closed loop. Every seven seconds it spawns bots at some
 * points 50 to 100 units from the player.
 */
using UnityEngine;
using System.Collections;

public class gBotPathFinder : MonoBehaviour {

	public Transform[] points;

	public GameObject[] bots;

	private float _s;

	private void Start()
	{
		int num = 89;
		for(int i = 1; i < num; i++) 
		{
			GameObject.Find("001 (" + i + ")").GetComponent<gBotPath>().next = GameObject.Find("001 (" + (i + 1) + ")").transform;
		}
		GameObject.Find("001 (" + num + ")").GetComponent<gBotPath>().next = GameObject.Find("001 (" + 1 + ")").transform;
		for(int j = 1; j <= num; j++) 
		{
			// points needs at least 89 slots.
			this.points[j - 1] = GameObject.Find("001 (" + j + ")").transform;
		}
	}

	private void Update()
	{
		if(this._s > 7f) 
		{
			this._s = 0f;
			StartCoroutine("CreateBots");
		}
		else 
		{
			this._s += Time.deltaTime;
		}
	}

	private IEnumerator CreateBots()
	{
		int ln = this.points.Length;
		float d = 0f;
		int i = 0;
		while(i < ln) 
		{
			// Yields a frame before every fifth point, so one pass spreads over 18 frames.
			if(i % 5 == 0) 
			{
				yield return null;
			}
			// Each point has a one in three chance.
			if(UnityEngine.Random.Range(0, 3) == 1) 
			{
				d = Vector3.Distance(MyGlob.Instance.player.position, this.points[i].position);
				if(d > 50f && d < 100f) 
				{
					Vector3 pos = this.points[i].position;
					Instantiate(this.bots[UnityEngine.Random.Range(0, this.bots.Length)], pos, Quaternion.identity);
				}
			}
			i++;
		}
		yield return null;
	}
}
