/*
 * Every time seconds, after a one-second delay, clones the next cars entry at this object's
 * position and rotation, wrapping to 0.
 */
using UnityEngine;

public class MainMenuSpawn : MonoBehaviour 
{
	public GameObject[] cars, Bikes;
	
	public float time = 1;
	public int index;

	void Start () 
	{
		InvokeRepeating("sapwn_obj", 1, time);
	}
	
	void Update () 
	{
	
	}
	
	void sapwn_obj ()
	{
		if(index < cars.Length - 1)
			index = index + 1;
		else
			index = 0;
			
		Instantiate(cars[index], gameObject.transform.position, gameObject.transform.rotation);
	}
}
