// The start's scenes, in the game's build order, each built in code with only the objects, components
// and field values that the game's scripts read. Textures, styles and clips are placeholders named for the
// field that holds them.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// The indices are the numbers that Host.Load and Application.LoadLevel take: the start and
		// the tests load 0 for the menu, 1 for the garage and 2 for the race.
		Host.Scene(0, "MainMenu", MainMenu);
		Host.Scene(1, "BikeSelect", BikeSelect);
		Host.Scene(2, "GamePlay", GamePlay);
	}

	/// <summary>
	/// The parent is set before localPosition, so the position given is relative to the parent. A
	/// child's world position is its parent's plus its own, so wheel 1 at local (0.9, -0.4, 1.3) on
	/// a car at (3.5, 0, 120) sits at (4.4, -0.4, 121.3).
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = position;
		return g;
	}

	static Texture Tex(string name) => new Texture { name = name, width = 400, height = 100 };

	/// <summary>
	/// Walks the script's public instance fields and fills each still-null field whose type is
	/// exactly GUIStyle, Texture or AudioClip with a new object named after the field, so drawn
	/// records and sound logs carry names such as play_ or buzz_. Other null fields stay null, and
	/// fields already set are kept. Texture[] does not match, so the BikeSelect builder fills
	/// title_locked and title_unlocked itself.
	/// </summary>
	static T Placeholders<T>(T script)
	{
		foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(script) == null)
				f.SetValue(script, f.FieldType == typeof(GUIStyle) ? new GUIStyle { name = f.Name }
					: f.FieldType == typeof(Texture) ? Tex(f.Name)
					: f.FieldType == typeof(AudioClip) ? new AudioClip { name = f.Name } : null);
		return script;
	}

	/// <summary>
	/// The clip's name is what AudioSource.Play writes to the log, as in "[sound] Music plays
	/// menu_music".
	/// </summary>
	static GameObject Sound(GameObject g, string clip)
	{
		g.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
		return g;
	}

	/// <summary>
	/// The box is centred on the object's position and sized along x, y and z; the trigger boxes
	/// here are the bullet's and the DestroyMain zone's.
	/// </summary>
	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Tagged MainCamera; yaw turns it about y in degrees, 180 for the race camera.
	/// </summary>
	static GameObject Camera(Vector3 position, float yaw)
	{
		var cam = Make("Main Camera", position, tag: "MainCamera");
		cam.transform.localEulerAngles = new Vector3(0, yaw, 0);
		return cam;
	}

	/// <summary>
	/// The road's side barriers at x -7.5 and 7.5, for the cars' side raycasts.
	/// </summary>
	static void Barriers()
	{
		// Each barrier is 1 wide, so its inner face is at x -7 or 7, and 100000 long in z, so a
		// car's side ray meets it anywhere along the road.
		Box(Make("BarrierLeft", new Vector3(-7.5f, 0, 0)), 1, 4, 100000);
		Box(Make("BarrierRight", new Vector3(7.5f, 0, 0)), 1, 4, 100000);
	}

	/// <summary>
	/// A car body facing along z, with four wheel colliders and its two front wheel meshes.
	/// </summary>
	static GameObject Car(string name, Vector3 position, float speed, out WheelCollider[] wheels, out Transform left, out Transform right)
	{
		var car = Make(name, position);
		// The starting speed becomes the rigidbody's z velocity: 15 for the menu cars, 8 for race
		// traffic.
		car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		Box(car, 2, 1.5f, 4);
		wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
			wheels[i] = Make("Wheel" + i, new Vector3(i % 2 == 0 ? -0.9f : 0.9f, -0.4f, i < 2 ? 1.3f : -1.3f), car.transform).AddComponent<WheelCollider>();
		left = Make("WheelMeshLeft", new Vector3(-0.9f, -0.4f, 1.3f), car.transform).transform;
		right = Make("WheelMeshRight", new Vector3(0.9f, -0.4f, 1.3f), car.transform).transform;
		car.transform.localEulerAngles = new Vector3(0, -90, 0);
		return car;
	}

	static void MainMenu()
	{
		Camera(new Vector3(0, 3, -10), 0);
		var ui = Placeholders(Make("MainUi", Vector3.zero).AddComponent<MainUi>());
		ui.objsound_ = Sound(Make("Music", Vector3.zero), "menu_music");
		ui.sound_clip = Sound(Make("Click", Vector3.zero), "click");
		ui.spark_ = Sound(Make("Spark", Vector3.zero), "spark");
		// QuitBG is the panel that Escape shows and hides, as the MainMenu test checks.
		ui.QuitBG = Make("QuitBG", Vector3.zero);
		var spawn = Make("MainMenuSpawn", new Vector3(0, 0, 0)).AddComponent<MainMenuSpawn>();
		spawn.transform.localEulerAngles = new Vector3(0, -90, 0);
		spawn.time = 3;
		spawn.cars = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var car = Car("MenuCar" + i, Vector3.zero, 15, out var wheels, out var left, out var right);
			var ai = car.AddComponent<Opponent_AI_Main>();
			ai.wheels_ = wheels;
			ai.w_l = left;
			ai.w_r = right;
			ai.m_torq = 50;
			ai.timer_AI = 2;
			ai.Ai_ = true;
			// Each menu car removes itself 12 s after it appears, which the MenuBackdrop test
			// waits out.
			car.AddComponent<destroyThisTimed>().destroyTime = 12;
			spawn.cars[i] = Host.Prefab(car);
		}
		Barriers();
	}

	static void BikeSelect()
	{
		Camera(new Vector3(0, 3, -15), 0);
		var select = Make("BikeSelect", Vector3.zero);
		// The garage script's own object carries an AudioSource, so its sounds are logged under
		// the name BikeSelect, as in "BikeSelect plays buzz_".
		select.AddComponent<AudioSource>();
		var garage = Placeholders(select.AddComponent<BikeSelect>());
		garage.objsound_ = Sound(Make("Music", Vector3.zero), "garage_music");
		garage.biker_ = new GameObject[3];
		garage.title_locked = new Texture[3];
		garage.title_unlocked = new Texture[3];
		// Prices line up with biker_ by index: bike 0 costs 0, bike 1 costs 500 and bike 2 costs
		// 1000. So 500 cash buys bike 1 and leaves 0, while 499 buys nothing.
		garage.price_ = new[] { 0, 500, 1000 };
		for (int i = 0; i < 3; i++)
		{
			// Every bike starts at pos_1. Placeholders leaves Vector3 fields alone, so pos_1 is
			// whatever BikeSelect itself gives it.
			garage.biker_[i] = Make("Bike" + i, garage.pos_1);
			garage.title_locked[i] = Tex("title_locked" + i);
			garage.title_unlocked[i] = Tex("title_unlocked" + i);
		}
		var road = Make("Road", Vector3.zero).AddComponent<RoadScript_BikeSelect>();
		road.speed = 20;
		road.road_ = new[] { Make("RoadPiece0", Vector3.zero), Make("RoadPiece1", new Vector3(176.38f, 0, 0)) };
	}

	static void GamePlay()
	{
		var follow = Camera(new Vector3(0, 5, 10), 180).AddComponent<SmoothFollow>();
		var control = Placeholders(Make("GameControl", Vector3.zero, tag: "GameController").AddComponent<GameControl>());
		control.cam_ = follow;
		control.objsound_ = Sound(Make("Music", Vector3.zero), "race_music");
		// One bullet object is the template that FireGun clones: a 0.2 trigger box moving 60 per
		// second and gone 3 s after it appears. A straight shot from the bullet point at z 1 is
		// therefore at z 31 after 0.5 s.
		var bullet = Make("Bullet", Vector3.zero, tag: "Bullet");
		Box(bullet, 0.2f, 0.2f, 0.2f, true);
		bullet.AddComponent<Bullet>().speed = 60;
		bullet.AddComponent<destroyThisTimed>().destroyTime = 3;
		Host.Prefab(bullet);
		control.bikes_ = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			var bike = Make("Bike" + i, Vector3.zero, tag: "Player");
			// All three bikes start inactive; GameControl activates only the one picked by the
			// Bike_Num preference, as the race tests check.
			bike.active = false;
			bike.AddComponent<Rigidbody>();
			Box(bike, 1, 1.5f, 2);
			var rider = Sound(Make("Rider", Vector3.zero, bike.transform), "gunshot");
			var biker = rider.AddComponent<BikerControl>();
			biker.animator = rider.AddComponent<Animator>();
			biker.animator.state = "Base Layer.Blend Tree";
			biker.gun_inhand = Make("GunInHand", new Vector3(0.3f, 1.2f, 0.3f), rider.transform);
			// The gun in hand starts hidden and the pocket gun shown; GunEnable and GunDisable
			// swap the two.
			biker.gun_inhand.active = false;
			biker.gun_pocket = Make("GunPocket", new Vector3(0.3f, 0.8f, -0.2f), rider.transform);
			biker.target_rotation = Make("TargetRotation", new Vector3(0.3f, 1.2f, 0.5f), rider.transform);
			biker.bullet_point = Make("BulletPoint", new Vector3(0.3f, 1.2f, 1), rider.transform);
			biker.bullet = bullet;
			// Each FireGun spends one of these ten shots, and at 0 no shot fires.
			biker.ammo_count = 10;
			foreach (var z in new[] { 0.8f, -0.8f })
			{
				// Front wheel at z 0.8, back wheel at -0.8, each with a WheelCollider whose rpm
				// wheelspin turns into rotation of WheelMesh about z.
				var spin = Make(z > 0 ? "FrontWheel" : "BackWheel", new Vector3(0, 0.4f, z), bike.transform).AddComponent<wheelspin>();
				spin.gameObject.AddComponent<WheelCollider>();
				spin.wheelTransform = Make("WheelMesh", Vector3.zero, spin.transform).transform;
			}
			control.bikes_[i] = bike;
		}
		var cam2 = Make("Camera2", new Vector3(0, 5, -10));
		cam2.AddComponent<SmoothFollow_Cam2>().game_control = control;
		// A 20 by 10 by 2 trigger box rides as a child of Camera2 and carries DestroyMain.
		Box(Make("DestroyMain", Vector3.zero, cam2.transform), 20, 10, 2, true).gameObject.AddComponent<DestroyMain>();
		// One hurdle, 60 ahead of the start.
		Box(Make("Hurdle", new Vector3(0, 0, 60), tag: "Hurdle"), 2, 1, 1);
		var road = Make("Road", Vector3.zero).AddComponent<CreatRoad>();
		// CreatRoad gets its own object as road_ and the origin as init_; the
		// EndlessRoadAndScenery test sees its copies evenly spaced from z 0.
		road.road_ = road.gameObject;
		road.init_ = Vector3.zero;
		var endless = Make("RoadInfinite", Vector3.zero).AddComponent<RoadInfinite>();
		// Two road pieces 1996 apart in z; RoadInfinite moves the one left behind ahead, so RoadA
		// ends at 3992 once the bike passes 2400.
		endless.road_ = new[] { Make("RoadA", Vector3.zero), Make("RoadB", new Vector3(0, 0, 1996)) };
		var mountains = Make("Mountains", new Vector3(0, 0, 600)).AddComponent<Mountains_Distance>();
		// The mountains keep 600 ahead of the bike along z.
		mountains.distance = 600;
		mountains.gameControl = control;
		var explosion = Make("Explosion", Vector3.zero);
		// The explosion template is removed 2 s after each copy appears.
		explosion.AddComponent<destroyThisTimed>().destroyTime = 2;
		Host.Prefab(explosion);
		float[] lanes = { -3.5f, 0, 3.5f };
		for (int i = 0; i < 3; i++)
		{
			// Car i drives in lane lanes[i] at z 40 (i + 1): Car0 starts at (-3.5, 0, 40), Car1 at
			// (0, 0, 80) and Car2 at (3.5, 0, 120), all at speed 8 and inside the barriers' faces
			// at x -7 and 7.
			var car = Sound(Car("Car" + i, new Vector3(lanes[i], 0, 40 * (i + 1)), 8, out var wheels, out var left, out var right), "car_engine");
			// The tag is set after Make, whose default is Untagged; Enemy is what
			// FindWithTag("Enemy") looks for.
			car.tag = "Enemy";
			var ai = car.AddComponent<Opponent_AI>();
			ai.wheels_ = wheels;
			ai.w_l = left;
			ai.w_r = right;
			ai.m_torq = 50;
			ai.timer_AI = 2;
			ai.Ai_ = true;
			ai.explode = explosion;
			car.AddComponent<DestroyPoint>().distance = 30;
		}
		Barriers();
	}
}
