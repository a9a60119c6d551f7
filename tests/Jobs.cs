/*
 * Each test loads one of the scenes that Host builds, drives it through frames, axes, button
 * presses and SendMessage calls, and checks components, PlayerPrefs, the log and the loaded level.
 * The helpers Load, Frames, Press, Axis, Hit, Find, Bot, Spawn and CarCollider come from the Play
 * base class.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test for each job of ../shared/jobs.md.
public class Jobs : Play {
	[Fact]
	public void MainMenuShowsOneVideoAndItsButtonsWork() {
		// Time scale starts at 0.5 so that the later check shows the menu itself sets it back to
		// 1.
		Time.timeScale = 0.5f;
		Load("menu");
		Heyzap.HZVideoAd.Fetch();
		Frames(5);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Ads started", Log);
		// Exactly one log line may show a video; later frames must not show a second.
		Assert.Single(Log.Split('\n'), l => l.Contains("Video ad shown"));
		GameObject menu = GameObject.Find("menu");
		menu.SendMessage("OpenURL", "https://example.com/more");
		Assert.Contains("OpenURL https://example.com/more", Log);
		menu.SendMessage("Exit");
		Assert.Contains("Simple ad shown", Log);
		Assert.True(Application.isQuit);
		// The Exit message set the quit flag, and it is cleared again before the loading scene is
		// requested.
		Application.isQuit = false;
		menu.SendMessage("LoadLoadingScene");
		Frames(1);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void BannerShowsAfterSevenSeconds() {
		Load("menu");
		Canvas canvas = Find<Canvas>("banner");
		// The canvas must still be off after 345 frames and on by frame 350.
		Frames(345);
		Assert.False(canvas.enabled);
		Frames(5);
		Assert.True(canvas.enabled);
		canvas.SendMessage("OpenURL", "https://example.com/b");
		Assert.Contains("OpenURL https://example.com/b", Log);
	}

	[Fact]
	public void LoaderShowsAnImageThenLoadsTheGameWithProgress() {
		Load("loading");
		Frames(10);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The loader may pick either image; whichever it picks, the other must stay fully
		// transparent.
		int id = Find<Image>("img0").color.a > 0f ? 0 : 1;
		Assert.Equal(0f, Find<Image>("img" + (1 - id)).color.a);
		Transform img = GameObject.Find("img" + id).transform;
		Assert.True(img.localPosition.x > 0f && img.localScale.x > 1f);
		// At 180 frames the loading scene is still current with a partly filled bar; by 210 frames
		// the game scene, index 2, is loaded.
		Frames(170);
		Assert.Equal(1, Application.loadedLevel);
		Assert.InRange(Find<Image>("progress").fillAmount, 0.1f, 0.9f);
		Frames(30);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void AxesTurnAndPushThePlayerAndJumpNeedsGround() {
		Load("game");
		gCharacter p = Player;
		Axis("Vertical", -1f);
		Frames(3);
		// With the speedMove of 5 set in Host.Game, full backward input gives -2.5 along z, half
		// speed backwards.
		Assert.Equal(-2.5f, p.rigidBody.velocity.z, 3);
		Assert.Equal("Walking_back", p.anim.clip);
		Axis("Vertical", 0.3f);
		Frames(1);
		Assert.Equal("Walking", p.anim.clip);
		Axis("Vertical", 1f);
		Frames(1);
		Assert.Equal("Run", p.anim.clip);
		Axis("Vertical", 0f);
		Axis("Horizontal", 0.5f);
		Frames(10);
		// 12 degrees equals speedRot 120 × input 0.5 × 10 frames × 0.02 s, which holds if each
		// frame is 0.02 s.
		Assert.Equal(12f, p.transform.rotation.eulerAngles.y, 1);
		Assert.Equal("Combat_mode", p.anim.clip);
		Press("Jump");
		// Without ground contact the first jump press changes nothing.
		Assert.Equal(0f, p.rigidBody.velocity.y);
		Collider ground = new GameObject("ground", typeof(BoxCollider)).GetComponent<Collider>();
		// This fakes ground touching the jumper's BoxCollider, and only then does a jump take
		// speedJump, 5.
		p.jumper.SendMessage("OnCollisionStay", new Collision { collider = ground, contacts = new[] { new ContactPoint { thisCollider = p.jumper.GetComponent<BoxCollider>() } } });
		Press("Jump");
		Assert.Equal(5f, p.rigidBody.velocity.y, 3);
	}

	[Fact]
	public void FireShootsABotInRangeAndThrowsAGrenade() {
		Load("game");
		gCharacter p = Player;
		gBotCharacter bot = Bot(new Vector3(0f, 0f, 10f));
		p.weaponController.weapons[2].nums = 5;
		p.weaponController.weapons[5].nums = 1;
		// Slot 1 is empty, so moving on from slot 0 must land on slot 2; the next move skips the
		// empty slots 3 and 4 to reach 5.
		p.NextWeapon();
		Press("Fire");
		Assert.Equal(4, p.weaponController.weapons[2].nums);
		Assert.Equal("4", p.weaponNums.text);
		// The bot is 10 units ahead, within slot 2's range of 30, so it goes from 100 to 100 - 25
		// = 75.
		Assert.Equal(75, bot.life);
		Assert.Equal("Fire_standing", p.anim.clip);
		Assert.True(p.weaponMesh[2].GetComponent<AudioSource>().isPlaying);
		p.NextWeapon();
		Assert.True(p.weaponMesh[5].activeSelf && !p.weaponMesh[2].activeSelf && p.btnWeap[5].activeSelf);
		Press("Fire");
		Assert.Equal("Grenade_throw", p.anim.clip);
		Assert.Single(Object.FindObjectsOfType<gGranade>());
		Assert.Equal("0", p.weaponNums.text);
	}

	[Fact]
	public void TapLocksOnABotUntilStrongInput() {
		Load("game");
		gCharacter p = Player;
		gBotCharacter bot = Bot(new Vector3(5f, 0f, 10f));
		// gCamera is disabled so it does not move the camera that is aimed by hand below.
		Camera.main.GetComponent<gCamera>().enabled = false;
		Camera.main.transform.position = new Vector3(0f, 1f, 0f);
		Camera.main.transform.LookAt(bot.transform.position);
		// A tap at the screen's centre sends a ray straight along the camera's forward, which is
		// aimed at the bot.
		Input.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Frames(30);
		Assert.Same(bot.transform, p.target);
		Assert.InRange((p.targetPointer.transform.position - bot.transform.position).y, 1.3f, 1.7f);
		// The bot at (5, 0, 10) is atan2(5, 10) ≈ 26.6 degrees to the right, which lies in 10 to
		// 30.
		Assert.InRange(p.transform.rotation.eulerAngles.y, 10f, 30f);
		Transform holder = p.weaponController.transform;
		// A dot product above 0.99 means the weapon holder points within about 8 degrees of the
		// bot.
		Assert.True(Vector3.Dot(holder.forward, (bot.transform.position - holder.position).normalized) > 0.99f);
		Axis("Horizontal", 1f);
		Frames(1);
		Assert.Null(p.target);
		// When the lock drops, the pointer is parked far off at (1000, 1000, 1000).
		Assert.Equal(new Vector3(1000f, 1000f, 1000f), p.targetPointer.transform.position);
	}

	[Fact]
	public void SubmitEntersDrivesAndLeavesACar() {
		Load("game");
		gCharacter p = Player;
		Transform car = GameObject.Find("car").transform;
		p.carSelector.SendMessage("OnTriggerEnter", CarCollider("car"));
		// Two fixed steps a frame see one press once.
		Time.captureFramerate = 25;
		Press("Submit", 2);
		Time.captureFramerate = 0;
		Assert.True(p.inCar && p.rigidBody.isKinematic && !p.playerMesh.enabled);
		// Entering the car removes its gCollFinder.
		Assert.Null(car.GetComponentInChildren<UnityStandardAssets.Vehicles.Car.gCollFinder>());
		Axis("Vertical", 1f);
		Frames(10);
		Axis("Vertical", 0f);
		Assert.True(car.position.z > 3f);
		// The player rides along with the car, staying within 0.5 of it.
		Assert.True(Vector3.Distance(car.position, p.transform.position) < 0.5f);
		Frames(1);
		Press("Submit", 2);
		Assert.False(p.inCar || p.rigidBody.isKinematic || !p.playerMesh.enabled);
		Assert.True(Vector3.Distance(car.FindChild("playerExit").position, p.transform.position) < 0.01f);
		Vector3 parked = car.position;
		Frames(5);
		// A car the player has left stays parked and does not move over the next frames.
		Assert.Equal(parked, car.position);
		// Back on foot, gCamera's dist 6 and height 3 put the camera √(36 + 9) ≈ 6.7 from the
		// player.
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, p.transform.position), 6f, 7f);
	}

	[Fact]
	public void HelicopterSpinsUpClimbsTurnsShootsAndWindsDown() {
		Load("game");
		gCharacter p = Player;
		gHeliController h = Find<gHeliController>("heli");
		p.carSelector.SendMessage("OnTriggerEnter", CarCollider("heli"));
		Press("Submit", 2);
		Assert.Equal(5, MyGlob.Instance.policeStars);
		Frames(200);
		// In the helicopter the distances are tripled to 18 and 9, giving about 20.1, well over
		// 15.
		Assert.True(Vector3.Distance(Camera.main.transform.position, h.transform.position) > 15f);
		Assert.Equal(1f, h.snd.pitch, 1);
		Assert.True(h.snd.enabled && h.snd.isPlaying);
		Press("Jump", 5);
		Assert.True(h.rigidBody.velocity.y > 1f);
		Axis("Horizontal", 0.5f);
		Frames(5);
		Axis("Horizontal", 0f);
		// eulerAngles wraps into 0–360, so a small negative roll from turning reads as above 180.
		Assert.True(h.transform.rotation.eulerAngles.y > 0f && h.transform.rotation.eulerAngles.z > 180f);
		Press("Fire");
		gBullet first = Object.FindObjectsOfType<gBullet>().Single();
		// The two muzzles alternate: the first shot starts at muzzle2, 40 more frames of held fire
		// add no second bullet while the first lives, and the next shot comes from muzzle1.
		Assert.True(Vector3.Distance(first.transform.position, h.pointShoot2.position) < 1f);
		Press("Fire", 40);
		Assert.Single(Object.FindObjectsOfType<gBullet>());
		Frames(10);
		Press("Fire");
		gBullet second = Object.FindObjectsOfType<gBullet>().Single(b => b != first);
		Assert.True(Vector3.Distance(second.transform.position, h.pointShoot1.position) < 1f);
		Press("Submit");
		Frames(200);
		Assert.False(h.snd.enabled);
	}

	[Fact]
	public void CarHitsAndFallsKillAndTheLevelReloadsWithMoneyAndNoAmmo() {
		Load("game");
		gCharacter p = Player;
		p.money = 300;
		p.weaponController.weapons[2].nums = 7;
		// A hit at 50 takes 10 life, and the HUD's short label shows ♥90.
		Hit(p, 50f);
		Assert.Equal(90, p.life);
		Assert.Equal("♥90", Find<Text>("uiLifeS").text);
		p.transform.position = new Vector3(0f, -20f, 0f);
		Frames(6);
		Assert.Equal("Daying_on_back", p.anim.clip);
		Assert.Equal(300, PlayerPrefs.GetInt("player_money"));
		// After death the money stays saved at 300, while slot 2's 7 rounds are saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("player_w2"));
		Frames(150);
		Assert.True(Camera.main.transform.position.y > -14f);
		Assert.True(Find<Image>("wasted").enabled && Find<Image>("wasted").color.a > 0f);
		Assert.Equal("WASTED", Find<Text>("w1").text);
		Frames(150);
		// The reloaded scene has a new player that keeps the 300 money and has no ammo.
		Assert.NotSame(p, Player);
		Assert.Equal(300, Player.money);
		Assert.Equal(0, Player.weaponController.weapons[2].nums);
	}

	[Fact]
	public void HudShowsTheSunAsTimeOfDay() {
		Load("game");
		gWeather w = Find<gWeather>("weather");
		Frames(10);
		Assert.True(w.a > 0f);
		w.a = 100f;
		w.speed = 0f;
		Frames(60);
		// With the angle frozen at 100 and speed 0, the clock must read 15:00.
		Assert.Equal("15:00", Find<Text>("uiTime").text);
	}

	[Fact]
	public void HeroCollectsMoneyAndAHiddenPackStaysFound() {
		Load("game");
		gCharacter p = Player;
		Transform money = GameObject.Find("money").transform;
		Vector3 pos = money.position;
		Frames(10);
		// A pickup left alone bobs and spins.
		Assert.NotEqual(pos.y, money.position.y);
		Assert.NotEqual(0f, money.rotation.eulerAngles.y);
		money.SendMessage("OnTriggerEnter", p.collider);
		GameObject.Find("moneyPack").SendMessage("OnTriggerEnter", p.collider);
		// 100 from the loose money plus 500 from the pack gives 600.
		Assert.Equal(600, p.money);
		Assert.Equal("$600", p.uiMoney.text);
		Assert.True(MyGlob.Instance.sndTake.isPlaying);
		Load("game");
		// After a reload the found pack is gone while ordinary money is back, and the log shows
		// the pack counted once.
		Assert.Null(GameObject.Find("moneyPack"));
		Assert.NotNull(GameObject.Find("money"));
		Assert.Contains("Money packs found: 1", Log);
	}

	[Fact]
	public void AmmoShopSpinsNearAndSellsOnlyWhatMoneyCovers() {
		Load("game");
		gCharacter p = Player;
		gAmmoBuy shop = Find<gAmmoBuy>("ammoShop");
		// This runs to the next frame count that is a multiple of 300; from frame 7, for example,
		// it runs 293 frames.
		Frames(300 - Time.frameCount % 300);
		Quaternion r = shop.transform.rotation;
		Frames(1);
		Assert.NotEqual(r, shop.transform.rotation);
		p.money = 150;
		shop.SendMessage("OnTriggerEnter", p.collider);
		shop.SendMessage("OnTriggerEnter", p.collider);
		// 150 - 100 = 50; the second touch is refused because 50 does not cover the price of 100.
		Assert.Equal(50, p.money);
		Assert.Equal(30, p.weaponController.weapons[2].nums);
		Assert.True(MyGlob.Instance.sndTake.isPlaying);
		Assert.Equal(1, Find<gMissions>("camera").count);
	}

	[Fact]
	public void BotsSpawnOnTheRingWalkTheWaypointsAndAreRemovedFarAway() {
		Load("game");
		// The last waypoint's next is the first, closing the ring.
		Assert.Same(GameObject.Find("001 (1)").transform, Find<gBotPath>("001 (89)").next);
		for (int i = 1; i <= 89; i += 2) {
			// Every odd-numbered waypoint is moved from radius 75 to radius 37.5.
			GameObject.Find("001 (" + i + ")").transform.position *= 0.5f;
		}
		Frames(360);
		gBotCharacter[] bots = Object.FindObjectsOfType<gBotCharacter>();
		Assert.NotEmpty(bots);
		Assert.All(bots, b => Assert.InRange(b.transform.position.magnitude, 50f, 100f));
		gBotCharacter bot = bots[0];
		Find<gBotPath>("001 (5)").SendMessage("OnTriggerEnter", bot.collider);
		// Touching waypoint 5 sends the bot on toward waypoint 6.
		Assert.Equal(GameObject.Find("001 (6)").transform.position, bot.target);
		bot.SetPanic();
		Frames(1);
		Assert.Equal("Run", bot.anim.clip);
		bot.transform.position = new Vector3(200f, 0f, 0f);
		Frames(60);
		// A bot moved 200 away is destroyed within 60 frames.
		Assert.True(bot == null);
	}

	[Fact]
	public void PropsBreakOnceAndGrenadesAndBulletsExplode() {
		Load("game");
		Rigidbody prop = Find<Rigidbody>("prop");
		Rigidbody ball = new GameObject("ball", typeof(Rigidbody)).GetComponent<Rigidbody>();
		Hit(prop, 4f, null, ball);
		Assert.True(prop.isKinematic);
		Hit(prop, 8f, null, ball);
		Hit(prop, 20f, null, ball);
		Assert.False(prop.isKinematic);
		// The hit at 4 leaves the prop kinematic, the hit at 8 frees it, and the velocity stays 8
		// after the hit at 20, so the prop breaks only once.
		Assert.Equal(8f, prop.velocity.x);
		gGranade granade = Spawn<gGranade>(Player.weaponController.weapons[5].granade, new Vector3(0f, 0f, 30f));
		Frames(140);
		Assert.Null(GameObject.Find("explosion"));
		Frames(20);
		// With a life of 3, the grenade must explode between frame 140 and frame 160.
		Assert.True(granade == null && GameObject.Find("explosion") != null);
		Frames(1);
		gAddVel[] fx = Object.FindObjectsOfType<gAddVel>();
		Assert.InRange(fx.Length, 5, 9);
		// Every fragment moves, with no vertical velocity.
		Assert.All(fx, f => Assert.True(f.rb.velocity.y == 0f && f.rb.velocity.magnitude > 0f));
		Find<gHeliController>("heli").SendMessage("Shoot");
		gBullet bullet = Object.FindObjectsOfType<gBullet>().Single();
		new GameObject("wall", typeof(BoxCollider)).transform.position = bullet.transform.position + bullet.transform.forward * 20f;
		Frames(20);
		// A wall placed 20 ahead stops the bullet within 20 frames; the unblocked bullet that
		// follows is gone by its maxLife of 3.
		Assert.True(bullet == null);
		Find<gHeliController>("heli").SendMessage("Shoot");
		Frames(160);
		Assert.Empty(Object.FindObjectsOfType<gBullet>());
	}

	[Fact]
	public void PlayerLoadsWithTheSceneAndSavesOnPauseAndQuit() {
		PlayerPrefs.SetFloat("player_x", 3f);
		PlayerPrefs.SetInt("player_money", 42);
		PlayerPrefs.SetInt("player_w3", 12);
		Load("game");
		gCharacter p = Player;
		Assert.Equal(3f, p.transform.position.x);
		Assert.Equal(100, p.life);
		Assert.Equal(42, p.money);
		Assert.Equal(12, p.weaponController.weapons[3].nums);
		p.Damage(45);
		GameObject.Find("glob").SendMessage("OnApplicationPause", false);
		Assert.Equal(0, PlayerPrefs.GetInt("player_life"));
		GameObject.Find("glob").SendMessage("OnApplicationPause", true);
		// A pause event with false saves nothing; one with true saves 100 - 45 = 55 life.
		Assert.Equal(55, PlayerPrefs.GetInt("player_life"));
		p.money = 7;
		Application.Quit();
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(7, PlayerPrefs.GetInt("player_money"));
	}

	[Fact]
	public void CheatsAndMessagesReachThePlayer() {
		Load("game");
		gCharacter p = Player;
		p.Damage(50);
		p.SendMessage("CHEATHEALTH");
		Assert.Equal(100, p.life);
		p.SendMessage("CHEATMONEY");
		p.SendMessage("AddMoney", 10);
		// Health is restored to 100, and the money cheat plus the 10 added gives 260.
		Assert.Equal(260, p.money);
		p.SendMessage("CHEATMACHETE");
		p.NextWeapon();
		Assert.Equal(1, p.currWeapID);
		// The machete cheat fills slot 1, which NextWeapon then selects and which shows as
		// endless.
		Assert.Equal("∞", p.weaponNums.text);
		p.SendMessage("AddPoliceWeapon");
		Assert.Equal(10, p.weaponController.weapons[3].nums);
		p.SendMessage("CHEATCAR");
		Transform car = GameObject.Find("cheatCar").transform;
		// The cheat car appears 5 ahead of the player, turned 90 degrees.
		Assert.Equal(new Vector3(0f, 0f, 5f), car.position);
		Assert.Equal(90f, car.rotation.eulerAngles.y, 2);
		Frames(2);
		Vector3 still = Camera.main.transform.position;
		p.CameraShake();
		Frames(1);
		Assert.NotEqual(still, Camera.main.transform.position);
		Frames(30);
		// The shake moves the camera, and after 30 frames it is back where it was before.
		Assert.Equal(still, Camera.main.transform.position);
	}
}
