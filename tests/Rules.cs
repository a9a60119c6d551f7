/*
 * Checks the game scene's rules one at a time. Each test loads "game", then sets fields, sends
 * messages or simulates input through Play's helpers, and checks the outcome after a counted
 * number of frames. Frame counts are part of what the asserts check.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules and branches that the jobs rest on.
public class Rules : Play {
	[Fact]
	public void NextWeaponSkipsEmptySlotsAndWraps() {
		Load("game");
		gCharacter p = Player;
		// Only slot 7 gets a round, so NextWeapon is expected to go to 7 and then wrap to 0.
		p.weaponController.weapons[7].nums = 1;
		p.NextWeapon();
		Assert.Equal(7, p.currWeapID);
		p.NextWeapon();
		Assert.Equal(0, p.currWeapID);
	}

	[Fact]
	public void WeaponsFireOnlyWhenReadyWithAmmoAndHitOnlyInRange() {
		Load("game");
		gCharacter p = Player;
		gBotCharacter bot = Bot(new Vector3(0f, 0f, 10f));
		Press("Fire");
		// After one shot, the bot 10 units away keeps full life and slot 0 keeps its 9999 rounds.
		Assert.Equal(9999, p.weaponController.weapons[0].nums);
		Assert.Equal(100, bot.life);
		p.weaponController.weapons[2].nums = 3;
		p.NextWeapon();
		// Ten held frames spend one of three rounds. Twenty more frames spend another round and
		// take the bot from 100 to 50 life.
		Press("Fire", 10);
		Assert.Equal(2, p.weaponController.weapons[2].nums);
		Press("Fire", 20);
		Assert.Equal(1, p.weaponController.weapons[2].nums);
		Assert.Equal(50, bot.life);
		p.weaponController.SetWeapon(5);
		p.weaponController.Fire();
		// Firing slot 5 is expected to create no grenade.
		Assert.Empty(Object.FindObjectsOfType<gGranade>());
	}

	[Fact]
	public void OnlyCarHitsAboveTenHurtThePlayer() {
		Load("game");
		gCharacter p = Player;
		Hit(p, 10f);
		Hit(p, 50f, p.jumper.GetComponent<Collider>());
		Assert.Equal(100, p.life);
	}

	[Fact]
	public void BotsAreHurtPanicDieAndDropMoneyThatVanishes() {
		Load("game");
		gBotCharacter hit = Bot(new Vector3(0f, 0f, 10f));
		Hit(hit, 5f);
		Hit(hit, 12.7f);
		// Of hits at 5 and 12.7, only the second is expected to hurt, taking life from 100 to 88
		// with the Hit_from_front clip.
		Assert.Equal(88, hit.life);
		Assert.Equal("Hit_from_front", hit.anim.clip);
		hit.Damage(10);
		Frames(60);
		// After 10 more damage and 60 frames, the bot's state is expected to be 2.
		Assert.Equal(2, hit.state);
		Hit(hit, 20f);
		gBotCharacter shot = Bot(new Vector3(0f, 0f, -10f));
		shot.Damage(100);
		gBotCharacter weak = Bot(new Vector3(10f, 0f, 0f));
		weak.life = 10;
		Hit(weak, 20f);
		// There are three deaths: a 20-speed hit on the hurt bot, 100 damage, and a 20-speed hit
		// on a bot at 10 life.
		Assert.False(hit.isLife || shot.isLife || weak.isLife || hit.collider.enabled);
		Assert.Equal(3, MyGlob.Instance.death);
		gMoney[] drops = Object.FindObjectsOfType<gMoney>().Where(m => m.hasLife).ToArray();
		// Each death leaves one live gMoney worth 10 to 99. Bots are gone after 110 frames, and
		// live money after 400 more.
		Assert.Equal(3, drops.Length);
		Assert.All(drops, m => Assert.InRange(m.money, 10, 99));
		Frames(110);
		Assert.True(hit == null && shot == null && weak == null);
		Frames(400);
		Assert.DoesNotContain(Object.FindObjectsOfType<gMoney>(), m => m.hasLife);
	}

	[Fact]
	public void JumperLosesTheGroundFiveStepsAfterLeavingIt() {
		Load("game");
		gJumper jumper = Player.jumper;
		Collider ground = new GameObject("ground", typeof(BoxCollider)).GetComponent<Collider>();
		jumper.SendMessage("OnCollisionStay", new Collision { collider = ground, contacts = new[] { new ContactPoint { thisCollider = ground } } });
		// A contact whose thisCollider is the ground does not enable jumping. A contact on the
		// jumper's own collider does, and after exit canJump holds for four frames and is false on
		// the fifth.
		Assert.False(jumper.canJump);
		jumper.SendMessage("OnCollisionStay", new Collision { collider = ground, contacts = new[] { new ContactPoint { thisCollider = jumper.GetComponent<Collider>() } } });
		jumper.SendMessage("OnCollisionExit", new Collision { collider = ground });
		Frames(4);
		Assert.True(jumper.canJump);
		Frames(1);
		Assert.False(jumper.canJump);
	}

	[Fact]
	public void FreeCarBrakesWhileItsFinderHoldsSomething() {
		Load("game");
		Rigidbody car = Find<Rigidbody>("car");
		Frames(150);
		// Left free, the car reaches speed 8 in 150 frames. With the player in the finder it drops
		// below 1.5 within 40 frames, and it passes 2 within 30 frames after exit.
		Assert.Equal(8f, car.velocity.magnitude, 0);
		GameObject.Find("finder").SendMessage("OnTriggerEnter", Player.collider);
		Frames(40);
		Assert.True(car.velocity.magnitude < 1.5f);
		GameObject.Find("finder").SendMessage("OnTriggerExit", Player.collider);
		Frames(30);
		Assert.True(car.velocity.magnitude > 2f);
	}
}
