/*
 * Runs whole game scenarios end to end. Each test either loads a level through Levels or builds
 * one by hand with Engine.LoadLevel, then feeds text commands to Program.Command through Do. It
 * then checks game objects, the static Time, Screen and Input values, and the lines GUI calls
 * wrote to Engine.screen. Do, All and Shooter are internal static so RuleTests can use them
 * through a static import. Screen size and platform live in statics, so the test that changes them
 * sets them back before it ends.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, through the start program's levels and commands.
public class JobTests {
	/// <summary>
	/// Runs the commands in order. The first one Program.Command answers false with fails the test,
	/// and the lines after it are not run.
	/// </summary>
	internal static void Do(params string[] lines) {
		foreach (string line in lines) Assert.True(Program.Command(line));
	}
	/// <summary>
	/// Returns every object FindObjectsOfType reports for T, cast to T, as an array that tests
	/// count, index or search.
	/// </summary>
	internal static T[] All<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	/// <summary>
	/// Read anew on each use, so after a level reload it gives whatever ShooterController.Instance
	/// holds then.
	/// </summary>
	internal static ShooterController Shooter { get { return ShooterController.Instance; } }

	[Fact]
	public void Aim() {
		Levels.Hunt();
		Transform camera = Camera.main.transform;
		// One second into the level, a look of 1 on the first axis leaves the camera yaw at 355
		// degrees, checked to two decimals.
		Do("wait 1", "look 1 0");
		Assert.Equal(355, camera.localEulerAngles.y, 2);
		// While zoomed by the centre click, the same look moves the yaw only to about 354, so aim
		// turns less when zoomed.
		Do("click 512 384", "look 1 0");
		Assert.InRange(camera.localEulerAngles.y, 353.8f, 354.2f);
		// After the click at 909 115, which fires in the Shoot test, the camera stops taking look
		// input.
		Do("click 909 115", "look 1 0");
		Assert.False(camera.GetComponent<MouseLook>().canLook);
	}

	[Fact]
	public void Zoom() {
		Levels.Hunt();
		// On the 1024x768 screen, 512 384 is the centre, and a click there after a second starts
		// zooming.
		Do("wait 1", "click 512 384", "wait 1");
		Assert.Equal(ShooterController.shooterState.zooming, Shooter.currentState);
		Assert.InRange(Camera.main.fieldOfView, 30.5f, 50);
		// The scope is drawn one pixel past every edge: a 1026x770 rect at -1, -1 covers the whole
		// 1024x768 screen.
		Assert.Contains("texture (-1, -1, 1026x770): scope", Engine.screen);
		Assert.True(Camera.main.transform.localEulerAngles != Vector3.zero);
		// The click at 115 115 toggles the zoom: off returns the state to preparing and the field
		// of view to 60, and a second click zooms again.
		Do("click 115 115", "look 0 0");
		Assert.Equal(ShooterController.shooterState.preparing, Shooter.currentState);
		Assert.Equal(60, Camera.main.fieldOfView);
		Do("click 115 115");
		Assert.Equal(ShooterController.shooterState.zooming, Shooter.currentState);
	}

	[Fact]
	public void Shoot() {
		Levels.Hunt();
		// Debug.Log writes to Console, so the sound's log line is captured here; the old writer is
		// put back before the assert on the text.
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Do("wait 1", "click 909 115", "wait 0.5");
		System.Console.SetOut(console);
		Assert.Contains("[sound] shot", output.ToString());
		// Exactly one bullet exists; it spins and flies along world forward.
		Bullet bullet = All<Bullet>().Single();
		Assert.True(bullet.an.IsPlaying("spin"));
		Assert.Equal(Vector3.forward, bullet.rigidbody.velocity.normalized);
		Assert.Equal(ShooterController.shooterState.watching, Shooter.currentState);
		// While the bullet is watched, time runs at a fifth of normal speed and the camera stays
		// within 4 units of the bullet.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, bullet.transform.position), 0, 4);
		// Thirty seconds later the watch is over: normal speed returns and the camera is back at
		// the character.
		Do("wait 30");
		Assert.Equal(ShooterController.shooterState.preparing, Shooter.currentState);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Shooter.character.transform.position, Camera.main.transform.position);
	}

	[Fact]
	public void HitsKillADeerAndWoundASoldier() {
		Levels.Hunt();
		// The look lowers the aim, the first centre click zooms and the second fires; this kills
		// exactly one deer for a score of 1.
		Do("wait 1", "look 0 1.05", "click 512 384", "click 512 384", "wait 4");
		Assert.Equal(1, GameMaster.score);
		Assert.Single(All<Deer>(), d => d.isDead);
		Assert.Empty(All<Bullet>());
		// Watching ended with the bullet, long before watchDelay.
		Assert.Equal(ShooterController.shooterState.preparing, Shooter.currentState);
		// A second aimed shot hits one soldier, whose health falls to 20 while the other keeps 30,
		// so a hit costs 10.
		Do("wait 10", "look 1.892 0.76", "click 909 115", "wait 4");
		Assert.Equal(new float[] { 20, 30 }, All<Solder>().Select(s => s.health));
		Assert.Empty(All<Bullet>());
	}

	[Fact]
	public void DeerWanderOnTheGround() {
		Levels.Hunt();
		// The first Env object is raised by a unit, yet the deer's height stays at 1.75 in every
		// frame.
		GameObject.FindGameObjectsWithTag("Env")[0].transform.position += Vector3.up;
		Deer deer = All<Deer>()[0];
		var states = new System.Collections.Generic.HashSet<Deer.DeerState>();
		// 600 frames of 1/60 second make 10 seconds, in which the deer passes through idle, walk
		// and eat and no other state.
		for (int i = 0; i < 600; i++) {
			Engine.Frame(1 / 60f);
			states.Add(deer.currentState);
			Assert.Equal(1.75f, deer.transform.position.y, 3);
		}
		Assert.Equal(new[] { Deer.DeerState.idle, Deer.DeerState.walk, Deer.DeerState.eat }, states.OrderBy(s => s));
	}

	[Fact]
	public void SoldiersWaitRunAndFaceThePlayer() {
		Levels.Hunt();
		Do("wait 7");
		// A reloaded level: its soldiers wait from its own start.
		Levels.Hunt();
		Solder solder = All<Solder>()[0];
		// Game time has already passed 7 s in the first load. The soldier is still idle 5.9 s into
		// the reloaded level and runs by 6.9 s, so its wait counts from the reload.
		Do("wait 5.9");
		Assert.Equal(Solder.solderState.idle, solder.currentState);
		Assert.Equal(new Vector3(-10, 1, 38), solder.transform.position);
		Do("wait 1");
		Assert.Equal(Solder.solderState.run, solder.currentState);
		Do("wait 6");
		Assert.Equal(Solder.solderState.shoot, solder.currentState);
		// Six seconds on, it stands within a unit of its first reachable target and faces the
		// player to within 1e-3.
		Assert.InRange(Vector3.Distance(solder.transform.position, solder.reachableTargets[0].position), 0, 1);
		Vector3 toPlayer = (solder.Player.transform.position - solder.transform.position).normalized;
		Assert.InRange(Vector3.Distance(solder.transform.forward, toPlayer), 0, 1e-3f);
	}

	[Fact]
	public void LevelIsWonWhenNoSoldiersAreLeftAndStopsTheShooter() {
		Levels.Hunt();
		Do("wait 1");
		// The HUD text is soldiers down out of all soldiers, a newline, then seconds left: 59
		// after one second.
		Assert.Equal("0/2\n59", UserInterface.Instance.LeftUpText);
		// Three hits on each soldier bring both down.
		foreach (Solder solder in All<Solder>()) for (int i = 0; i < 3; i++) solder.DealDamage();
		// Won while a bullet is watched: the watch ends.
		Do("click 909 115", "wait 11");
		Assert.StartsWith("2/2\n", UserInterface.Instance.LeftUpText);
		Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Shooter.character.transform.position, Camera.main.transform.position);
		// Once won, the centre click no longer zooms, and outlasting the 60 s limit does not turn
		// the win into a loss.
		Do("click 512 384", "look 0 0");
		Assert.Equal(ShooterController.shooterState.preparing, Shooter.currentState);
		Do("wait 60");
		Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
	}

	[Fact]
	public void ScreenShowsTheHudTextAndTheEndScreens() {
		// A level holding only this interface, so Engine.screen holds just what it draws.
		UserInterface ui = new GameObject("interface").AddComponent<UserInterface>();
		Engine.LoadLevel(0, ui.gameObject);
		ui.LeftUpText = "1/2";
		Do("wait 0.01");
		// The HUD label sits at 10, 10, sized half the width by a quarter of the height of
		// 1024x768: 512x192.
		Assert.Equal(new[] { "label (10, 10, 512x192): 1/2" }, Engine.screen);
		ui.Mode = InterfaceMode.Win;
		Do("wait 0.01");
		// The end screens add a second label across the full width, a third of the height tall, at
		// y 256: 768 / 3.
		Assert.Equal("label (0, 256, 1024x256): You win!", Engine.screen[1]);
		ui.Mode = InterfaceMode.Loose;
		Do("wait 0.01");
		Assert.Equal("label (0, 256, 1024x256): You lose!", Engine.screen[1]);
	}

	[Fact]
	public void CollectCountsTheObjectsInAndWins() {
		Levels.Collect();
		// The Collect level counts three objects. All are in within 7 seconds, which wins, and no
		// Gem-tagged object is left.
		Do("wait 1");
		Assert.Equal("0/3", UserInterface.Instance.LeftUpText);
		Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
		Do("wait 6");
		Assert.Equal("3/3", UserInterface.Instance.LeftUpText);
		Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Gem"));
	}

	[Fact]
	public void InterfaceSizesSettingsAndTextures() {
		// The screen size is set before Reinit so the sizes come from it. The finally block
		// restores 1024x768 and re-runs Reinit for later tests.
		Screen.width = 1280;
		Screen.height = 640;
		Interface.Reinit();
		try {
			Assert.Equal(80, Interface.defaultButtonSizeX);
			Assert.Equal(0, Interface.bannerSizeY);
			Assert.False(Interface.BannerShow);
			Assert.Equal("com.example.sniper", Interface.BundleID);
			Assert.Equal("scope", Interface.GetTexture("scope").name);
			Assert.Null(Interface.GetTexture("missing"));
			// An iPhone player is not closable; a Linux one is.
			Application.platform = RuntimePlatform.IPhonePlayer;
			Assert.False(Interface.IsClosable());
			Application.platform = RuntimePlatform.LinuxPlayer;
			Assert.True(Interface.IsClosable());
		}
		finally {
			Screen.width = 1024;
			Screen.height = 768;
			Interface.Reinit();
		}
	}

	[Fact]
	public void TrajectorySpheresFollowAMovingTarget() {
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(10, 0, 0);
		SplineMove spline = new GameObject("spline").AddComponent<SplineMove>();
		spline.target = target.transform;
		spline.SpheresCount = 5;
		spline.displayPreview = true;
		spline.spherePrefab = new GameObject("sphere");
		// The target sits 10 along X and the preview has five spheres; both objects go into a
		// hand-built level 1.
		Engine.LoadLevel(1, spline.gameObject, target);
		Do("wait 0.1");
		Transform[] spheres = All<Transform>().Where(t => t.gameObject.name == "sphere(Clone)").ToArray();
		// Sphere i sits on curve point i/5, so sphere 1 is at 0.2.
		Assert.Equal(spline.curve.GetPoint(0.2f), spheres[1].position);
		target.transform.position = new Vector3(20, 0, 0);
		Do("wait 0.1");
		// With the target at x 20, the curve's middle point b is (10, 10, 0).
		Assert.Equal(new Vector3(10, 10, 0), spline.curve.b);
		Assert.Equal(Enumerable.Range(0, 5).Select(i => spline.curve.GetPoint(i / 5f)), spheres.Select(t => t.position));
		// Hiding parks every sphere at -9999 on each axis, and they stay there while the target
		// moves. Showing puts them back on the curve at once, and they follow it again.
		spline.HidePreview();
		target.transform.position = new Vector3(30, 0, 0);
		Do("wait 0.1");
		Assert.All(spheres, t => Assert.Equal(new Vector3(-9999, -9999, -9999), t.position));
		spline.ShowPreview();
		Assert.Equal(spline.curve.GetPoint(0.2f), spheres[1].position);
		target.transform.position = new Vector3(40, 0, 0);
		Do("wait 0.1");
		Assert.Equal(spline.curve.GetPoint(0.2f), spheres[1].position);
	}

	[Fact]
	public void EffectsSpinCircleScrollAndFloat() {
		Levels.Hunt();
		// In bounds-centre mode the mill turns about its bounds centre: the centre holds and the
		// transform moves. With the mode off, the reverse holds.
		Renderer mill = All<RotatorScript>()[0].renderer;
		Vector3 centre = mill.bounds.center, pivot = mill.transform.position;
		Transform bird = All<RotateAroundScript>()[0].transform;
		Vector3 perch = bird.position;
		Do("wait 1");
		Assert.InRange(Vector3.Distance(centre, mill.bounds.center), 0, 1e-3f);
		Assert.True(pivot != mill.transform.position);
		// After a second the bird has moved, and its distance to SafePlace equals its starting
		// distance to its RotatePoint, to three decimals.
		Assert.Equal(Vector3.Distance(perch, bird.GetComponent<RotateAroundScript>().RotatePoint.position), Vector3.Distance(bird.position, GameMaster.Instance.SafePlace.position), 3);
		Assert.True(perch != bird.position);
		// The water texture scrolls 0.06 on X in one second.
		Assert.Equal(0.06f, All<WaterSimple>()[0].renderer.material.mainTextureOffset.x, 3);
		mill.GetComponent<RotatorScript>().BoundsCenterMode = false;
		pivot = mill.transform.position;
		Do("wait 1");
		Assert.Equal(pivot, mill.transform.position);
		Assert.True(centre != mill.bounds.center);

		Levels.Collect();
		// In Collect, a "+1" text appears, rises 0.02 in 0.2 s, and is destroyed a second later.
		Do("wait 2.6");
		GUIText text = All<GUIText>().Single();
		float y = text.transform.position.y;
		Do("wait 0.2");
		Assert.Equal("+1", text.text);
		Assert.Equal(y + 0.02f, text.transform.position.y, 3);
		Do("wait 1");
		Assert.False(text);
	}

	[Fact]
	public void FactoryGivesAPrefabFromItsList() {
		Levels.Collect();
		RandomFactory factory = All<RandomFactory>()[0];
		// Index 1 gives that very list entry; 2 and -1 both give null.
		Assert.Same(factory.Objects[1], factory.Get(1));
		Assert.Null(factory.Get(2));
		Assert.Null(factory.Get(-1));
		Assert.Contains(factory.GetRandom(), factory.Objects);
	}
}
