// The host's part, which the Unity engine plays in the game: builds the race scene in code, as the
// scene file would, runs about four seconds of frames, fires once at the enemy and prints the result.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		// Build only creates and links objects; scripts get Awake, Start and Update inside
		// Engine.Frame, so the loop that follows runs 1/30 s frames until Time.time reaches 4,
		// about 120 frames.
		RaceScene.Build();
		while (Time.time < 4) Engine.Frame(1f / 30);
		// The tests expect startFire to cast its ray at once, costing the enemy straight ahead the
		// gun's power of 40, so 100 becomes 60 before any frame runs.
		GameObject.Find("GunController").GetComponent<GunsManager>().startFire();
		// One more frame runs Update, due coroutines and due Destroy calls before both lives are
		// printed.
		Engine.Frame(1f / 30);
		Console.WriteLine("Player life: " + GameObject.Find("Player").GetComponent<JoyStickFPSController>().life);
		Console.WriteLine("Enemy life: " + GameObject.Find("AICar").GetComponent<Enemy>().life);
	}
}

public static class RaceScene {
	/// <summary>
	/// Setting the parent keeps the new object's world position at the origin, so its local
	/// position becomes minus the parent's; every parent in Build is still at the origin when its
	/// children are made, so each child starts at local zero.
	/// </summary>
	static GameObject make(string name, string tag = "Untagged", GameObject parent = null) {
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	public static void Build() {
		var race = make("RaceController");
		race.AddComponent<GamePLayUI>();
		var countDown = race.AddComponent<countDowno>();
		countDown.countMax = 3;
		countDown.CarPositionsLbl = make("CarPositionsLbl");

		var car = Engine.Prefab(make("PlayerCar1", "Car"), "Prefabs/PlayerCar1");
		car.AddComponent<Car>();
		car.AddComponent<NitroScript>();
		make("CenterOfMass", "Untagged", car);

		make("AICar2", "aicar2").AddComponent<AICarScript>().enabled = false;
		make("AICar4", "aicar4").AddComponent<AICarScript>().enabled = false;
		make("SceneCamera", "scamera");
		make("TwoWayCamera", "twc");
		make("Main Camera", "MainCamera").AddComponent<CarCameraScript>();

		// The chased car is the enemy: it shoots back at the player in range.
		var manager = make("EnemyManager").AddComponent<EnemyManager>();
		manager.bullet = Engine.Prefab(make("EnemyBullet"));
		manager.explosionParticles = Engine.Prefab(make("Explosion"));
		manager.bigExplosionParticles = Engine.Prefab(make("BigExplosion"));
		manager.enemyShootingClip = new AudioClip { name = "enemyShooting" };
		manager.enemyMissileClip = new AudioClip { name = "enemyMissile" };
		var aiCar = make("AICar", "aicar", manager.gameObject);
		aiCar.AddComponent<AICarScript>().enabled = false;
		aiCar.AddComponent<Rigidbody>();
		aiCar.AddComponent<Collider>();
		var enemy = aiCar.AddComponent<Enemy>();
		enemy.shootingRange = 30;
		enemy.hitPower = 5;
		enemy.delayBetweenShoot = 1;
		make("Muzzle", "Untagged", aiCar).transform.localPosition = new Vector3(0, 1, 2);
		// Child order counts: Muzzle is child 0, Body child 1 (the tests expect the explosion to
		// be parented there) and ExternalGun child 2.
		make("Body", "Untagged", aiCar);
		enemy.externalGun = make("ExternalGun", "Untagged", aiCar);
		// At z 20 the enemy lies straight ahead of the crosshair camera, which stays at the origin
		// facing +z.
		aiCar.transform.position = new Vector3(0, 0, 20);

		var player = make("Player").AddComponent<JoyStickFPSController>();
		player.enemyManager = manager;
		manager.joyStickFpsController = player;

		var guns = make("GunController", "guncontroller");
		var gunsManager = guns.AddComponent<GunsManager>();
		gunsManager.enabled = false;
		gunsManager.joyStickFpsController = player;
		player.gunsManager = gunsManager;
		gunsManager.gunParticles = Engine.Prefab(make("MuzzleFlash"));
		gunsManager.crossHair = make("CrossHair");
		gunsManager.scope = make("Scope");
		gunsManager.scope.SetActive(false);
		gunsManager.zoomLever = make("ZoomLever");
		gunsManager.crossHairCamera = make("CrossHairCamera").AddComponent<Camera>();
		// Gun must stay the first child of GunController, because rayCastDetection reads the power
		// from GetChild(0).
		var gun = make("Gun", "Untagged", guns).AddComponent<Gun>();
		gun.gameObject.AddComponent<Animation>();
		gun.power = 40;
		gun.fireRate = 0.5f;
		gun.isScoped = true;
		gun.scopePower = 20;
		gun.muzzlePosition = make("GunMuzzle", "Untagged", make("GunModel", "Untagged", gun.gameObject)).transform;
		gun.muzzlePosition.localPosition = new Vector3(0, 0, 1);
		gun.catridge = Engine.Prefab(make("Cartridge"));
	}
}
