using UnityEngine;

/// <summary>
/// The rider's bullet: flies at speed toward the target that FireGun selects, or straight along its
/// facing without one.
/// </summary>
[System.Serializable]
public class Bullet : MonoBehaviour {
	public float speed;
	public Transform target;

	public void SelectTarget(Transform obj){
		target = obj;
	}

	void Update () {
		if(target != null)
			transform.LookAt(target);
		transform.position = transform.position + transform.rotation * Vector3.forward * speed * Time.deltaTime;
	}
}
