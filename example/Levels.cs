// The two levels, built in code as a saved scene would hold them, and loaded through the stand-in's driver.
using System.Collections.Generic;
using UnityEngine;

public static class Levels {
	/// <summary>
	/// Root objects for the next Load. Children are not listed, because LoadLevel brings them in by
	/// walking each root's transform.
	/// </summary>
	static readonly List<GameObject> scene = new List<GameObject>();

	// A new object at the top of the level, or under parent.
	static GameObject Make(string name, Vector3 position, string tag = "Untagged", Transform parent = null) {
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = position;
		g.transform.parent = parent;
		// Only a root goes in the list. A child listed as well would be loaded twice, once on its
		// own and once under its parent.
		if (parent == null) scene.Add(g);
		return g;
	}

	// A prefab: an object that is not in the level, for the scripts to instantiate.
	static GameObject Prefab(string name, string tag = "Untagged") {
		GameObject g = Make(name, Vector3.zero, tag);
		// Taken out of the list, the prefab is never loaded, so no frame runs its scripts and no
		// search finds it. Object.Instantiate puts copies of it into the level.
		scene.Remove(g);
		return g;
	}

	static void Box(GameObject g, Vector3 size, bool trigger = false) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
	}

	static Animation Clips(GameObject g, params string[] names) {
		Animation animation = g.AddComponent<Animation>();
		// Each clip lasts 2 seconds and is stored under its name.
		foreach (string name in names) animation.AddClip(new AnimationClip { length = 2 }, name);
		return animation;
	}

	static T Add<T>(string name, Vector3 position, string tag = "Untagged") where T : Component {
		return Make(name, position, tag).AddComponent<T>();
	}

	static void Load(int index) {
		// Seeding before the load makes every run's random draws the same, starting with those
		// made in Awake.
		Random.seed = 1;
		Engine.LoadLevel(index, scene.ToArray());
		// Emptied so that this level's objects don't go into the next level built.
		scene.Clear();
	}

	// Level 0, the hunt: the player on a hill above a meadow with three deer and two soldiers.
	public static void Hunt() {
		GameObject character = Make("character", new Vector3(0, 3, 0));
		// The camera starts as a root at the character's position, (0, 3, 0). The MainCamera tag
		// and the Camera added next are what Camera.main looks for.
		ShooterController shooter = Add<ShooterController>("camera", character.transform.position, "MainCamera");
		shooter.gameObject.AddComponent<Camera>();
		shooter.gameObject.AddComponent<MouseLook>();
		shooter.gameObject.AddComponent<SmoothFollow>();
		shooter.character = character;
		// Parenting keeps the world position, so with the camera unturned at (0, 3, 0) the rifle's
		// local position is (0.3, -0.3, 0.5).
		shooter.rifle = Make("rifle", new Vector3(0.3f, 2.7f, 0.5f), "Untagged", shooter.transform);
		shooter.bulletForce = 50;
		shooter.watchDistance = 3;
		shooter.watchHeight = 1;
		shooter.watchTimeScale = 0.2f;
		shooter.ZoomButton = Interface.GetTexture("zoom");
		shooter.ShootButton = Interface.GetTexture("shoot");
		shooter.scope = Interface.GetTexture("scope");

		GameObject bullet = Prefab("bullet");
		bullet.AddComponent<Rigidbody>();
		Box(bullet, Vector3.one * 0.2f);
		Bullet flight = bullet.AddComponent<Bullet>();
		// The spin child with its one clip. When a bullet is instantiated, its Bullet is pointed
		// at the clone's own Animation, not the prefab's.
		flight.an = Clips(Make("spin", Vector3.zero, "Untagged", bullet.transform), "spin");
		flight.axis = Vector3.forward;
		flight.speed = 1;
		shooter.bulletPrefab = bullet;

		// A 200 by 200 slab, 1 thick and centred at y -0.5, so its top is the plane y 0 that the
		// deer and soldiers stand on.
		Box(Make("ground", new Vector3(0, -0.5f, 0), "Env"), new Vector3(200, 1, 200));
		Add<UserInterface>("interface", Vector3.zero);
		Add<SoundPlayer>("sound", Vector3.zero).sounds = new[] { new AudioClip { name = "shot" } };
		GameMaster master = Add<GameMaster>("master", Vector3.zero);
		master.LevelTimer = 60;
		master.SafePlace = Make("safe place", new Vector3(0, 0, 25)).transform;

		// The meadow, 30 by 30 round the safe place, is closed by four Bound triggers.
		for (int side = 0; side < 4; side++) {
			// Side 0 gives (0, 0, 1), 1 gives (1, 0, 0), 2 gives (0, 0, -1) and 3 gives (-1, 0,
			// 0), up to rounding. For side 0 the wall stands at (0, 0, 40): 31 wide in x, 4 high
			// and 1 thick in z. The extra 1 lets neighbouring walls overlap at the corners.
			Vector3 normal = Quaternion.Euler(0, 90 * side, 0) * Vector3.forward;
			GameObject bound = Make("bound", master.SafePlace.position + normal * 15);
			Box(bound, new Vector3(Mathf.Abs(normal.z) * 30 + 1, 4, Mathf.Abs(normal.x) * 30 + 1), true);
			bound.AddComponent<Bound>();
		}
		for (int i = 0; i < 3; i++) {
			// Deer stand at (-4, 0.75, 20), (0, 0.75, 24) and (4, 0.75, 28). Here 0.75 is half the
			// box's 1.5 height, the same value given to height below.
			GameObject deer = Make("deer", new Vector3(4 * i - 4, 0.75f, 20 + 4 * i), "Deer");
			deer.AddComponent<Rigidbody>();
			Box(deer, new Vector3(1, 1.5f, 2));
			Clips(deer, "walk", "eat", "die");
			// A body with a head under it, both children of the deer, so only the deer root goes
			// in the scene list.
			Make("head", Vector3.zero, "Untagged", Make("body", Vector3.zero, "Untagged", deer.transform).transform);
			Deer script = deer.AddComponent<Deer>();
			script.speed = 0.02f;
			script.height = 0.75f;
			script.panicDelay = 3;
			// Only the third deer has isRagDoll set.
			script.isRagDoll = i == 2;
		}
		for (int i = 0; i < 2; i++) {
			// Soldiers stand at x -10 and 10, 38 along z, and each gets its own post at x -5 or 5,
			// 30 along z. Their y of 1 is half the height of their 2-high box.
			Solder solder = Add<Solder>("soldier", new Vector3(20 * i - 10, 1, 38), "Solder");
			Box(solder.gameObject, new Vector3(1, 2, 1));
			solder.animationNameModifier = "soldier";
			// The clip names begin with the text set in animationNameModifier.
			solder.an = Clips(solder.gameObject, "soldier_run", "soldier_shoot", "soldier_die");
			solder.reachableTargets = new[] { Make("post", new Vector3(10 * i - 5, 1, 30)).transform };
			solder.Player = character;
			solder.health = 30;
			solder.speed = 2;
			solder.distanceToReach = 1;
			// 0.1 for the first soldier and 0.15 for the second.
			solder.delay = 0.1f + 0.05f * i;
		}

		WaterSimple water = Add<WaterSimple>("water", new Vector3(0, 0, 60));
		water.gameObject.AddComponent<Renderer>();
		water.offestValue = new Vector2(0.001f, 0);
		GameObject mill = Make("windmill", new Vector3(20, 0, 50));
		Renderer blades = mill.AddComponent<Renderer>();
		// The bounds centre is offset from the mill at (20, 0, 50), giving (22, 4, 50) with a 4 by
		// 4 by 1 box.
		blades.center = new Vector3(2, 4, 0);
		blades.size = new Vector3(4, 4, 1);
		RotatorScript rotator = mill.AddComponent<RotatorScript>();
		rotator.BoundsCenterMode = true;
		rotator.Speed = 30;
		RotateAroundScript bird = Add<RotateAroundScript>("bird", new Vector3(0, 10, 40));
		// The bird starts 15 beyond the safe place at (0, 0, 25) along z, and 10 above it.
		bird.RotatePoint = master.SafePlace;
		bird.Speed = 20;
		Load(0);
	}

	// Level 1, collect: objects from a RandomFactory fly into a Collectioner; a SplineMove previews a curve to a moving target.
	public static void Collect() {
		Add<UserInterface>("interface", Vector3.zero);
		// At the origin with a 2-unit box, so it spans -1 to 1 on each axis. It has no Rigidbody,
		// so its contacts come only from bodies that have one, such as the gems.
		Collectioner basket = Add<Collectioner>("basket", Vector3.zero);
		Box(basket.gameObject, Vector3.one * 2);
		basket.ObjectTag = "Gem";
		basket.ShowInfo = true;
		basket.Explosion = Prefab("explosion");
		ScoresTextScript text = basket.Explosion.AddComponent<ScoresTextScript>();
		text.Scores = 1;
		text.Speed = 0.1f;
		text.Lifetime = 2;
		basket.Explosion.AddComponent<LifetimeDestroyer>().LifeTime = 1;

		RandomFactory factory = Add<RandomFactory>("factory", Vector3.zero);
		factory.Objects = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// Prefabs gem0 and gem1, tagged Gem to match ObjectTag, each with a Rigidbody and a
			// 0.5 box so that their clones move and collide.
			factory.Objects[i] = Prefab("gem" + i, "Gem");
			factory.Objects[i].AddComponent<Rigidbody>();
			Box(factory.Objects[i], Vector3.one * 0.5f);
		}

		// Starts 10 from the basket along x and 2 up.
		RotateAroundScript drone = Add<RotateAroundScript>("drone", new Vector3(10, 2, 0));
		drone.RotatePoint = basket.transform;
		drone.Speed = 30;
		SplineMove spline = Add<SplineMove>("launcher", new Vector3(0, 0, -10));
		spline.target = drone.transform;
		spline.displayPreview = true;
		spline.SpheresCount = 10;
		spline.spherePrefab = Prefab("sphere");
		Load(1);

		// The objects are thrown in once the level runs, so the Collectioner counts them at its Start.
		for (int i = 0; i < 3; i++) {
			// Starting points lie 6, 8 and 10 from the basket, 120 degrees apart: (0, 0, 6), about
			// (6.9, 0, -4) and about (-8.7, 0, -5).
			Vector3 from = Quaternion.Euler(0, 120 * i, 0) * new Vector3(0, 0, 6 + 2 * i);
			// Instantiate adds the clone to the loaded level and sends it Awake. Its Start comes
			// with the next frame.
			GameObject gem = (GameObject)Object.Instantiate(factory.GetRandom(), from, Quaternion.identity);
			// Each gem flies straight at the origin at 2 units a second. With nothing else acting,
			// the first gem's 0.5 box meets the basket's 2 box after (6 - 1.25) / 2 seconds, about
			// 2.4.
			gem.rigidbody.velocity = -from.normalized * 2;
		}
	}
}
