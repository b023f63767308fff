/*
 * Runs a bike-selection screen with Unity's immediate-mode GUI. The left and right arrows cycle
 * through the biker_ models, sliding the current bike out and the next one in with iTween, and the
 * chosen index is kept in PlayerPrefs under "Bike_Num". Ownership is stored per bike as a
 * "BikeLock"+index flag and the balance as "Cash". A locked bike shows a Buy button that deducts
 * price_ when the player has enough cash, and an owned bike shows Play. Play, Back and Escape each
 * show the native activity indicator and start a coroutine that loads a scene after one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BikeSelect : MonoBehaviour {
	/// <summary>
	/// biker_, title_locked, title_unlocked and price_ are all indexed by Bike_Num, so each needs
	/// at least biker_.Length entries.
	/// </summary>
	public GameObject[] biker_;
	public GUIStyle left_;
	public GUIStyle right_;
	public GUIStyle back_;
	public GUIStyle play_;
	public GUIStyle buy_;
	public GUIStyle cash_;
	public Texture title_;
	public Texture[] title_locked;
	public Texture[] title_unlocked;
	public Texture loading_;
	public bool load_;
	public int[] price_;
	/// <summary>
	/// pos_ is the centre showcase spot; pos_1 (x=10) and pos_2 (x=-10) are the side spots that
	/// bikes slide out to or enter from.
	/// </summary>
	public Vector3 pos_=new Vector3(0.4f,1,-7);
	public Vector3 pos_1=new Vector3(10,1,-7);
	public Vector3 pos_2=new Vector3(-10,1,-7);
	public GameObject objsound_;
	public AudioClip sound_clip;
	public AudioClip purchase_sound;
	public AudioClip selectBike_;
	public AudioClip buzz_;
	/// <summary>
	/// Reference resolution: every GUI rect in OnGUI is written in these units and AutoResize
	/// scales them to the real screen.
	/// </summary>
	public int Swidth=1280;
	public int Sheight=800;
	// Use this for initialization
	void Start () {
		Handheld.StopActivityIndicator ();
		PlayerPrefs.SetInt ("PlaybtnPress", 0);

		// Counts visits to this screen; Back and Escape show the interstitial only when the count
		// is even, so on every second visit.
		PlayerPrefs.SetInt ("MenuAdCheck", PlayerPrefs.GetInt ("MenuAdCheck") + 1);
		print ("Hiding Banner at Level Select...");
		AdsManager.HideBanner ();
		StartCoroutine(WaitAndPrint(2.0f));
		// Selection restarts at bike 0 on each visit, and bike 0 is marked owned so there is
		// always a playable bike.
		PlayerPrefs.SetInt ("Bike_Num", 0);
		PlayerPrefs.SetInt("BikeLock"+0, 1);
		
		// Throughout the class a "Sound" pref of 0 (also the default when unset) means sound is
		// on.
		if(PlayerPrefs.GetInt("Sound", 0) == 0)
			objsound_.audio.Play ();
		// Only the bike at index 0 moves in, sliding from wherever it sits to pos_ over 4 seconds.
		iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);

		StartCoroutine (soundPlay ());

		if (PlayerPrefs.GetInt ("SendAnalytics", 0) == 0)
			gameObject.SendMessage("ChangeScreen");
	}

	/// <summary>
	/// Plays selectBike_ one second after the screen opens, and only when sound is on.
	/// </summary>
	IEnumerator soundPlay()
	{
		if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
			yield return new WaitForSeconds(1);
			audio.clip = selectBike_;
			audio.Play ();
		} 
	}

	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		print("WaitAndPrint "+Time.time);
	}

	void  Update (){
		// Escape does the same as the Back button: an analytics event, the every-second-visit ad,
		// then a return to scene 0.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if (PlayerPrefs.GetInt ("SendAnalytics", 0) == 0){
				gameObject.SendMessage ("ButtonPressed", "Back To Main");
				
				if (PlayerPrefs.GetInt ("MenuAdCheck") % 2 == 0) {
					print ("Lading Interstitial ad for menu...");
					AdsManager.ShowAdmobInterstitialSecond ();
				}
			}
			StartCoroutine(loadPre ());
			showLoadingLevels ();
		}
	}
	
	void  OnGUI (){
		// This must run before any GUI call so that rects use reference units; for example, a
		// 1920x1200 screen gives a scale of 1.5 on both axes.
		AutoResize(Swidth, Sheight);
		// Once Play sets load_, every control is hidden and only the loading texture is drawn, so
		// Play can't be pressed twice.
		if(load_)
			GUI.DrawTexture(new Rect(Swidth / 2 - loading_.width / 2, Sheight - loading_.height - 20, loading_.width, loading_.height), loading_);
		else{
			// The left arrow is hidden on the first bike and the right arrow on the last, so
			// Bike_Num stays within 0..biker_.Length-1.
			if(PlayerPrefs.GetInt("Bike_Num", 0) != 0)
				if(GUI.Button(new Rect(Swidth * 0.05f, Sheight * 0.44f, Swidth * 0.06f, Sheight * 0.12f), string.Empty, left_)){
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						audio.clip = sound_clip;
						audio.Play ();
					}
					// Example: going left from bike 2, bike 2 slides to x=10, the index becomes 1,
					// and bike 1 is snapped to x=-10 and then slides to the centre.
					iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_1, 4);
					PlayerPrefs.SetInt("Bike_Num", PlayerPrefs.GetInt("Bike_Num", 0) - 1);
					biker_[PlayerPrefs.GetInt("Bike_Num", 0)].transform.position = pos_2;
					iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);
				}
			if(PlayerPrefs.GetInt("Bike_Num", 0) < biker_.Length - 1)
				if(GUI.Button(new Rect(Swidth * 0.89f, Sheight * 0.44f, Swidth * 0.06f, Sheight * 0.12f), string.Empty, right_)){
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						audio.clip = sound_clip;
						audio.Play ();
					}
					// This mirrors the left arrow: the current bike leaves toward x=-10 and the
					// next one enters from x=10.
					iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_2, 4);
					PlayerPrefs.SetInt("Bike_Num", PlayerPrefs.GetInt("Bike_Num", 0) + 1);
					biker_[PlayerPrefs.GetInt("Bike_Num", 0)].transform.position = pos_1;
					iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);
				}
			
			// The cash label is 223x67 and sits 10 units from the right edge.
			GUI.Label(new Rect(Swidth - 223 - 10, 60, 223, 67), string.Empty + PlayerPrefs.GetInt("Cash", 0), cash_);	
			// An unset lock key defaults to 0, which means locked.
			if(PlayerPrefs.GetInt("BikeLock"+PlayerPrefs.GetInt("Bike_Num", 0), 0) == 0){
				GUI.DrawTexture(new Rect(Swidth / 2 - title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].width / 2, 70, title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].width, title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].height), title_locked[PlayerPrefs.GetInt("Bike_Num", 0)]);
				if(GUI.Button(new Rect(Swidth * 0.82f, Sheight * 0.88f, Swidth * 0.16f, Sheight * 0.1f), string.Empty, buy_)){
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						audio.clip = purchase_sound;
						audio.Play ();
					}
					// Cash equal to the price is enough, e.g. price 500 with 500 cash buys the bike.
					if(price_[PlayerPrefs.GetInt("Bike_Num", 0)] <= PlayerPrefs.GetInt("Cash", 0)){
						if(PlayerPrefs.GetInt("Sound", 0) == 0){
							audio.clip = purchase_sound;
							audio.Play ();
						}
						// Example: 1200 cash and a 500 price leave 700. Marking the bike owned
						// makes the next OnGUI pass draw Play instead of Buy.
						PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) - price_[PlayerPrefs.GetInt("Bike_Num", 0)]);
						PlayerPrefs.SetInt("BikeLock"+PlayerPrefs.GetInt("Bike_Num", 0), 1);
					} else {
						// Not enough cash: the buzz_ sound plays and nothing else changes.
						if(PlayerPrefs.GetInt("Sound", 0) == 0){
							audio.clip = buzz_;
							audio.Play ();
						}
					}
					// The "Buy" event is sent whether or not the purchase went through.
					if (PlayerPrefs.GetInt ("SendAnalytics", 0) == 0)
						gameObject.SendMessage("ButtonPressed", "Buy");
				}
			} else {
				GUI.DrawTexture(new Rect(Swidth / 2 - title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].width / 2, 70, title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].width, title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].height), title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)]);
				if(GUI.Button(new Rect(Swidth * 0.82f, Sheight * 0.88f, Swidth * 0.16f, Sheight * 0.1f), string.Empty, play_)){
					PlayerPrefs.SetInt ("PlaybtnPress", 1);
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						audio.clip= sound_clip;
						audio.Play ();
					}
					load_ = true;
					if (PlayerPrefs.GetInt ("SendAnalytics", 0) == 0)
						gameObject.SendMessage ("ButtonPressed", "Play Button");
					print("Showing interstitial ad at level select play button ......");
					// This is only stored in PlayerPrefs; this class never reads it back.
					PlayerPrefs.SetString ("ShowAdmobInterstitial", "Yes");
					showLoadingLevels();
					StartCoroutine(loadNext());
				}
			}
			// The Back button sits at 0.03–0.19 of the width and Buy/Play at 0.82–0.98, leaving
			// the middle strip for title_.
			if(GUI.Button(new Rect(Swidth * 0.03f, Sheight * 0.88f, Swidth * 0.16f, Sheight * 0.1f), string.Empty, back_)){
				showLoadingLevels();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					audio.clip= sound_clip;
					audio.Play ();
				}
				if (PlayerPrefs.GetInt ("SendAnalytics", 0) == 0){
					gameObject.SendMessage ("ButtonPressed", "Back To Main");
				
					if (PlayerPrefs.GetInt ("MenuAdCheck") % 2 == 0) {
						print ("Lading Interstitial ad for menu...");
						AdsManager.ShowAdmobInterstitialSecond ();
					}
				}
				StartCoroutine(loadPre ());
			}
			GUI.DrawTexture(new Rect(Swidth * 0.2f, Sheight * 0.88f, Swidth * 0.6f, Sheight * 0.1f), title_);
		}
	}
	
	/// <summary>
	/// Waits one second so the button sound and indicator can show, then loads the "GamePlay"
	/// scene.
	/// </summary>
	IEnumerator  loadNext (){
		yield return new WaitForSeconds (1.0f);
		Application.LoadLevel ("GamePlay");
	}
	
	public void showLoadingLevels (){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
	}
	
	/// <summary>
	/// Scene index 0 is loaded by index rather than by name.
	/// </summary>
	IEnumerator  loadPre (){
		yield return new WaitForSeconds (1.0f);
		Application.LoadLevel (0);
	}
	
	/// <summary>
	/// The scale is non-uniform, so a screen with a different aspect ratio stretches the GUI; a
	/// 2560x1600 screen gives a scale of (2, 2).
	/// </summary>
	public static void  AutoResize (int screenWidth , int screenHeight){
		Vector2 resizeRatio = new Vector2 (Screen.width / (float)screenWidth, Screen.height / (float)screenHeight);
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (resizeRatio.x, resizeRatio.y, 1f));
	}
}
