/*
 * Extends the road ahead of the camera. Once the main camera comes within 20 units of init_.z, it
 * advances init_.z by inc_ and spawns one road_ there; bool_ limits this to a single spawn. The
 * spawner then destroys itself after the camera passes 100 units beyond.
 */
using UnityEngine;

[System.Serializable]
public class CreatRoad : MonoBehaviour {
	public GameObject road_;
	public Vector3 init_;
	public float next_pos;
	public float inc_ = 23.44677f;
	public GameObject cam_;
	public bool bool_;
	// Use this for initialization
	void Start () {		
		cam_ = GameObject.FindWithTag ("MainCamera");
		bool_ = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Example: with init_.z=0, the spawn happens at z=23.44677 once the camera passes z=-20,
		// and the spawner is removed after the camera passes z≈123.4.
		if(cam_.transform.position.z > init_.z - 20){
			if(!bool_){
				bool_ = true;
				init_.z += inc_;
				Instantiate(road_, new Vector3(init_.x, init_.y, init_.z), Quaternion.identity);
			}
		}
		if(cam_.transform.position.z > init_.z + 100)
			Destroy(gameObject);
	}
}
