using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameControl : MonoBehaviour
{
	public bool gameOver;
	public GameObject[] bikes_;
	public SmoothFollow cam_;
	public bool pause_;
	private int Swidth = 1280; // Keep this
	private int Sheight = 800;// Keep this
	public Texture pause_bg;
	public Texture gameover_bg;
	public GUIStyle pause_btn;
	public GUIStyle cash_;
	public GUIStyle menu_btn;
	public GUIStyle retry_btn;
	public GUIStyle resume_btn;
	public GUIStyle yes_btn;
	public GUIStyle no_btn;

	public GameObject objsound_;
	
	public GUIStyle textStyle;
	public GUIStyle text_Style;
	
	private bool play_signin;
	public string en_ = "null";
	public bool hit_bol;

	public void Start ()
	{
		if(Time.timeScale == 0)
			Time.timeScale = 1;		
		
		AdsManager.ShowBanner ();
		AdsManager.ShowAdmobInterstitial ();
		
		bikes_[PlayerPrefs.GetInt("Bike_Num",0)].active = true;
		if (PlayerPrefs.GetInt ("Sound", 0) == 0)
			objsound_.audio.Play ();

		cam_.target = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform;
	}

	public void Update(){
		if (Input.GetKeyDown (KeyCode.Escape))
		if(!pause_ && !gameOver)
		{
			print("Calling Unity At Pause...");
			PlayerPrefs.SetInt("CallUnity",1);
			pause_ = true;
			Time.timeScale = 0;
		}else if(pause_){		pause_ = false; Time.timeScale = 1;}
	}
	
	public void GameOver()
	{
		gameOver = true;
		float distance = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform.position.z / 200;
		if(distance > PlayerPrefs.GetFloat("HighScore", 0))
			PlayerPrefs.SetFloat("HighScore", distance);
	}
	
	public void OnGUI()
	{
		AutoResize(Swidth, Sheight);
		if(!pause_ && !gameOver && !hit_bol)
		{
			GUI.Label(new Rect(Swidth - 268,60,268,90),string.Empty + PlayerPrefs.GetInt("Cash",0),cash_);

			if(GUI.Button(new Rect(Swidth - 72 - 10, 160, 72, 70),string.Empty, pause_btn))
			{
				print ("Calling Ad at Pause...");
				PlayerPrefs.SetInt("CallUnity",1);
				pause_ = true;
				Time.timeScale = 0;
			}
		}
	
		if(pause_)
			PausePopUp();
	
		if(gameOver)
		{
			if (ad_bool == false) {
				ad_bool = true;
			print ("Calling Interstitial at Failed>>>>.");
			PlayerPrefs.SetString("ShowAdmobInterstitial","Yes");
			}
			GameOver_popup();
		}
	}

	private bool ad_bool;
	
	public IEnumerator Load_level (int i)
	{
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel(i);
	}
	
	public void PausePopUp ()
	{ 
		GUI.DrawTexture(new Rect(0,0,Swidth,Sheight),pause_bg);
		if(GUI.Button(new Rect(Swidth * 0.68f,Sheight * 0.49f,Swidth * 0.24f,Sheight * 0.14f),string.Empty,menu_btn))
		{
			showLoadingLevels();
			Time.timeScale = 1;
			StartCoroutine(Load_level(0));
			
			if(PlayerPrefs.GetInt("SendAnalytics") == 0)
			{
				gameObject.SendMessage("ButtonPressed","Pause Menu Btn");
				
				if(PlayerPrefs.GetInt("MenuAdCheck") % 2 == 0)
				{
					print("Lading Interstitial ad for menu...");
					AdsManager.ShowAdmobInterstitialSecond();
				}
			}
		}
		
		if(GUI.Button(new Rect(Swidth * 0.09f,Sheight * 0.49f,Swidth * 0.24f,Sheight * 0.14f), string.Empty, retry_btn))
		{
			showLoadingLevels();
			Time.timeScale = 1;
			StartCoroutine(Load_level(2));
			
				if(PlayerPrefs.GetInt("SendAnalytics") == 0)
				gameObject.SendMessage("ButtonPressed","Pause Retry Btn");
		}
		
		if(GUI.Button(new Rect(Swidth * 0.39f,Sheight * 0.49f,Swidth * 0.24f,Sheight * 0.14f),string.Empty,resume_btn))
		{
			Time.timeScale = 1;
			pause_ = false;
			
			if(PlayerPrefs.GetInt("SendAnalytics") == 0)
				gameObject.SendMessage("ButtonPressed","Pause Resume Btn");
		}
	}
	
	public void GameOver_popup ()
	{
		GUI.DrawTexture(new Rect(0,0,Swidth,Sheight),gameover_bg);
		float distance;
		distance = bikes_[PlayerPrefs.GetInt("Bike_Num",0)].transform.position.z / 200;
		
		GUI.Label(new Rect(Swidth / 2,Sheight * 0.335f,300,100),string.Empty + PlayerPrefs.GetFloat("HighScore", 0).ToString("F0") +" km",textStyle);
		GUI.Label(new Rect(Swidth / 2,Sheight * 0.435f,300,100),string.Empty + distance.ToString("F0") +" km",textStyle);
		if(GUI.Button(new Rect(Swidth * 0.20f,Sheight * 0.64f,Swidth * 0.24f,Sheight * 0.11f), string.Empty, retry_btn))
		{
			showLoadingLevels();
			StartCoroutine(Load_level(2));
			
				if(PlayerPrefs.GetInt("SendAnalytics") == 0)
				gameObject.SendMessage("ButtonPressed","GameOver Retry Btn");
		}
		
		if(GUI.Button(new Rect(Swidth * 0.55f,Sheight * 0.64f,Swidth * 0.24f,Sheight * 0.11f),string.Empty,menu_btn))
		{
			showLoadingLevels();
			StartCoroutine(Load_level(0));
			
			if(PlayerPrefs.GetInt("SendAnalytics") == 0)
			{
				gameObject.SendMessage("ButtonPressed","GameOver Menu Btn");
			
				if(PlayerPrefs.GetInt("MenuAdCheck") % 2 == 0)
				{
					print("Lading Interstitial ad for menu...");
					AdsManager.ShowAdmobInterstitialSecond();
				}
			}
		}
	}
	
	public static void AutoResize(int screenWidth, int screenHeight)
	{	
    	Vector2 resizeRatio = new Vector2((float)Screen.width / screenWidth, (float)Screen.height / screenHeight);
   		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1));    
	}

	public void showLoadingLevels()
	{
		#if UNITY_ANDROID
			Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Small);
			Handheld.StartActivityIndicator ();
		#endif
	}
}
