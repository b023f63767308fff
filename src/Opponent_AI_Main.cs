/*
 * Drives a car below 120 km/h, picking a lane from side raycasts at intervals and easing toward it
 * while posing its wheel meshes; it has no braking or game-over path.
 */
using UnityEngine;
using System.Collections;

public class Opponent_AI_Main : MonoBehaviour 
{
	public WheelCollider[] wheels_;
	public Transform w_l;
	public Transform w_r;
	
	public bool game_over;
	public float m_torq;
	
	public float timer_AI;
	/// <summary>
	/// timer_ is public, so a positive starting value delays the first lane decision.
	/// </summary>
	public float timer_;

	
	public bool Ai_;
	
	private float cur_x;
	private float des_x;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
		
		cur_x = gameObject.transform.position.x;
		des_x = gameObject.transform.position.x;
	}
	
	void Update ()
	{
		float kphVal = rigidbody.velocity.magnitude * 3.6f; 
			// The timer only ticks while Ai_ is set.
			if (Ai_)
			{
				if(timer_ <= 0)
				{
					timer_ = timer_AI;
					AI ();
				}else
				{
					timer_ -= Time.deltaTime;
				}
			}
			LineChange ();
			
			// Rigidbody m/s times 3.6 is km/h; torque goes to the first two wheels only below 120.
			if(kphVal < 120){
				wheels_[0].motorTorque = m_torq;
				wheels_[1].motorTorque = m_torq;
			}else {
				wheels_[0].motorTorque = 0;
				wheels_[1].motorTorque = 0;
			}
	}
	
	public void AI ()
	{
		RaycastHit hit;
		RaycastHit hit1;
		Physics.Raycast(new Vector3(transform.position.x,transform.position.y + 1,transform.position.z),Vector3.left,out hit1,100);
		Physics.Raycast(new Vector3(transform.position.x,transform.position.y + 1,transform.position.z),Vector3.right,out hit,100);
		bool ch_right = false;
		bool ch_left = false;
		
		// A side is free only when its ray hit lies beyond 4.5 units.
		if(hit.distance <= 4.5f)
			ch_right = false;
		else
			ch_right = true;
		
		if(hit1.distance <= 4.5f)
			ch_left = false;
		else
			ch_left = true;
		
		// Off-centre beyond 0.75 with the inward side free returns to 0; otherwise a coin flip
		// favours 3.5 when the right is free, then -3.5 when the left is, else des_x is unchanged.
		if(cur_x > 0.75f && ch_left)
			des_x = 0;
		else if(cur_x < -0.75f && ch_right)
			des_x = 0;
		else
		{
			int e = Random.Range(0,2);
			if(e > 0 && ch_right)
				des_x = 3.5f;
			else if(ch_left)
				des_x = -3.5f;
		}
	}
	
	public void LineChange ()
	{
		// Moves Time.deltaTime*0.2 of the remaining gap per frame, about 0.012 units at 60 fps for
		// a 3.5 gap.
		float x_val = Mathf.Lerp (gameObject.transform.position.x,des_x,(Time.deltaTime * 0.2f));
		Vector3 temp = gameObject.transform.position;
		temp.x = x_val;
		gameObject.transform.position = temp;
		cur_x = gameObject.transform.position.x;
		
		// Outside a 0.75 dead band the car steers toward des_x, otherwise it straightens.
		if(cur_x > des_x + 0.75f)
			LineChangeleft ();
		else if(cur_x < des_x - 0.75f)
			LineChangeright ();
		else
			StraightLine ();
	}
	
	public void StraightLine ()
	{
		float y_val = Mathf.LerpAngle(w_l.localEulerAngles.y,0,Time.deltaTime * 4);
		Vector3 temp = w_l.localEulerAngles;
		temp.y = y_val;
		w_l.localEulerAngles = temp;
		
		y_val = Mathf.LerpAngle(w_r.localEulerAngles.y,0,Time.deltaTime * 4);
		temp = w_r.localEulerAngles;
		temp.y = y_val;
		w_r.localEulerAngles = temp;
		
		// -90 is the straight-ahead yaw; pitch and roll are then zeroed to keep the car upright.
		y_val = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-90,Time.deltaTime * 2);
		temp = gameObject.transform.localEulerAngles;
		temp.y = y_val;
		gameObject.transform.localEulerAngles = temp;
		temp = gameObject.transform.eulerAngles;
		temp.x = 0;
		gameObject.transform.eulerAngles = temp;
		
		temp = gameObject.transform.eulerAngles;
		temp.z = 0;
		gameObject.transform.eulerAngles = temp;
	}
	
	public void LineChangeleft ()
	{
		float y_val = Mathf.LerpAngle(w_l.localEulerAngles.y,-30,Time.deltaTime * 2);
		Vector3 temp = w_l.localEulerAngles;
		temp.y = y_val;
		w_l.localEulerAngles = temp;
		
		y_val = Mathf.LerpAngle(w_r.localEulerAngles.y,-30,Time.deltaTime * 2);
		temp = w_r.localEulerAngles;
		temp.y = y_val;
		w_r.localEulerAngles = temp;
		
		// Left pose: wheels toward -30 and body toward -100, ten degrees past straight.
		y_val = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-100,Time.deltaTime);
		temp = gameObject.transform.localEulerAngles;
		temp.y = y_val;
		gameObject.transform.localEulerAngles = temp;
	}
	
	public void LineChangeright ()
	{
		float y_val = Mathf.LerpAngle(w_l.localEulerAngles.y,30,Time.deltaTime);
		Vector3 temp = w_l.localEulerAngles;
		temp.y = y_val;
		w_l.localEulerAngles = temp;
		
		y_val = Mathf.LerpAngle(w_r.localEulerAngles.y,30,Time.deltaTime);
		temp = w_r.localEulerAngles;
		temp.y = y_val;
		w_r.localEulerAngles = temp;
		
		// Right pose mirrors it at 30 and -80, with its wheels turning at half the left rate.
		y_val = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-80,Time.deltaTime);
		temp = gameObject.transform.localEulerAngles;
		temp.y = y_val;
		gameObject.transform.localEulerAngles = temp;
	}
	
	void OnCollisionEnter (Collision obj)
	{
		if(obj.gameObject.tag.Equals("Player"))
		{
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			StartCoroutine(Hit_Brake());
		}
	}
	
	public IEnumerator Hit_Brake()
	{
		yield return new WaitForSeconds(1f);
		game_over = true;
	}
}
