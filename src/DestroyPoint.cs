/*
 * Removes its own object once it falls more than distance behind the selected bike along z. The
 * bike is found through GameControl.bikes_, using the Bike_Num pref.
 */
using UnityEngine;

[System.Serializable]
public class DestroyPoint : MonoBehaviour {
	public GameObject player;
	public float distance;
	public GameControl gameControl;
	// Use this for initialization
	void Start () {
		gameControl = (GameControl)GameObject.FindWithTag("GameController").GetComponent("GameControl");
		player = gameControl.bikes_[PlayerPrefs.GetInt("Bike_Num", 0)];
	}
	
	// Update is called once per frame
	void Update () {
		// Example: with distance 30 and the bike at z=100, this object is destroyed once its z
		// drops below 70.
		if(player != null)
			if(gameObject.transform.position.z < player.transform.position.z - distance)
				Destroy(gameObject);
	}
}
