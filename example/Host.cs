// The start program: plays the host's part, as Unity would. It builds the scenes "menu", "loading" and "game" from
// the game's classes, in build order, loads the scene named by its first argument, runs it for the seconds given and
// prints what the screen shows. The tests build the same scenes.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The three AddScene calls are made in menu, loading, game order, so the tests find the loading
/// scene at Application.loadedLevel 1 and the game at 2. Each scene builder creates its objects
/// when the scene loads and fills the scripts' public fields by hand.
/// </summary>
public static class Host {
	/// <summary>
	/// Main and the tests may both call Register, and this flag keeps each scene from being added
	/// twice.
	/// </summary>
	static bool _registered;

	public static void Main(string[] args) {
		Register();
		// With no arguments the menu runs; any other first argument must be one of the three
		// registered names.
		Application.LoadLevel(args.Length > 0 ? args[0] : "menu");
		// Seconds are turned into fixed steps and truncated. With a step of 0.02 s, the default 5
		// s gives 250 steps. InvariantCulture makes "2.5" parse the same in every locale, and text
		// that is not a number throws before anything runs.
		Application.Run((int)((args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 5f) / Time.fixedDeltaTime));
		// Only enabled Text components on active objects are printed, so hidden HUD parts such as
		// the inactive wastedTxt children stay out.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled)) {
			Console.WriteLine(t.gameObject.name + ": " + t.text);
		}
		// Quit is what makes quit handlers run, such as MyGlob saving the player, and the check
		// keeps a scene that already quit from quitting twice.
		if (!Application.isQuit) {
			Application.Quit();
		}
	}

	public static void Register() {
		if (!_registered) {
			_registered = true;
			Application.AddScene("menu", Menu);
			Application.AddScene("loading", Loading);
			Application.AddScene("game", Game);
		}
	}

	/// <summary>
	/// The position is set after parenting, so pos is local to parent; a null parent leaves a root
	/// object at pos in world space.
	/// </summary>
	static GameObject Go(string name, Transform parent, Vector3 pos, params Type[] types) {
		var go = new GameObject(name, types);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>
	/// Creates a new object holding a single component of type T, placed at the origin, and returns
	/// that component rather than the object.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component {
		return Go(name, parent, Vector3.zero, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Deactivates the object so it serves only as a template for Instantiate, and returns the same
	/// object so calls can be chained.
	/// </summary>
	static GameObject Prefab(GameObject go) {
		go.SetActive(false);
		return go;
	}

	static void Menu() {
		Go("menu", null, Vector3.zero, typeof(gMainMenu));
		gBanner banner = Add<gBanner>("banner");
		// The Canvas sits on the banner's own object and starts disabled;
		// BannerShowsAfterSevenSeconds expects gBanner to turn it on later.
		banner.bannerCanvas = banner.gameObject.AddComponent(typeof(Canvas)) as Canvas;
		banner.bannerCanvas.enabled = false;
	}

	static void Loading() {
		gLoader l = Add<gLoader>("loader");
		l.back = new[] { Add<Image>("back0"), Add<Image>("back1") };
		l.img = new Image[2];
		l.imgR = new RectTransform[2];
		for (int i = 0; i < 2; i++) {
			// Listing RectTransform makes the GameObject constructor use it as the transform,
			// which the cast on the next line needs; without it the cast throws.
			l.img[i] = Go("img" + i, null, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
			l.imgR[i] = (RectTransform)l.img[i].transform;
			// Both the image and its background start fully transparent, since alpha is 0. The
			// loader test expects exactly one image to be made visible.
			l.img[i].color = l.back[i].color = new Color(1f, 1f, 1f, 0f);
		}
		l.progress = Add<Image>("progress");
		// Image defaults to a full fill of 1, so the bar is reset to empty here.
		l.progress.fillAmount = 0f;
	}

	// A car's Car-tagged collider two levels down, and where the player gets out.
	static GameObject Vehicle(GameObject root) {
		// The collider hangs under an extra "body" object, two levels below root, and the "Car"
		// tag is set on the collider's own object.
		Go("collider", Go("body", root.transform, Vector3.zero).transform, Vector3.zero, typeof(BoxCollider)).tag = "Car";
		// The point lies 3 units along the root's local -x; the car test checks that the player
		// ends up there after leaving.
		Go("playerExit", root.transform, new Vector3(-3f, 0f, 0f));
		return root;
	}

	static GameObject Car(string name, Vector3 pos) {
		GameObject car = Vehicle(Go(name, null, pos, typeof(Rigidbody), typeof(CarAIControl)));
		// CarAIControl.SelectByPlayer reaches this finder through GetComponentInChildren, so the
		// finder must be a descendant of the car.
		Add<gCollFinder>("finder", car.transform).carAI = car.GetComponent<CarAIControl>();
		return car;
	}

	static gWeaponController.Weapon W(int nums, int typeW, float distance, int damage, GameObject granade = null) {
		// Every weapon gets the same 0.5 s cooldown. A count above 9000, such as 9999, never runs
		// out in gWeaponController.Fire.
		return new gWeaponController.Weapon { nums = nums, typeW = typeW, _distance = distance, damage = damage, delay = 0.5f, granade = granade };
	}

	static void Game() {
		// Templates are built first because the fields set later point at them; explosion is
		// shared by the grenade and the bullet.
		GameObject explosion = Prefab(new GameObject("explosion"));
		gAddVel fx = Prefab(new GameObject("fx", typeof(Rigidbody), typeof(gAddVel))).GetComponent<gAddVel>();
		fx.rb = fx.GetComponent<Rigidbody>();
		gGranade granade = Prefab(new GameObject("granade", typeof(Rigidbody), typeof(gGranade))).GetComponent<gGranade>();
		granade.life = 3f;
		granade.expl = explosion;
		granade.fx = fx.gameObject;
		gBullet bullet = Prefab(new GameObject("bullet", typeof(gBullet))).GetComponent<gBullet>();
		bullet.speed = 60f;
		bullet.maxLife = 3f;
		bullet.explosion = explosion;

		GameObject p = Go("player", null, Vector3.zero, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animation), typeof(SkinnedMeshRenderer), typeof(gCharacter));
		p.tag = "Hero";
		gCharacter c = p.GetComponent<gCharacter>();
		// The cheat car is an inactive copy of a full car, built at the origin.
		c.CheatCar = Prefab(Car("cheatCar", Vector3.zero));
		c.anim = p.GetComponent<Animation>();
		c.rigidBody = p.GetComponent<Rigidbody>();
		c.rigidBody.mass = 17f;
		c.collider = p.GetComponent<CapsuleCollider>();
		c.playerMesh = p.GetComponent<SkinnedMeshRenderer>();
		c.isPlayer = true;
		c.speedMove = 5f;
		c.speedRot = 120f;
		c.speedJump = 5f;
		c.jumper = Add<gJumper>("jumper", p.transform);
		c.jumper.gameObject.AddComponent(typeof(BoxCollider));
		// The "JUMPER" tag and BoxCollider are what the jump test's fake OnCollisionStay contact
		// names as thisCollider.
		c.jumper.gameObject.tag = "JUMPER";
		c.carSelector = Add<gCarSelector>("carSelector", p.transform);
		c.weaponController = Add<gWeaponController>("weapons", p.transform);
		// Slot indices 0 to 7 have types 0, 0, 1, 1, 1, 2, 3, 1. Only slot 0 starts with rounds.
		// For slot 2, range 30 and damage 25 take a bot 10 units ahead from 100 to 75 life.
		c.weaponController.weapons = new[] { W(9999, 0, 1.5f, 10), W(0, 0, 2f, 30), W(0, 1, 30f, 25), W(0, 1, 40f, 35), W(0, 1, 60f, 50), W(0, 2, 0f, 0, granade.gameObject), W(0, 3, 0f, 0, granade.gameObject), W(0, 1, 20f, 60) };
		Transform hud = new GameObject("hud").transform;
		c.weaponMesh = new GameObject[8];
		c.btnWeap = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			c.btnWeap[i] = Go("btn" + i, hud, Vector3.zero);
			// Slot 0 has no mesh, so code that toggles weaponMesh must allow for a null. Both
			// arrays must have the same length as weapons.
			c.weaponMesh[i] = i == 0 ? null : Go("w" + i, c.weaponController.transform, Vector3.zero, typeof(AudioSource));
		}
		c.weaponNums = Add<Text>("weaponNums", hud);
		c.uiMoney = Add<Text>("uiMoney", hud);
		c.uiMoneyS = Add<Text>("uiMoneyS", hud);
		c.uiLife = Add<Text>("uiLife", hud);
		c.uiLifeS = Add<Text>("uiLifeS", hud);
		c.uiTime = Add<Text>("uiTime", hud);
		c.uiTimeS = Add<Text>("uiTimeS", hud);
		c.targetPointer = Go("pointer", null, Vector3.zero, typeof(gPointer));
		c.weather = Add<gWeather>("weather");

		GameObject cam = Go("camera", null, Vector3.zero, typeof(Camera), typeof(gCamera), typeof(gDeathCam), typeof(gMissions));
		cam.tag = "MainCamera";
		cam.GetComponent<gCamera>().player = c;
		gDeathCam d = cam.GetComponent<gDeathCam>();
		d.wastedImg = Add<Image>("wasted", hud);
		d.wastedImgEpic = Add<Image>("wastedEpic", hud);
		// Both wasted images start hidden, and wastedTxt is made inactive only after its two texts
		// are set, which keeps them out of FindObjectsOfType until it is reactivated.
		d.wastedImg.enabled = d.wastedImgEpic.enabled = false;
		d.wastedTxt = Go("wastedTxt", hud, Vector3.zero);
		d.w1 = Add<Text>("w1", d.wastedTxt.transform);
		d.w2 = Add<Text>("w2", d.wastedTxt.transform);
		d.w1.text = d.w2.text = "WASTED";
		d.wastedTxt.SetActive(false);

		MyGlob glob = Go("glob", null, Vector3.zero, typeof(MyGlob), typeof(AudioSource)).GetComponent<MyGlob>();
		glob.player = p.transform;
		glob.sndTake = glob.GetComponent<AudioSource>();

		for (int i = 1; i <= 89; i++) {
			// The 89 waypoints are spaced 2π/89 apart on a radius-75 ring. Point 89 has a = 2π and
			// lands on (75, 0, 0), closing the ring.
			float a = i * 2f * MathF.PI / 89f;
			Go("001 (" + i + ")", null, new Vector3(75f * MathF.Cos(a), 0f, 75f * MathF.Sin(a)), typeof(gBotPath));
		}
		gMoney cash = Prefab(new GameObject("cash", typeof(gMoney))).GetComponent<gMoney>();
		cash.life = 10f;
		gBotCharacter bot = Prefab(new GameObject("bot", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animation), typeof(gBotCharacter))).GetComponent<gBotCharacter>();
		// The tag sits on the bot's own object, which also holds its CapsuleCollider, so weapon
		// raycasts that check for "Bot" can hit it.
		bot.gameObject.tag = "Bot";
		bot.anim = bot.GetComponent<Animation>();
		bot.rigidBody = bot.GetComponent<Rigidbody>();
		bot.collider = bot.GetComponent<CapsuleCollider>();
		bot.money = cash.gameObject;
		bot.speedMove = 2f;
		bot.speedRot = 90f;
		gBotPathFinder finder = Add<gBotPathFinder>("pathFinder");
		// The array holds 89 empty slots, one for each waypoint built above.
		finder.points = new Transform[89];
		finder.bots = new[] { bot.gameObject };

		Go("money", null, new Vector3(5f, 0f, 5f), typeof(gMoney)).GetComponent<gMoney>().money = 100;
		gMoney pack = Go("moneyPack", null, new Vector3(-5f, 0f, 5f), typeof(gMoney)).GetComponent<gMoney>();
		pack.money = 500;
		// Collecting both pickups adds 100 + 500 = 600; only the pack, marked isChanged, stays
		// gone after a reload.
		pack.isChanged = true;
		gAmmoBuy shop = Go("ammoShop", null, new Vector3(10f, 0f, 10f), typeof(gAmmoBuy)).GetComponent<gAmmoBuy>();
		shop.playerChar = c;
		shop.price = 100;
		shop.nameW = "pistol";
		shop.num = 30;
		// The shop sells 30 rounds for slot 2 at 100. With 150 money, one sale goes through and a
		// second is refused at 50.
		shop.id = 2;

		Car("car", new Vector3(20f, 0f, 0f));
		// Going through Vehicle gives the helicopter the same Car-tagged collider and playerExit
		// as a car.
		gHeliController h = Vehicle(Go("heli", null, new Vector3(-20f, 0f, 0f), typeof(Rigidbody), typeof(AudioSource), typeof(gHeliController))).GetComponent<gHeliController>();
		h.rigidBody = h.GetComponent<Rigidbody>();
		h.rigidBody.mass = 100f;
		h.snd = h.GetComponent<AudioSource>();
		// The sound stays disabled until the player takes the helicopter.
		h.snd.enabled = false;
		h.top = Go("rotor", h.transform, new Vector3(0f, 2f, 0f)).transform;
		h.pointShoot1 = Go("muzzle1", h.transform, new Vector3(1f, 0f, 3f)).transform;
		h.pointShoot2 = Go("muzzle2", h.transform, new Vector3(-1f, 0f, 3f)).transform;
		h.bullet = bullet.gameObject;
		h.rotSpeed = 1f;
		h.topSpeed = 50f;
		gBreakable prop = Go("prop", null, new Vector3(0f, 0f, -10f), typeof(Rigidbody), typeof(gBreakable)).GetComponent<gBreakable>();
		prop.force = 5f;
		// The prop starts kinematic and is freed only by a hit that breaks it.
		prop.GetComponent<Rigidbody>().isKinematic = true;
	}
}
