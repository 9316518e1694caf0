/*
 * Tests that build the race scene, or a few objects by hand, step the frame loop with Engine.Frame
 * or runTo, and check lives, active flags, names, parents and logged lines. Engine state is
 * static, so each test starts from the constructor's Engine.Clear. Console output, including
 * Debug.Log and logged sound names, goes to a StringWriter that tests search through
 * log.ToString().
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the engine stand-in's scene is static.
public class GameTests {
	readonly StringWriter log = new StringWriter();

	public GameTests() {
		Engine.Clear();
		Console.SetOut(log);
	}

	/// <summary>
	/// Each frame adds 1/30 s times Time.timeScale, so this stops at most one frame past the
	/// target; runTo(1.9f) from zero runs about 57 frames.
	/// </summary>
	static void runTo(float time) {
		while (Time.time < time) Engine.Frame(1f / 30);
	}

	static T find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// Compares forward with the unit vector toward point within 1e-4, so distance does not count.
	/// </summary>
	static void assertFacing(Transform t, Vector3 point) {
		Vector3 d = point - t.position;
		Assert.True(Vector3.Distance(t.forward, d * (1 / Vector3.Distance(d, Vector3.zero))) < 1e-4f);
	}

	/// <summary>
	/// The colliding object is a new scene object whose name and tag are both the given tag.
	/// </summary>
	static Collision hitBy(string tag) => new Collision { gameObject = new GameObject(tag) { tag = tag } };

	[Fact]
	public void RaceStartHoldsThePlayerThroughTheCountdownThenReleasesTheRace() {
		// CarId 1 picks PlayerCar2, registered after Build with the CenterOfMass child that the
		// camera script must point at.
		PlayerPrefs.SetInt("CarId", 1);
		RaceScene.Build();
		var prefab = Engine.Prefab(new GameObject("PlayerCar2") { tag = "Car" }, "Prefabs/PlayerCar2");
		prefab.AddComponent<Car>();
		prefab.AddComponent<NitroScript>();
		new GameObject("CenterOfMass").transform.parent = prefab.transform;
		var label = find<countDowno>("RaceController").CarPositionsLbl;

		// By 1.9 s the car is spawned but its scripts and the label stay off; by 2.5 s they are
		// on.
		runTo(1.9f);
		var car = GameObject.FindGameObjectWithTag("Car");
		Assert.Equal("PlayerCar2(Clone)", car.name);
		Assert.False(car.GetComponent<Car>().enabled || car.GetComponent<NitroScript>().enabled || label.activeSelf);

		runTo(2.5f);
		Assert.True(car.GetComponent<Car>().enabled && car.GetComponent<NitroScript>().enabled && label.activeSelf);
		foreach (string tag in new[] { "aicar", "aicar2", "aicar4", "guncontroller" })
			Assert.All(GameObject.FindGameObjectWithTag(tag).GetComponents<MonoBehaviour>(), m => Assert.True(m.enabled));
		Assert.Null(GameObject.FindGameObjectWithTag("scamera"));
		Assert.Null(GameObject.FindGameObjectWithTag("twc"));
		var cameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarCameraScript>();
		Assert.Same(car.transform.GetChild(0), cameraScript.car);
		Assert.Same(car, cameraScript.carObj);
	}

	[Fact]
	public void EnemyInRangeAimsAndFiresEveryDelay() {
		RaceScene.Build();
		// By 1.2 s one shot of hitPower 5 has landed, 100 to 95; by 2.2 s, one 1 s delay later,
		// another makes 90.
		runTo(1.2f);
		var enemy = find<Enemy>("AICar");
		var player = find<JoyStickFPSController>("Player");
		Vector3 car = GameObject.FindGameObjectWithTag("Car").transform.position;
		assertFacing(enemy.externalGun.transform, car);
		Assert.Contains("Sound: enemyShooting", log.ToString());
		Assert.Equal(95, player.life);
		var bullet = GameObject.Find("EnemyBullet(Clone)").transform;
		Assert.Same(enemy.transform, bullet.parent);
		// With the enemy at z 20, this local position puts the bullet at world (0, 6, 22).
		Assert.Equal(new Vector3(0, 6, 2), bullet.localPosition);
		assertFacing(bullet, car);

		runTo(2.2f);
		Assert.Equal(90, player.life);
	}

	[Fact]
	public void EnemyShotIsCancelledOutOfRangeAndIgnoredWithoutController() {
		RaceScene.Build();
		runTo(0.5f);
		var car = GameObject.FindGameObjectWithTag("Car").transform;
		// At z -50 the car is 70 from the enemy at z 20, beyond shootingRange 30.
		car.position = new Vector3(0, 0, -50);
		runTo(1.5f);
		Assert.DoesNotContain("Fire bullet", log.ToString());

		car.position = Vector3.zero;
		// Back at the origin the shot fires, but without a controller the player keeps 100.
		find<EnemyManager>("EnemyManager").joyStickFpsController = null;
		runTo(2.7f);
		Assert.Contains("Fire bullet", log.ToString());
		Assert.Equal(100, find<JoyStickFPSController>("Player").life);
	}

	[Fact]
	public void EnemyLosesLifeAndDiesOnceAsACarKill() {
		RaceScene.Build();
		Engine.Frame(0.1f);
		var manager = find<EnemyManager>("EnemyManager");
		var hit = new RaycastHit { transform = GameObject.Find("AICar").transform };
		manager.updateEnemyHealth(60, hit);
		Assert.Equal(40, hit.transform.GetComponent<Enemy>().life);

		// Two more hits of 60 take the enemy below zero, yet the private kill count must be 1.
		manager.updateEnemyHealth(60, hit);
		manager.updateEnemyHealth(60, hit);
		Engine.Frame(0.1f);
		Assert.Null(GameObject.Find("AICar"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.Equal(1, typeof(EnemyManager).GetField("enemyCarKillCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));
	}

	[Fact]
	public void TouchAndRocketOnTheChasedCarCostTheCarHitPowerAndBustTheRace() {
		RaceScene.Build();
		var raceEnd = new GameObject("RaceEnd") { tag = "raceEnd" }.AddComponent<RaceEndScript>();
		Engine.Frame(0.1f);
		var aiCar = GameObject.Find("AICar");
		// A touch from the player car costs hitPower 5, 100 to 95; a rocket then busts the race,
		// turns off the AI car's scripts, makes it kinematic and parents the explosion to child 1,
		// Body.
		aiCar.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.FindGameObjectWithTag("Car") });
		Assert.Equal(95, find<JoyStickFPSController>("Player").life);

		aiCar.SendMessage("OnCollisionEnter", hitBy("rocket"));
		Assert.True(raceEnd.isBusted);
		Assert.Contains("busted", log.ToString());
		Assert.All(aiCar.GetComponents<MonoBehaviour>(), m => Assert.False(m.enabled));
		Assert.True(aiCar.rigidbody.isKinematic);
		Assert.Same(aiCar.transform.GetChild(1), GameObject.Find("Explosion(Clone)").transform.parent);
	}

	[Fact]
	public void BulletsWearDownAnObstacleWhileADisabledEnemyIgnoresThem() {
		RaceScene.Build();
		var enemy = find<Enemy>("AICar");
		enemy.isObstacles = true;
		enemy.life = 1;
		Engine.Frame(0.1f);
		var bullet = hitBy("bullet");
		// At life 1 the first bullet leaves the obstacle active; the second hides it with a big
		// explosion.
		enemy.gameObject.SendMessage("OnCollisionEnter", bullet);
		Assert.True(enemy.gameObject.activeSelf);
		enemy.gameObject.SendMessage("OnCollisionEnter", bullet);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("BigExplosion(Clone)"));

		enemy.gameObject.SetActive(true);
		enemy.enabled = false;
		enemy.gameObject.SendMessage("OnCollisionEnter", bullet);
		// Life -1 shows the two bullets cost 2 in all and the disabled enemy ignored the third.
		Assert.Equal(-1, enemy.life);
	}

	[Fact]
	public void GunFiresFlashCartridgeAndRayThenCoolsDownAndStops() {
		RaceScene.Build();
		Engine.Frame(0.1f);
		var guns = find<GunsManager>("GunController");
		var gun = find<Gun>("Gun");
		guns.startFire();
		Assert.Equal(gun.muzzlePosition.position, GameObject.Find("MuzzleFlash(Clone)").transform.position);
		Assert.Same(gun.transform, GameObject.Find("Cartridge(Clone)").transform.parent);
		// The enemy straight ahead takes the gun's power of 40, 100 to 60.
		Assert.Equal(60, find<Enemy>("AICar").life);
		Assert.True(guns.isInShoot());

		Engine.Frame(0.1f);
		// The flash is gone after one 0.1 s frame; isInShoot stays true until the 0.5 s fireRate
		// has passed.
		Assert.Null(GameObject.Find("MuzzleFlash(Clone)"));
		Assert.True(guns.isInShoot());
		runTo(Time.time + 0.5f);
		Assert.False(guns.isInShoot());
		guns.stopFire();
		Assert.False(gun.animation.isPlaying);
	}

	[Fact]
	public void TankFiresWithoutFlashOrCartridgeAndAMissHarmsNothing() {
		RaceScene.Build();
		Engine.Frame(0.1f);
		find<JoyStickFPSController>("Player").isTank = true;
		var guns = find<GunsManager>("GunController");
		guns.startFire();
		Assert.Null(GameObject.Find("MuzzleFlash(Clone)"));
		Assert.Null(GameObject.Find("Cartridge(Clone)"));
		Assert.Equal(60, find<Enemy>("AICar").life);

		// Turning 90 degrees about y points forward along +x, away from the enemy at (0, 0, 20),
		// so this shot misses.
		guns.crossHairCamera.transform.Rotate(0, 90, 0);
		guns.startFire();
		Assert.Equal(60, find<Enemy>("AICar").life);
	}

	[Fact]
	public void ScopeOnlyOnAScopedGunAndTheNextPressRestoresTheCrosshair() {
		RaceScene.Build();
		var gun = find<Gun>("Gun");
		var model = GameObject.Find("GunModel");
		Engine.Frame(0.1f);
		var guns = find<GunsManager>("GunController");
		gun.isScoped = false;
		// With isScoped false nothing changes; with true each press toggles, and closing brings
		// getCrossHairValue back to 60 and the lever y to 0.
		guns.enableScope();
		Assert.False(guns.getScopeStatus() || guns.scope.activeSelf);

		gun.isScoped = true;
		guns.enableScope();
		Assert.True(guns.getScopeStatus() && guns.scope.activeSelf);
		Assert.False(guns.crossHair.activeSelf || model.activeSelf);
		guns.crossHairCamera.fieldOfView = 20;
		guns.zoomLever.transform.localPosition = new Vector3(0, 3, 0);
		Assert.Equal((20f, 20f), (guns.getCrossHairValue(), guns.getScopePower()));

		guns.enableScope();
		Assert.False(guns.getScopeStatus() || guns.scope.activeSelf);
		Assert.True(guns.crossHair.activeSelf && model.activeSelf);
		Assert.Equal((60f, 0f), (guns.getCrossHairValue(), guns.zoomLever.transform.localPosition.y));
	}

	[Fact]
	public void HelicopterFacesTenUnitsAboveItsTargetEveryFrame() {
		var helicopter = new GameObject("Helicopter").AddComponent<HellicopterMovement>();
		helicopter.targetAiCar = new GameObject("AICar").transform;
		helicopter.targetAiCar.position = new Vector3(0, 0, 10);
		Engine.Frame(0.1f);
		// From the origin toward (0, 10, 10): pitch -atan2(10, 10) = -45 degrees, yaw 0, so
		// forward is about (0, 0.707, 0.707).
		assertFacing(helicopter.transform, new Vector3(0, 10, 10));
		helicopter.targetAiCar.position = new Vector3(10, -10, 0);
		Engine.Frame(0.1f);
		// Aiming at (10, 0, 0) gives yaw atan2(10, 0) = 90 degrees and pitch 0.
		assertFacing(helicopter.transform, new Vector3(10, 0, 0));
	}

	[Fact]
	public void ObjectRotationTurnsSpeedDegreesASecondAboutEachChosenAxis() {
		var spinner = new GameObject("Coin").AddComponent<ObjectRotation>();
		spinner.speed = 90;
		spinner.x = true;
		spinner.z = true;
		Engine.Frame(0.5f);
		Engine.Frame(0.5f);
		// Two 0.5 s frames at 90 degrees a second add 45 + 45 = 90 about x and z only.
		Assert.Equal(new Vector3(90, 0, 90), spinner.transform.rotation.eulerAngles);
	}

	[Fact]
	public void AnimationEndEventRestoresNormalTime() {
		var explosion = new GameObject("Explosion");
		explosion.AddComponent<DestroyAfterAnimation>();
		Time.timeScale = 0.2f;
		// Sent with no frame run, the handler must bring timeScale from 0.2 back to 1.
		explosion.SendMessage("HideAfterAnimation");
		Assert.Equal(1f, Time.timeScale);
	}
}
