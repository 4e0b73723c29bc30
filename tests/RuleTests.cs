/*
 * Checks single rules and branches of the game, using Do, All and Shooter from JobTests. Most
 * tests load the Hunt level and advance game time with wait commands. Some call methods such as
 * DealDamage or StartRuning directly before asserting on state. The accelerometer test sets its
 * statics back before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

// The rules and branches the jobs rest on.
public class RuleTests {
	/// <summary>
	/// Keeps the order of the given array, so two snapshots of the same array compare deer by deer.
	/// </summary>
	static Vector3[] Places(Deer[] deer) { return deer.Select(d => d.transform.position).ToArray(); }

	[Fact]
	public void AccelerometerAimsWhereThereIsOne() {
		// An acceleration of 1 on X for 0.1 s turns the yaw to 330 degrees; both inputs are reset
		// before the assert.
		SystemInfo.supportsAccelerometer = true;
		Levels.Hunt();
		Input.acceleration = new Vector3(1, 0, 0);
		Do("wait 0.1");
		Input.acceleration = Vector3.zero;
		SystemInfo.supportsAccelerometer = false;
		Assert.Equal(330, Camera.main.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void TapOnAButtonNeitherZoomsNorShoots() {
		Levels.Hunt();
		// The click at 909 307 lands on a button, so the shooter stays preparing and no bullet
		// appears.
		Do("wait 1", "click 909 307", "look 0 0");
		Assert.Equal(ShooterController.shooterState.preparing, Shooter.currentState);
		Assert.Empty(All<Bullet>());
	}

	[Fact]
	public void DeerFreezeWhileABulletIsWatchedAndGoOnAfter() {
		Levels.Hunt();
		Deer[] deer = All<Deer>();
		// A snapshot 0.1 s after firing does not change for the next second. Thirty-one seconds
		// on, after the watch, the deer move again.
		Do("wait 1", "click 909 115", "wait 0.1");
		Vector3[] before = Places(deer);
		Do("wait 1");
		Assert.Equal(before, Places(deer));
		Do("wait 30", "wait 1");
		Assert.NotEqual(before, Places(deer));
	}

	[Fact]
	public void DeerFleeThenWanderAndTurnBackAtABound() {
		Levels.Hunt();
		Deer[] deer = All<Deer>();
		Do("wait 0.1");
		// A fleeing deer covers about 2.4 units straight ahead in 2 s and has stopped running by
		// 3.5 s.
		deer[1].StartRuning();
		Vector3 start = deer[1].transform.position, ahead = deer[1].transform.forward;
		Do("wait 2");
		Assert.Equal(Deer.DeerState.run, deer[1].currentState);
		Assert.InRange(Vector3.Distance(start + ahead * 2.4f, deer[1].transform.position), 0, 0.1f);
		Do("wait 1.5");
		Assert.NotEqual(Deer.DeerState.run, deer[1].currentState);

		// A walk target far out on negative X is replaced by SafePlace, so the deer stays between
		// x -15 and 0.
		deer[0].target = new Vector3(-40, 0.75f, 20);
		deer[0].currentState = Deer.DeerState.walk;
		Do("wait 10");
		Assert.Equal(GameMaster.Instance.SafePlace.position, deer[0].target);
		Assert.InRange(deer[0].transform.position.x, -15, 0);
	}

	[Fact]
	public void DeerDieOnceByClipOrRagdollAndDisappear() {
		Levels.Hunt();
		Deer[] deer = All<Deer>();
		Do("wait 0.1");
		// Two hits on one deer and one on another score 2, so a deer counts only once.
		deer[0].DealDamage();
		deer[0].DealDamage();
		deer[2].DealDamage();
		Assert.Equal(2, GameMaster.score);
		// Deer 0 plays its die clip and is gone by 2.1 s. Deer 2 has its animation turned off,
		// outlasts that, and is gone by 6.1 s.
		Do("wait 1");
		Assert.True(deer[0].animation.IsPlaying("die"));
		Assert.False(deer[2].animation.enabled);
		Do("wait 1.1");
		Assert.False(deer[0]);
		Assert.True(deer[2]);
		Do("wait 4");
		Assert.False(deer[2]);
	}

	[Fact]
	public void SoldierDiesOnTheThirdHitAndLeavesTheList() {
		Levels.Hunt();
		Solder solder = All<Solder>()[0];
		Do("wait 0.1");
		// Two hits leave the soldier idle and the third kills it. It stays in GameMaster's animals
		// while dying and is gone 2 s later, counting 1/2 without a win.
		solder.DealDamage();
		solder.DealDamage();
		Do("wait 0.1");
		Assert.Equal(Solder.solderState.idle, solder.currentState);
		solder.DealDamage();
		Do("wait 0.1");
		Assert.Equal(Solder.solderState.dead, solder.currentState);
		Assert.True(solder.an.IsPlaying("soldier_die"));
		Assert.Contains(solder, GameMaster.Instance.animals);
		Do("wait 2");
		Assert.DoesNotContain(solder, GameMaster.Instance.animals);
		Assert.StartsWith("1/2\n", UserInterface.Instance.LeftUpText);
		Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
	}

	[Fact]
	public void TimeRunningOutLoses() {
		Levels.Hunt();
		// At 59 s the game goes on; at 60.1 s it is lost, the HUD shows 0 seconds and the lose
		// label is drawn.
		Do("wait 59");
		Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
		Do("wait 1.1");
		Assert.Equal(InterfaceMode.Loose, UserInterface.Instance.Mode);
		Assert.Equal("0/2\n0", UserInterface.Instance.LeftUpText);
		Assert.Contains("label (0, 256, 1024x256): You lose!", Engine.screen);
	}
}
