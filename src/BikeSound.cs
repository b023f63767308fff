using UnityEngine;

[System.Serializable]
public class BikeSound : MonoBehaviour {
	public AudioClip eng_start;
	public AudioClip eng_drive;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
