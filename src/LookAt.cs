using UnityEngine;

public class LookAt : MonoBehaviour {

	public Transform target;
    public int maxCount;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While reachCount is below maxCount, it re-targets each frame to whichever object
		// currently has the "destination" tag.
		if (GamePlay.reachCount < maxCount)
			{
				target = GameObject.FindGameObjectWithTag ("destination").transform;
			}


		if (target)
		{
			transform.LookAt (target.transform);	
		}
	}
}
