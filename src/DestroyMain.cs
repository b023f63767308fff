using UnityEngine;

[System.Serializable]
public class DestroyMain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.transform.tag.Equals("Hurdle"))
			Destroy(col.gameObject);
	}
}
