/*
 * Runs the game's scripts from start to end on the engine host: each test loads a scene through
 * Host, steps it with Host.Frame and Host.Run, and feeds input through Host.Click, Host.Press and
 * SendMessage. It then checks script fields, PlayerPrefs, Host.log lines and Host.drawn records.
 * Host, PlayerPrefs, Time and GUI are static and shared, so the tests must run one at a time; the
 * assembly attribute turns parallel runs off. A click or key acts only inside a frame, so the
 * helpers below follow each one with Host.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game, one test each, then the rules they rest on: every test loads its scene through the
/// start's builders and runs the engine stand-in's frames, from empty PlayerPrefs.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the scenes are registered and Host.Reset runs
	/// before every test.
	/// </summary>
	public GameTests()
	{
		Scenes.Register();
		Host.Reset();
	}

	/// <summary>
	/// Finds only live objects; a missing name makes the GetComponent call throw on null.
	/// </summary>
	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// Matches the name recorded with each draw, which in these scenes is the field name of the
	/// style or texture.
	/// </summary>
	static bool Shown(string name) => Host.drawn.Any(d => d.name == name);
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

	/// <summary>
	/// A Button reports the pending click only while a frame draws it, so a frame follows each
	/// click.
	/// </summary>
	static void Click(string style)
	{
		Host.Click(style);
		Host.Frame();
	}

	/// <summary>
	/// Escape is the only key that this KeyCode defines.
	/// </summary>
	static void Key()
	{
		Host.Press(KeyCode.Escape);
		Host.Frame();
	}

	[Fact]
	public void MainMenu()
	{
		Host.Load(0);
		Host.Frame();
		var ui = Get<MainUi>("MainUi");
		var music = Get<AudioSource>("Music");
		// The first menu frame shows the banner and one interstitial and writes Sound as 0; the
		// default of 9 tells a written 0 apart from a missing key.
		Assert.Equal(new[] { "[ads] ShowBanner", "[ads] ShowAdmobInterstitial" }, Host.log.Where(l => l.StartsWith("[ads]")));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 9));
		Assert.True(music.isPlaying);
		// Sound_ and Sound_off switch the Sound preference between 1, with the music stopped, and
		// 0, with it playing.
		Click("Sound_");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.False(music.isPlaying);
		Click("Sound_off");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(music.isPlaying);
		Click("Rate_");
		Click("More_");
		Click("Share_");
		Assert.Contains("[url] https://store.example/apps/details?id=com.example.bikeracer", Host.log);
		Assert.Contains("[url] https://store.example/apps/developer?id=Example+Studio", Host.log);
		Assert.Contains(Host.log, l => l.StartsWith("[share]") && l.EndsWith("https://store.example/apps/details?id=com.example.bikeracer"));
		// Escape opens the quit panel and hides the banner, a second Escape closes the panel, and
		// No closes it as well.
		Key();
		Assert.True(ui.QuitBG.activeSelf);
		Assert.Equal("[ads] HideBanner", Host.log.Last(l => l.StartsWith("[ads]")));
		Key();
		Assert.False(ui.QuitBG.activeSelf);
		Key();
		ui.gameObject.SendMessage("No");
		Assert.False(ui.QuitBG.activeSelf);
		ui.gameObject.SendMessage("AdvertisementURL", "https://ads.example/1");
		Assert.Equal("[url] https://ads.example/1", Host.log.Last());
		Host.Frame();
		// Play draws the loading screen with its progress bar and loads scene 1 within a second.
		Click("play_");
		Host.Frame();
		Assert.True(Shown("MainBGLoading") && Shown("p1_progressBarFull"));
		Host.Run(1);
		Assert.Equal(1, Application.loadedLevel);
		// Yes on a freshly loaded menu quits the application.
		Host.Load(0);
		GameObject.Find("MainUi").SendMessage("Yes");
		Assert.True(Host.quit);
	}

	[Fact]
	public void SecondInterstitialOnEvenVisitCountsOnly()
	{
		// With MenuAdCheck at 3 the second interstitial stays off; at 4 it shows.
		PlayerPrefs.SetInt("MenuAdCheck", 3);
		Host.Load(0);
		Host.Frame();
		Assert.DoesNotContain("[ads] ShowAdmobInterstitialSecond", Host.log);
		PlayerPrefs.SetInt("MenuAdCheck", 4);
		Host.Load(0);
		Host.Frame();
		Assert.Contains("[ads] ShowAdmobInterstitialSecond", Host.log);
	}

	[Fact]
	public void MenuBackdrop()
	{
		Host.Load(0);
		// After 1.1 s only MenuCar1 exists, and MenuCar0 appears by 4.1 s. Meanwhile the front
		// wheel holds torque 50, the car drifts off x 0 and its wheel mesh steers.
		Host.Run(1.1f);
		var car = GameObject.Find("MenuCar1");
		var ai = car.GetComponent<Opponent_AI_Main>();
		Assert.Null(GameObject.Find("MenuCar0"));
		Host.Run(1);
		Assert.Equal(50, ai.wheels_[0].motorTorque);
		Assert.NotEqual(0, car.transform.position.x);
		Assert.NotEqual(0, ai.w_l.localEulerAngles.y);
		Host.Run(2);
		Assert.NotNull(GameObject.Find("MenuCar0"));
		// A Player-tagged collider placed on the car stops the car within one frame.
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Collider>();
		player.transform.position = car.transform.position;
		Host.Frame();
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		// The car appeared within the first 1.1 s, so it is over 12 s old by now and
		// destroyThisTimed has removed it.
		Host.Run(9.5f);
		Assert.False(car);
	}

	[Fact]
	public void Garage()
	{
		Host.Load(1);
		Host.Frame();
		var garage = Get<BikeSelect>("BikeSelect");
		// Entering the garage writes Bike_Num 0 and MenuAdCheck 1, and the cash label reads 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Bike_Num", 9));
		Assert.Equal(1, PlayerPrefs.GetInt("MenuAdCheck"));
		Assert.Contains(Host.drawn, d => d.name == "cash_" && d.text == "0");
		Assert.True(Shown("play_"));
		// 4.1 s lets the MoveTo tweens finish. The current bike reaches pos_, and after right_ the
		// previous bike reaches pos_2 while the road scrolls to negative x.
		Host.Run(4.1f);
		Near(garage.pos_, garage.biker_[0].transform.position);
		Click("right_");
		Host.Run(4.1f);
		Near(garage.pos_, garage.biker_[1].transform.position);
		Near(garage.pos_2, garage.biker_[0].transform.position);
		Assert.True(Get<RoadScript_BikeSelect>("Road").road_[0].transform.position.x < 0);
		PlayerPrefs.SetInt("Cash", 500);
		// 500 cash buys bike 1 at its price of 500, leaving 0 and writing BikeLock1 as 1.
		Click("buy_");
		Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeLock1"));
		Click("play_");
		Host.Frame();
		// Once play is clicked, the garage draws nothing but the loading screen, and the race
		// loads within a second.
		Assert.Equal(new[] { "loading_" }, Host.drawn.Select(d => d.name));
		Host.Run(1);
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void GarageBrowsingStopsAtBothEndsAndLowCashBuysNothing()
	{
		// 499 is one short of bike 1's price, so buy leaves the cash and the lock alone and plays
		// the buzz clip. The left arrow is hidden on bike 0 and the right arrow on bike 2.
		PlayerPrefs.SetInt("Cash", 499);
		Host.Load(1);
		Host.Frame();
		Assert.False(Shown("left_"));
		Click("right_");
		Click("buy_");
		Assert.Equal(499, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeLock1"));
		Assert.Contains("[sound] BikeSelect plays buzz_", Host.log);
		Click("right_");
		Assert.Equal(2, PlayerPrefs.GetInt("Bike_Num"));
		Assert.False(Shown("right_"));
	}

	[Fact]
	public void GarageBackAndEscapeGoToTheMenu()
	{
		Host.Load(1);
		Host.Frame();
		Click("back_");
		// After back_, scene 1 is still loaded after 29 more frames, and scene 0 is loaded after
		// one more.
		Host.Run(29 * Host.FrameTime);
		Assert.Equal(1, Application.loadedLevel);
		Host.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Host.Load(1);
		// Escape in the garage also returns to the menu within a second.
		Key();
		Host.Run(1);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RaceHudAndPause()
	{
		// Bike_Num 1 activates only bikes_[1], and both cameras follow it.
		PlayerPrefs.SetInt("Bike_Num", 1);
		Host.Load(2);
		Host.Frame();
		var control = Get<GameControl>("GameControl");
		Assert.True(control.bikes_[1].activeSelf);
		Assert.False(control.bikes_[0].activeSelf);
		Assert.Same(control.bikes_[1].transform, control.cam_.target);
		Assert.Same(control.bikes_[1].transform, Get<SmoothFollow_Cam2>("Camera2").target);
		Assert.True(Shown("cash_") && Shown("pause_btn"));
		Click("pause_btn");
		// Pause sets timeScale to 0 and shows resume, retry and menu; resume sets timeScale back
		// to 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("resume_btn") && Shown("retry_btn") && Shown("menu_btn"));
		Click("resume_btn");
		Assert.Equal(1, Time.timeScale);
		Click("pause_btn");
		Click("retry_btn");
		// Retry and menu each load their scene within 0.7 s; a second "[scene] 2 GamePlay" line
		// shows that the race was loaded again.
		Host.Run(0.7f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Contains("[scene] 2 GamePlay", Host.log.Skip(1));
		Host.Frame();
		Click("pause_btn");
		Click("menu_btn");
		Host.Run(0.7f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void EscapePausesAndResumesButNotAfterGameOver()
	{
		Host.Load(2);
		Host.Frame();
		var control = Get<GameControl>("GameControl");
		Key();
		Assert.True(control.pause_);
		Assert.Equal(0, Time.timeScale);
		Key();
		Assert.False(control.pause_);
		Assert.Equal(1, Time.timeScale);
		// After GameOver, Escape no longer pauses and timeScale stays 1.
		control.GameOver();
		Key();
		Assert.False(control.pause_);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOver()
	{
		Host.Load(2);
		Host.Frame();
		var bike = Get<GameControl>("GameControl").bikes_[0];
		var car = GameObject.Find("Car1");
		// Putting the bike on Car1 ends the run. The score is z / 200, here near 80 / 200 = 0.4,
		// which is saved as HighScore and drawn as "0 km".
		bike.transform.position = car.transform.position;
		float distance = bike.transform.position.z / 200;
		Host.Frame();
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
		Host.Run(1);
		Assert.Equal(distance, PlayerPrefs.GetFloat("HighScore"));
		Host.Frame();
		// Every remaining car brakes with torque 100 on wheel 3 and goes silent.
		foreach (var ai in Host.Live().Select(g => g.GetComponent<Opponent_AI>()).Where(ai => ai))
		{
			Assert.Equal(100, ai.wheels_[3].brakeTorque);
			Assert.False(ai.audio.isPlaying);
		}
		Assert.True(Shown("gameover_bg"));
		// The distance is drawn twice with F0 and " km", and retry keeps the saved high score.
		Assert.Equal(2, Host.drawn.Count(d => d.text == distance.ToString("F0") + " km"));
		Click("retry_btn");
		Host.Run(0.7f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(distance, PlayerPrefs.GetFloat("HighScore"));
	}

	[Fact]
	public void AShorterRunKeepsTheBestDistance()
	{
		// A stored best of 5 beats this run's distance, so HighScore stays 5 and "5 km" is drawn.
		PlayerPrefs.SetFloat("HighScore", 5);
		Host.Load(2);
		Host.Frame();
		Get<GameControl>("GameControl").GameOver();
		Host.Frame();
		Assert.Equal(5, PlayerPrefs.GetFloat("HighScore"));
		Assert.Contains(Host.drawn, d => d.text == "5 km");
	}

	[Fact]
	public void EndlessRoadAndScenery()
	{
		Host.Load(2);
		Host.Run(0.1f);
		// At the start, the first three road copies are evenly spaced from z 0.
		Assert.Equal(new[] { 0, 23.44677f, 2 * 23.44677f }, Host.Live().Where(g => g.name == "Road").Select(g => g.transform.position.z));
		var bike = Get<GameControl>("GameControl").bikes_[0];
		// At 300 per second for 8 s, the bike reaches z 2400. By then the road copies all lie
		// within 130 behind it and reach past it, and RoadA has moved from 0 to 3992, two piece
		// lengths of 1996. The mountains sit 600 ahead, and no Enemy or Hurdle is left.
		bike.rigidbody.velocity = new Vector3(0, 0, 300);
		Host.Run(8);
		bike.rigidbody.velocity = Vector3.zero;
		Host.Run(0.1f);
		var roads = Host.Live().Where(g => g.name == "Road").Select(g => g.transform.position.z).ToList();
		Assert.True(roads.Min() > 2400 - 130 && roads.Max() > 2400, string.Join(" ", roads));
		Assert.Equal(3992, GameObject.Find("RoadA").transform.position.z);
		Assert.Equal(1996, GameObject.Find("RoadB").transform.position.z);
		Assert.Equal(bike.transform.position.z + 600, GameObject.Find("Mountains").transform.position.z);
		Assert.Null(GameObject.FindWithTag("Enemy"));
		Assert.Null(GameObject.FindWithTag("Hurdle"));
	}

	[Fact]
	public void Traffic()
	{
		Host.Load(2);
		Host.Frame();
		var car = GameObject.Find("Car1");
		var ai = car.GetComponent<Opponent_AI>();
		// A car starts with torque 50 and leaves its lane within a second. Its wheel mesh angle
		// reads 5 to 30 degrees either way, wrapped into 0 to 360.
		Assert.Equal(50, ai.wheels_[0].motorTorque);
		Host.Run(1);
		Assert.NotEqual(0, car.transform.position.x);
		float steer = ai.w_l.localEulerAngles.y;
		Assert.True(steer > 5 && steer < 30 || steer > 330 && steer < 355, steer + "");
		// At a z velocity of 12, the car cuts its torque to 0.
		car.rigidbody.velocity = new Vector3(0, 0, 12);
		Host.Frame();
		Assert.Equal(0, ai.wheels_[0].motorTorque);
		var bullet = Get<BikerControl>("Rider").bullet;
		// Three bullets destroy a car: dest_ is set, its mass becomes 50 and an Explosion appears.
		// The car is retagged CarDestroy by 0.8 s, and the explosion is gone 2 s after it
		// appeared.
		for (int i = 0; i < 3; i++)
		{
			Object.Instantiate(bullet, car.transform.position, Quaternion.identity);
			Host.Frame();
		}
		Assert.True(ai.dest_);
		Assert.Equal(50, car.rigidbody.mass);
		Assert.NotNull(GameObject.Find("Explosion"));
		Host.Run(0.8f);
		Assert.Equal("CarDestroy", car.tag);
		Host.Run(1.3f);
		Assert.Null(GameObject.Find("Explosion"));
	}

	[Fact]
	public void ABlownUpCarCountsNoMoreHitsAndStopsDriving()
	{
		Host.Load(2);
		Host.Frame();
		var ai = Get<Opponent_AI>("Car1");
		var bullet = Get<BikerControl>("Rider").bullet;
		// With power_ at 1, a single bullet destroys the car. A later hit leaves power_ at 1 and
		// adds no second explosion, and the torque stays 0.
		ai.power_ = 1;
		Object.Instantiate(bullet, ai.transform.position, Quaternion.identity);
		Host.Frame();
		ai.wheels_[0].motorTorque = 0;
		ai.gameObject.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
		Host.Run(1);
		Assert.Equal(1, ai.power_);
		Assert.Equal(1, Host.Live().Count(g => g.name == "Explosion"));
		Assert.Equal(0, ai.wheels_[0].motorTorque);
	}

	[Fact]
	public void ACarWithin4Point5OnASideBlocksThatLane()
	{
		Host.Load(2);
		var car = GameObject.Find("Car1");
		// Colliders 1 wide at x -4 and 4 have inner faces at -3.5 and 3.5, within 4.5 of the car
		// at x 0, so the car holds its lane. Moved to -5.1, the left face is at -4.6, beyond 4.5,
		// so the car moves left.
		GameObject left = new GameObject("Left"), right = new GameObject("Right");
		left.AddComponent<Collider>().size = new Vector3(1, 4, 100);
		right.AddComponent<Collider>().size = new Vector3(1, 4, 100);
		left.transform.position = new Vector3(-4, 0, 100);
		right.transform.position = new Vector3(4, 0, 100);
		Host.Run(3);
		Assert.Equal(0, car.transform.position.x);
		left.transform.position = new Vector3(-5.1f, 0, 100);
		Host.Run(2);
		Assert.True(car.transform.position.x < 0);
	}

	[Fact]
	public void RiderCombat()
	{
		Host.Load(2);
		Host.Frame();
		var biker = Get<BikerControl>("Rider");
		// IKEnable turns on look and right-hand IK aimed at Car0, and a second IKEnable sets both
		// weights back to 0.
		biker.gameObject.SendMessage("IKEnable");
		Host.Frame();
		Assert.Equal("Car0", biker.target_obj.name);
		Assert.Equal(1, biker.animator.lookAtWeight);
		Assert.Equal(1, biker.animator.positionWeight[(int)AvatarIKGoal.RightHand]);
		biker.gameObject.SendMessage("GunEnable");
		Assert.True(biker.gun_inhand.activeSelf && !biker.gun_pocket.activeSelf);
		// One shot takes ammo from 10 to 9, and its hit brings the target's power_ down to 2.
		biker.gameObject.SendMessage("FireGun");
		Assert.Equal(9, biker.ammo_count);
		Host.Run(1);
		Assert.Equal(2, biker.target_obj.GetComponent<Opponent_AI>().power_);
		biker.gameObject.SendMessage("GunDisable");
		Assert.True(!biker.gun_inhand.activeSelf && biker.gun_pocket.activeSelf);
		biker.gameObject.SendMessage("IKEnable");
		Host.Frame();
		Assert.Equal(0, biker.animator.lookAtWeight);
		Assert.Equal(0, biker.animator.positionWeight[(int)AvatarIKGoal.RightHand]);
		// Each frame puts the rider back at local zero on its bike.
		biker.transform.localPosition = new Vector3(1, 1, 1);
		Host.Frame();
		Assert.Equal(Vector3.zero, biker.transform.localPosition);
	}

	[Fact]
	public void ABulletWithoutTargetFliesStraightAndNoneFiresAtZeroAmmo()
	{
		Host.Load(2);
		Host.Frame();
		var biker = Get<BikerControl>("Rider");
		// Without IKEnable there is no target, so the bullet flies straight from the bullet point
		// at z 1 and reaches 1 + 60 × 0.5 = 31. At ammo 0, FireGun fires nothing and the count
		// stays 0.
		biker.gameObject.SendMessage("FireGun");
		Host.Run(0.5f);
		Near(new Vector3(0.3f, 1.2f, 31), GameObject.Find("Bullet").transform.position);
		biker.ammo_count = 0;
		biker.gameObject.SendMessage("FireGun");
		Assert.Equal(0, biker.ammo_count);
		Assert.Single(Host.Live(), g => g.name == "Bullet");
	}

	[Fact]
	public void TheTargetIsNeverMoreThan2BehindTheBike()
	{
		Host.Load(2);
		Host.Frame();
		var biker = Get<BikerControl>("Rider");
		// Car1, near z 80, is 1.5 behind a bike at 81.5 and is still chosen. At 82.5 it is 2.5
		// behind, so Car2 is chosen instead.
		biker.transform.parent.position = new Vector3(0, 0, 81.5f);
		Assert.Equal("Car1", biker.GetTarget().name);
		biker.transform.parent.position = new Vector3(0, 0, 82.5f);
		Assert.Equal("Car2", biker.GetTarget().name);
	}

	[Fact]
	public void WheelsTurnAtTheirRpm()
	{
		Host.Load(2);
		Host.Frame();
		var spin = Get<wheelspin>("FrontWheel");
		spin.gameObject.GetComponent<WheelCollider>().rpm = 60;
		Host.Run(0.5f);
		// 60 rpm is 360 degrees a second, so 0.5 s turns the mesh 180 degrees about z.
		Assert.Equal(180, spin.wheelTransform.localEulerAngles.z, 2);
	}
}
