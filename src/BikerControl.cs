/*
 * Aims a rider at enemies and fires a gun. While ik_ is on, each IK pass picks the nearest "Enemy"
 * ahead and points the head and right hand at it. FireGun spends one ammo per shot and hands the
 * current target to each new bullet. GunEnable and GunDisable swap between the held and the
 * pocketed gun object.
 */
using UnityEngine;

[System.Serializable]
public class BikerControl : MonoBehaviour {
	public GameObject gun_inhand;
	public GameObject gun_pocket;
	public bool ik_;	// whether to use the IK LookAt functionality or not
	public GameObject target_obj; 	// an object the character will rotate towards if ik_ is true
	public GameObject target_rotation;	//an object to approximate the target_obj's rotation
	public Animator animator;
	public GameObject bullet;
	public GameObject bullet_point;
	public int ammo_count;
	// Use this for initialization
	void Start () {

	}

	// Callback to set the IK   
	public void IKEnable(){	
		// Each call flips ik_.
		if( !ik_ )
			ik_ = true;
		else
			ik_ = false;
	}
	
	void OnAnimatorIK() {
		if(animator) {
			if(ik_) {
				// The target is re-picked on every IK pass, so FireGun uses whatever was chosen
				// most recently.
				target_obj = GetTarget();
				
				if(target_obj != null) {
					animator.SetLookAtWeight( 1 );
					animator.SetLookAtPosition( target_obj.transform.position );
				}
				
				if(target_obj != null) {
					// Setting the rotation
					Vector3 targetPos = new Vector3(target_obj.transform.position.x, target_obj.transform.position.y + 1.2f, target_obj.transform.position.z);
					target_rotation.transform.LookAt(targetPos);     					
					// Setting the position and rotation weights
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1); 					
					// Setting the position and rotation
					animator.SetIKPosition(AvatarIKGoal.RightHand,targetPos); 
					animator.SetIKRotation(AvatarIKGoal.RightHand,target_rotation.transform.rotation);  
				}
			} else {
				// With IK off, the weights drop to 0 and the head and hand return to pure
				// animation.
				animator.SetIKPositionWeight( AvatarIKGoal.RightHand, 0 );
				animator.SetIKRotationWeight( AvatarIKGoal.RightHand, 0 );
				animator.SetLookAtWeight( 0 );
			}
		}
	}
	
	/// <summary>
	/// Compares squared distances, which avoids a square root. It only accepts enemies whose z is
	/// at most 2 units behind this object's z; at z=10, an enemy at z=9 qualifies and one at z=7.5
	/// doesn't. It returns null when nothing qualifies.
	/// </summary>
	public GameObject GetTarget() {
		GameObject[] enemy_target = null;
		enemy_target = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject tMin = null;
		float minDist = Mathf.Infinity;
		Vector3 currentPos = transform.position;
		foreach (GameObject t in enemy_target) {
			Vector3 diff = t.transform.position - currentPos;
			float curDist = diff.sqrMagnitude;
			
			if (curDist < minDist) {
				if(t.transform.position.z > gameObject.transform.position.z - 2){
					tMin = t;
					minDist = curDist;
				}
			}
		}
		return tMin;
	}

	// Update is called once per frame
	void Update () {
		// The position is pinned only in the "Blend Tree" and "Nitro" states; in any other state
		// the animation may move the object.
		if(!animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Blend Tree") && !animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Nitro"))
			return;
		// Resets the local position to (0,0,0), keeping the rider on its parent's origin.
		Vector3 localPos = gameObject.transform.localPosition;
		localPos.x = 0;
		localPos.y = 0;
		localPos.z = 0;
		gameObject.transform.localPosition = localPos;
	}
	
	void LateUpdate () {
	}

	public void GunEnable(){
		gun_inhand.SetActive (true);
		gun_pocket.SetActive (false);
	}

	public void GunDisable(){
		gun_inhand.SetActive (false);
		gun_pocket.SetActive (true);
	}

	void FireGun(){
		Debug.Log ("Thuss Thuss");
		// With no ammo nothing happens, not even a sound.
		if (ammo_count > 0) {
			ammo_count -= 1;
			
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
				audio.Play();
			if (target_obj != null) {
				// Only bullets fired while a target exists receive the SelectTarget message with
				// that target's transform.
				GameObject bullt = (GameObject) Instantiate (bullet, bullet_point.transform.position, bullet_point.transform.rotation);
				bullt.transform.parent = null;
				bullt.SendMessage ("SelectTarget", target_obj.transform);
			} else {
				GameObject bullt = (GameObject) Instantiate (bullet, bullet_point.transform.position, bullet_point.transform.rotation);
				bullt.transform.parent = null;
			}
		}
	}
}
