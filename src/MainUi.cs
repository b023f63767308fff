/*
 * Runs the main menu scene. Start restores saved preferences, starts the music and requests ads.
 * OnGUI draws the menu with immediate-mode GUI laid out on a 1280x800 grid and scaled to the real
 * screen, and Update handles the Escape key and fills the loading bar. The Sound preference uses 0
 * for on and 1 for off, and it gates music and most click sounds. The quit overlay state is held
 * jointly by quit_bool and QuitBG. Pressing play sets splash_, which swaps OnGUI to the loading
 * screen, lets Update grow power_, and loads scene index 1 after one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class MainUi : MonoBehaviour
{
	/// <summary>
	/// Set by loadNext. While true, OnGUI shows only the loading screen and bar, and Update
	/// advances power_.
	/// </summary>
	private bool splash_;
	public Texture quit_;
	public Texture MainBG;
	public Texture MainBGLoading;
	public GUIStyle yes_;
	public GUIStyle no_;
	public GUIStyle Sound_;
	public GUIStyle Sound_off;
	public GUIStyle play_;
	public GUIStyle More_;
	public GUIStyle Share_;
	public GUIStyle Rate_;
	public GameObject sound_clip;
	public GameObject objsound_;
	/// <summary>
	/// Virtual layout size used by every GUI rect below; AutoResize maps it onto the real screen.
	/// </summary>
	private int Swidth = 1280;
	private int Sheight = 800;
	public Texture p1_progressBarEmpty;
	public Texture p1_progressBarFull;
	public GUIStyle empty;
	/// <summary>
	/// Fraction of the loading bar that is filled, starting at 0.
	/// </summary>
	private float power_ = 0;
	public GameObject spark_;
	/// <summary>
	/// True while the quit overlay is up; OnGUI draws no menu buttons while it is set.
	/// </summary>
	private bool quit_bool = false;
	public GameObject QuitBG;
	public virtual void Start()
	{
		Time.timeScale = 1;
		// On first run MenuAdCheck is seeded with 1; its parity later decides whether the second
		// interstitial is requested.
		if (PlayerPrefs.HasKey("MenuAdCheck") == false)
		{
			PlayerPrefs.SetInt("MenuAdCheck", 1);
		}
		PlayerPrefs.SetInt("MenuAdCheck", PlayerPrefs.GetInt("MenuAdCheck"));
		print(RuntimeServices.op_Addition("MenuAd..: ", PlayerPrefs.GetInt("MenuAdCheck")));
		QuitBG.SetActive(false);
		// The analytics messages in this class are sent only when this key reads 0, and this line
		// stores 1.
		PlayerPrefs.SetInt("SendAnalytics", 1);
		// Both ad flags reset to No each time the menu starts; the play button may later switch
		// the second one to Yes.
		PlayerPrefs.SetString("ShowAdmobInterstitial", "No");
		PlayerPrefs.SetString("ShowAdmobInterstitialSecondAd", "No");
		// A missing key means sound on (0); an existing value is kept.
		if (PlayerPrefs.HasKey("Sound") == false)
		{
			PlayerPrefs.SetInt("Sound", 0);
		}
		else
		{
			PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt("Sound"));
		}
		print(RuntimeServices.op_Addition("sound: ", PlayerPrefs.GetInt("Sound")));
		// Music and spark audio start only when sound is on.
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			objsound_.audio.Play();
			spark_.audio.Play();
		}
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			this.gameObject.SendMessage("ChangeScreen");
		}
		print("Showing Banner and loading interstitial at Main Menu...");
		AdsManager.ShowBanner();
		AdsManager.ShowAdmobInterstitial();
		// Only an even MenuAdCheck requests the second interstitial; the seeded value 1 gives 1 %
		// 2 = 1, so it is skipped.
		if (PlayerPrefs.GetInt("MenuAdCheck") % 2 == 0)
		{
			print("Lading Interstitial ad for menu...");
			AdsManager.ShowAdmobInterstitialSecond();
		}
	}
	public virtual void Update()
	{
		// power_ grows by 0.2 per second and reaches 1 after about five seconds. Because the test
		// runs before the addition, it can end slightly above 1.
		if (splash_ && !(power_ > 1))
		{
			power_ += (Time.deltaTime * 0.2f);
		}
		// Escape toggles the quit overlay. The first press hides the banner and shows QuitBG, and
		// the next press restores both.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				sound_clip.audio.Play();
			}
			if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				this.gameObject.SendMessage("ButtonPressed", "Bike Selection Button");
			}
			if (!quit_bool)
			{
				print("Hiding Banner in quit menu..");
				AdsManager.HideBanner();
				quit_bool = true;
				QuitBG.SetActive(true);
			}
			else
			{
				print("Showing Banner from quit to main menu..");
				AdsManager.ShowBanner();
				quit_bool = false;
				QuitBG.SetActive(false);
			}
		}
	}
	
	
	public virtual void Quit_PopUp()
	{
		// With Swidth 1280, the x offset 1280 / 2 - 640 is 0, so the image covers the whole
		// virtual screen. Yes exits the application, and No clears quit_bool so OnGUI returns to
		// the menu.
		GUI.DrawTexture(new Rect(Swidth / 2 - 640, 0, Swidth, Sheight), quit_);
		if (GUI.Button(new Rect(Swidth - 1060, Sheight - 330, 330, 90), string.Empty, yes_))
		{
			Application.Quit();
		}
		if (GUI.Button(new Rect(Swidth - 530, Sheight - 330, 330, 90), string.Empty, no_))
		{
			quit_bool = false;
		}
	}
	
	public virtual void PowerBar()
	{
		// The outer group holds the empty bar, centred horizontally 300 units below the vertical
		// centre. Groups clip their contents, so the inner groups limit how much of the full
		// texture shows.
		GUI.BeginGroup(new Rect(Swidth / 2 - p1_progressBarEmpty.width / 2, Sheight / 2 + 300, p1_progressBarEmpty.width, p1_progressBarEmpty.height));
		GUI.Box(new Rect(0, 0, p1_progressBarEmpty.width, p1_progressBarEmpty.height), p1_progressBarEmpty, empty);
		GUI.BeginGroup(new Rect(Swidth / 2 - p1_progressBarEmpty.width / 2, Sheight / 2 + 150, p1_progressBarFull.width * power_, p1_progressBarFull.height));
		GUI.Box(new Rect(0, 0, p1_progressBarFull.width, p1_progressBarFull.height), p1_progressBarFull, empty);
		GUI.EndGroup();
		// The width is power_ times the full texture width, so only that share of the full bar is
		// visible. For example, power_ 0.5 on a 400-wide texture shows 200 units.
		GUI.BeginGroup(new Rect(0, 0, p1_progressBarFull.width * power_, p1_progressBarFull.height));
		GUI.Box(new Rect(0, 0, p1_progressBarFull.width, p1_progressBarFull.height), p1_progressBarFull, empty);
		GUI.EndGroup();
		GUI.EndGroup();
	}
	
	public virtual void OnGUI()
	{
		// Must run before any drawing so that every rect below is scaled.
		AutoResize(Swidth, Sheight);
		if (splash_)
		{
			GUI.DrawTexture(new Rect(Swidth / 2 - 640, 0, Swidth, Sheight), MainBGLoading);
			PowerBar();
		}
		else
		{
			// While the overlay is up, Quit_Function only keeps quit_bool and QuitBG set, and the
			// check below then skips the whole menu.
			if (quit_bool)
			{
				Quit_Function();
			}
			if (!quit_bool)
			{
				GUI.DrawTexture(new Rect(Swidth / 2 - 640, 0, Swidth, Sheight), MainBG);
				// A single button toggles sound, and its style reflects the current state. Turning
				// sound off stops the music. Turning it back on restarts music and spark and plays
				// the click even though Sound still reads 1 at that moment.
				if (PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					// In virtual units this is x = 1280 - 265 = 1015 and y = 800 - 440 = 360, on
					// the right side above the share and more buttons.
					if (GUI.Button(new Rect(Swidth - 256 - 9, Sheight - 420 - 20, 220, 80), string.Empty, Sound_))
					{
						PlayerPrefs.SetInt("Sound", 1);
						objsound_.audio.Stop();
						if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
						{
							this.gameObject.SendMessage("ButtonPressed", "Sound_On");
						}
					}
				}
				else if (GUI.Button(new Rect(Swidth - 256 - 9, Sheight - 420 - 20, 220, 80), string.Empty, Sound_off))
				{
					sound_clip.audio.Play();
					objsound_.audio.Play();
					spark_.audio.Play();
					PlayerPrefs.SetInt("Sound", 0);
					if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
					{
						this.gameObject.SendMessage("ButtonPressed", "Sound_Off");
					}
				}
				// x = 1280 - 1265 = 15 and y = 800 - 120 = 680, which places a small square in the
				// bottom-left corner. It opens the store page and reports itself with the label
				// Share.
				if (GUI.Button(new Rect(Swidth - 1265, Sheight - 120, 100, 100), string.Empty, Rate_))
				{
					Application.OpenURL("https://store.example/apps/details?id=com.example.bikeracer");
					if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
					{
						this.gameObject.SendMessage("ButtonPressed", "Share");
					}
					if (PlayerPrefs.GetInt("Sound", 0) == 0)
					{
						sound_clip.audio.Play();
					}
				}
				if (GUI.Button(new Rect(Swidth - 256 - 9, Sheight - 320 - 20, 220, 80), string.Empty, Share_))
				{
					SocialNetworks.ShareURL("Real Bike Racer: Battle Mania", "https://store.example/apps/details?id=com.example.bikeracer");
					if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
					{
						this.gameObject.SendMessage("ButtonPressed", "Share");
					}
					if (PlayerPrefs.GetInt("Sound", 0) == 0)
					{
						sound_clip.audio.Play();
					}
				}
				if (GUI.Button(new Rect(Swidth - 256 - 9, Sheight - 220 - 20, 220, 80), string.Empty, More_))
				{
					Application.OpenURL("https://store.example/apps/developer?id=Example+Studio");
					if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
					{
						this.gameObject.SendMessage("ButtonPressed", "More");
					}
					if (PlayerPrefs.GetInt("Sound", 0) == 0)
					{
						sound_clip.audio.Play();
					}
				}
				// An even MenuAdCheck stores Yes in ShowAdmobInterstitialSecondAd before loadNext
				// starts the loading sequence.
				if (GUI.Button(new Rect(Swidth - 360, Sheight - 140 - 10, 320, 100), string.Empty, play_))
				{
					if (PlayerPrefs.GetInt("MenuAdCheck") % 2 == 0)
					{
						print("Showing Interstitial at button play ...");
						PlayerPrefs.SetString("ShowAdmobInterstitialSecondAd", "Yes");
					}
					if (PlayerPrefs.GetInt("Sound", 0) == 0)
					{
						sound_clip.audio.Play();
					}
					if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
					{
						this.gameObject.SendMessage("ButtonPressed", "Bike Selection Button");
					}
					StartCoroutine_Auto(loadNext());
				}
			}
		}
	}
	
	/// <summary>
	/// Sets splash_ so OnGUI switches to the loading screen, then shows the device spinner. It
	/// waits one second of scaled time (timeScale was set to 1 in Start) and then starts loading
	/// build index 1 in the background without awaiting it.
	/// </summary>
	public virtual IEnumerator loadNext()
	{
		splash_ = true;
		showLoadingLevels();
		yield return new WaitForSeconds(1f);
		Application.LoadLevelAsync(1);
	}
	
	/// <summary>
	/// Unlike Escape, this shows the overlay without hiding the banner.
	/// </summary>
	public virtual void Quit_Function()
	{
		quit_bool = true;
		QuitBG.SetActive(true);
	}
	
	/// <summary>
	/// Plays the click and sends the analytics message first, then quits the application.
	/// </summary>
	public virtual void Yes()
	{
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			sound_clip.audio.Play();
		}
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			this.gameObject.SendMessage("ButtonPressed", "Bike Selection Button");
		}
		Application.Quit();
	}
	
	/// <summary>
	/// Does the same as the second Escape press (banner back on, overlay hidden), and adds the
	/// click sound and analytics message.
	/// </summary>
	public virtual void No()
	{
		print("Showing Banner from quit to main menu..");
		AdsManager.ShowBanner();
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			sound_clip.audio.Play();
		}
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			this.gameObject.SendMessage("ButtonPressed", "Bike Selection Button");
		}
		quit_bool = false;
		QuitBG.SetActive(false);
	}
	
	/// <summary>
	/// Plays the click and sends the analytics message before opening the given url.
	/// </summary>
	public virtual void AdvertisementURL(string url)
	{
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			sound_clip.audio.Play();
		}
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			this.gameObject.SendMessage("ButtonPressed", "Bike Selection Button");
		}
		Application.OpenURL(url);
	}
	
	/// <summary>
	/// Scales GUI.matrix by real size over virtual size on each axis. A 1920x1200 screen with
	/// 1280x800 gives 1.5 on both axes, so a rect at x 1015 is drawn at 1522.5.
	/// </summary>
	public static void AutoResize(int screenWidth, int screenHeight)
	{
		Vector2 resizeRatio = new Vector2(Screen.width / UnityBuiltins.parseFloat(screenWidth), Screen.height / UnityBuiltins.parseFloat(screenHeight));
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1f));
	}
	
	/// <summary>
	/// Shows the small platform spinner used during the scene load.
	/// </summary>
	public virtual void showLoadingLevels()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
	}
}
