/*
 * Drives an opponent car below about 40 km/h, choosing a lane from side raycasts at intervals and
 * easing toward it while posing its wheel meshes. It reads game over from the GameControl found by
 * tag in Awake, then cuts torque and brakes all four wheels. Bullets wear down power_ until the
 * car explodes.
 */
using UnityEngine;
using System.Collections;

public class Opponent_AI : MonoBehaviour
{
	public WheelCollider[] wheels_;
	public Transform w_l;
	public Transform w_r;
	
	public bool game_over;
	public float m_torq;
	
	/// <summary>
	/// Seconds between lane decisions; timer_ counts down from it, and a value of zero or less
	/// re-plans every frame.
	/// </summary>
	public float timer_AI;
	private float timer_;

	public GameControl game_control;
	
	public bool Ai_;
	public bool dummy;
	public bool dest_;
	public int power_ = 3;
	
	/// <summary>
	/// des_x, the target lane x, starts at the spawn x, so the car holds its lane until AI first
	/// runs.
	/// </summary>
	private float cur_x;
	private float des_x;

	public GameObject explode;
	
	void Awake ()
	{
		game_control = (GameControl)GameObject.FindGameObjectWithTag("GameController").GetComponent("GameControl");
	}
	
	void Start ()
	{

		if(PlayerPrefs.GetInt("Sound") == 0)
		audio.Play ();
		cur_x = gameObject.transform.position.x;
		des_x = gameObject.transform.position.x;
	}
	
	void Update ()
	{
		if(dest_){
			return;
		}
		float kphVal = rigidbody.velocity.magnitude * 3.6f; 
		if(!game_control.gameOver)
		{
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
			
			// Rigidbody m/s times 3.6 is km/h, so drive torque stops at 40 km/h and speed hovers
			// near there.
			if(kphVal < 40){
				wheels_[0].motorTorque = m_torq;
				wheels_[1].motorTorque = m_torq;
			}else {
				wheels_[0].motorTorque = 0;
				wheels_[1].motorTorque = 0;
			}
			
		}else
		{
			wheels_[0].motorTorque = 0;
			wheels_[1].motorTorque = 0;
			wheels_[0].brakeTorque = 100;
			wheels_[1].brakeTorque = 100;		
			wheels_[2].brakeTorque = 100;
			wheels_[3].brakeTorque = 100;
			if(PlayerPrefs.GetInt("Sound") == 0)
				if(audio.isPlaying)
					audio.Stop ();
		}
	}
	
	public void AI ()
	{
		RaycastHit hit;
		RaycastHit hit1;
		// Rays start one unit above the car's origin and reach 100 units; a side counts as free
		// only when its hit distance exceeds 4.5.
		Physics.Raycast(new Vector3(transform.position.x,transform.position.y + 1,transform.position.z),Vector3.left,out hit1,100);
		Physics.Raycast(new Vector3(transform.position.x,transform.position.y + 1,transform.position.z),Vector3.right,out hit,100);
		bool ch_right = false;
		bool ch_left = false;
		
		if(hit.distance <= 4.5f)
			ch_right = false;
		else
			ch_right = true;
		
		if(hit1.distance <= 4.5f)
			ch_left = false;
		else
			ch_left = true;
		
		// Off-centre beyond 0.75 with the inward side free, the car heads to 0; otherwise
		// Random.Range(0,2) gives 0 or 1, and 1 with a free right picks 3.5, else a free left
		// picks -3.5, else des_x stays. Example: cur_x 3.5 with the left free gives 0.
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
		// Each frame closes Time.deltaTime*0.2 of the remaining gap; at 60 fps and a 3.5 gap that
		// is about 0.012 units per frame.
		float x_val = Mathf.Lerp (gameObject.transform.position.x,des_x,(Time.deltaTime * 0.2f));
		Vector3 temp = gameObject.transform.position;
		temp.x = x_val;
		gameObject.transform.position = temp;
		cur_x = gameObject.transform.position.x;
		
		// A 0.75 dead band around des_x picks the pose: right of the target steers left, left of
		// it steers right, inside it straightens.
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
		
		y_val = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-80,Time.deltaTime);
		temp = gameObject.transform.localEulerAngles;
		temp.y = y_val;
		gameObject.transform.localEulerAngles = temp;
	}
	
	void OnCollisionEnter (Collision obj)
	{
		if(obj.gameObject.tag.Equals("Player"))
		{
			// Hitting the player kills the car's motion, and the race ends 1 s later.
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			StartCoroutine(Hit_Brake());
		}
		
		// power_ counts remaining hits: from 3, two bullets take it to 1 and the third explodes
		// the car; dest_ blocks further counting.
		if(!dest_ && obj.gameObject.tag.Equals("Bullet")){
			if(power_ > 1)
				power_--;
			else
				StartCoroutine(explodeSelf());
		}
	}
	
	void OnTriggerEnter (Collider obj)
	{
		if(!dest_ && obj.gameObject.tag.Equals("Bullet")){
			if(power_ > 1)
				power_--;
			else
				StartCoroutine(explodeSelf());
		}
	}
	
	IEnumerator explodeSelf ()
	{
		// dest_ is set before the yield, so Update stops and hits are ignored at once; the retag
		// comes 0.8 s later.
		gameObject.rigidbody.mass = 50;
		dest_ = true;
		Instantiate(explode,gameObject.transform.position,Quaternion.identity);
		
		yield return new WaitForSeconds(0.8f);
		gameObject.tag = "CarDestroy";
	}
	
	public IEnumerator Hit_Brake()
	{
		yield return new WaitForSeconds(1f);
		game_control.GameOver();
	}
}
