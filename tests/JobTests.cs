/*
 * Plays level 0 end to end: each test builds the level fresh, feeds clicks, touches and key
 * presses through Input, steps Engine.Frame and checks positions, animations and what GUI
 * recorded. Engine, Input and Application keep static state, so Load resets the platform and the
 * quit flag before rebuilding, and a test that calls Load again starts over midway. Clicks go
 * through Camera.main.WorldToScreenPoint, which turns a world point into the pixel the click lands
 * on.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test loads level 0 as the example builds it and plays it through the stand-in's input and frames.
public class JobTests {

	/// <summary>
	/// Pillar positions raised 5 to the middle of their 10-high boxes, so a click there meets the
	/// pillar rather than the ground.
	/// </summary>
	static readonly Vector3 enemyPillar = new Vector3(30, 5, 60), allyPillar = new Vector3(-30, 5, 0);

	static void Load(RuntimePlatform platform = RuntimePlatform.LinuxPlayer) {
		Application.platform = platform;
		Engine.quit = false;
		Engine.levels[0] = Level0.Build;
		Engine.LoadLevel(0);
		// This first frame runs every Start and then OnGUI, so labels and bars can be read
		// straight after Load.
		Engine.Frame();
	}

	static void Wait(float seconds) {
		// Unlike the console wait this does not round seconds / 0.02, so float error in the
		// quotient can add a frame.
		for (int i = 0; i < seconds / Time.deltaTime; i++) Engine.Frame();
	}

	static void WaitFor(Func<bool> done) {
		// At most 5000 frames, 100 seconds of game time, before the condition is asserted.
		for (int i = 0; i < 5000 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);

	static void Click(Vector3 world) {
		Vector3 point = Camera.main.WorldToScreenPoint(world);
		Input.Click(point.x, point.y);
		Engine.Frame();
	}

	static void DoubleClick(Vector3 world) {
		Click(world);
		Click(world);
		Wait(0.5f);
	}

	// The value of the Health (y 10), Score (y 50) or Munition Count (y 90) label.
	static int Shown(float y) => int.Parse(Regex.Match(GUI.drawn.Single(d => d.kind == "Label" && d.rect.x == 250 && d.rect.y == y).content, @": (-?\d+)").Groups[1].Value);

	/// <summary>
	/// Level0 names its fill textures "ally" and "enemy", so this is the filled width of the first
	/// bar drawn for that side.
	/// </summary>
	static float Bar(string texture) => GUI.drawn.First(d => d.content == texture).rect.width;

	static bool Drawn(string text) => GUI.drawn.Any(d => d.content != null && d.content.Contains(text));

	static GameObject Player => Find("Player");

	[Fact]
	public void ClickOnTheGroundRunsWalksTurnsAndStopsThere() {
		Load();
		var target = new Vector3(15, 0, 0);
		Click(target);
		Wait(0.5f);
		Assert.Equal("Run", Player.animation.playing);
		WaitFor(() => Vector3.Distance(Player.transform.position, target) < 4);
		Assert.Equal("Walk", Player.animation.playing);
		Wait(2);
		Assert.Equal("Idle", Player.animation.playing);
		Assert.True(Vector3.Distance(Player.transform.position, target) < 0.1f);
		// Target (15, 0, 0) lies along +x from the origin, and yaw atan2(x, z) is 90 degrees for
		// +x.
		Assert.InRange(Player.transform.rotation.eulerAngles.y, 80, 100);
	}

	[Fact]
	public void ClicksOnNothingOrOnThePlayerNeitherMoveNorFire() {
		Load();
		// Beyond the ground's edge the ray hits nothing; (0, 1, 0) is the player's middle.
		foreach (Vector3 point in new[] { new Vector3(-50, 0, 25), new Vector3(0, 1, 0) }) {
			Click(point);
			Wait(1);
			DoubleClick(point);
			Wait(1);
			// Compared as strings, which round each axis to one decimal, so tiny drift still
			// passes.
			Assert.Equal(new Vector3(0, 0, 0).ToString(), Player.transform.position.ToString());
			Assert.Equal(20, Shown(90));
		}
	}

	[Fact]
	public void DoubleClickFiresOneMunitionTowardThePoint() {
		Load();
		Click(new Vector3(0, 0, 40));
		Click(new Vector3(0, 0, 40));
		Wait(0.1f);
		Assert.True(Find("Munition(Clone)").transform.position.z > 5);
		// One munition spent from 20, and no score yet while the shot is still in flight.
		Assert.Equal(19, Shown(90));
		Assert.Equal(0, Shown(50));
	}

	[Fact]
	public void WithNoAmmoNothingIsFired() {
		Load();
		for (int i = 0; i < 20; i++) DoubleClick(new Vector3(0, 0, 40));
		Wait(5);
		DoubleClick(new Vector3(0, 0, 40));
		Assert.Equal(0, Shown(90));
		Assert.Null(Find("Munition(Clone)"));
	}

	[Fact]
	public void ShotsDamageThePillarScoreWithDistanceAndThreeDestroyIt() {
		Load();
		float full = Bar("enemy");
		DoubleClick(enemyPillar);
		Assert.Equal(20, Shown(50));
		Assert.Equal(full * 0.6f, Bar("enemy"), 3);
		DoubleClick(enemyPillar);
		DoubleClick(enemyPillar);
		Assert.Equal(20 + 20 + 80, Shown(50));
		Wait(1);
		// The destroyed pillar stays between one and two seconds before it leaves the scene.
		Assert.NotNull(Find("Enemy Pillar"));
		Wait(1);
		Assert.Null(Find("Enemy Pillar"));
		Assert.True(Drawn("You are Conqueror..."));
	}

	[Fact]
	public void ShotsAtTheOwnSideDoNothing() {
		Load();
		float full = Bar("ally");
		DoubleClick(allyPillar);
		Wait(1);
		Assert.Equal(19, Shown(90));
		Assert.Equal(full, Bar("ally"));
		Assert.Equal(0, Shown(50));
	}

	[Fact]
	public void JumpPlaysRunInTheAirAndLandsBackInItsState() {
		void Jump() {
			Input.Press(KeyCode.Space);
			Engine.Frame();
			Wait(0.2f);
		}
		Load();
		Jump();
		Assert.True(Player.transform.position.y > 1);
		Assert.Equal("Run", Player.animation.playing);
		Wait(2);
		Assert.Equal(0, Player.transform.position.y, 3);
		Assert.Equal("Idle", Player.animation.playing);
		// A jump made while running, or beside a biting spider, is not cancelled by the move or its stop.
		Click(new Vector3(0, 0, 40));
		Wait(0.5f);
		Jump();
		Assert.True(Player.transform.position.y > 1);
		Load();
		Click(new Vector3(-10, 0, 20));
		WaitFor(() => Find("Enemy Spider(Clone)")?.animation.playing == "Attack");
		Wait(0.5f);
		Jump();
		Wait(0.2f);
		Assert.True(Player.transform.position.y > 2);
	}

	[Fact]
	public void TouchTapMovesDoubleTapFiresAndSwipeUpJumps() {
		Load(RuntimePlatform.IPhonePlayer);
		void Touch(Vector3 from, Vector3 to) {
			Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
			Input.AddTouch(a.x, a.y, TouchPhase.Began);
			Engine.Frame();
			Input.AddTouch(b.x, b.y, TouchPhase.Ended);
			Engine.Frame();
		}
		Touch(new Vector3(0, 0, 15), new Vector3(0, 0, 15));
		Wait(3);
		Assert.Equal(15, Player.transform.position.z, 0);
		Touch(enemyPillar, enemyPillar);
		Touch(enemyPillar, enemyPillar);
		Wait(1);
		Assert.Equal(19, Shown(90));
		Assert.Equal(20, Shown(50));
		// From z 10 to z 20 runs bottom to top on screen, since the camera looks down toward +z,
		// so this is a swipe up.
		Touch(new Vector3(0, 0, 10), new Vector3(0, 0, 20));
		Wait(0.2f);
		Assert.True(Player.transform.position.y > 1);
	}

	[Fact]
	public void BoxesWalkedIntoOrShotGiveTheirContents() {
		Load();
		Click(new Vector3(8, 0, 0));
		Wait(2);
		Assert.Null(Find("Box"));
		// From the start values 100, 0 and 20 the box adds 50 health, 50 score and 10 munitions;
		// when it is shot instead, 29 munitions remain because the shot itself costs one.
		Assert.Equal((150, 50, 30), (Shown(10), Shown(50), Shown(90)));
		Load();
		DoubleClick(new Vector3(8, 0.5f, 0));
		Assert.Null(Find("Box"));
		Assert.Equal((150, 50, 29), (Shown(10), Shown(50), Shown(90)));
		Assert.Equal(0, Player.transform.position.x);
	}

	[Fact]
	public void PillarSpawnsASpiderEveryTenSecondsTowardItsTarget() {
		Load();
		Wait(9.9f);
		Assert.Null(Find("Enemy Spider(Clone)"));
		WaitFor(() => Find("Enemy Spider(Clone)") != null);
		Transform spider = Find("Enemy Spider(Clone)").transform;
		Vector3 pillar = Find("Enemy Pillar").transform.position, toward = (Find("Ally Pillar").transform.position - pillar).normalized;
		// The spawn appears 7 units from the pillar, within one unit, on the line toward the ally
		// pillar.
		Assert.Equal(7, Vector3.Distance(spider.position, pillar), 1);
		Assert.True(Vector3.Dot((spider.position - pillar).normalized, toward) > 0.99f);
		Wait(0.2f);
		Assert.Equal("Run", spider.gameObject.animation.playing);
	}

	[Fact]
	public void SpiderBitesThePillarItReachesOneSecondLater() {
		Load();
		WaitFor(() => Find("Enemy Spider(Clone)")?.animation.playing == "Attack");
		float full = Bar("ally");
		// The bite lands between 0.9 and 1.1 seconds after Attack starts, taking 40 percent of the
		// bar.
		Wait(0.9f);
		Assert.Equal(full, Bar("ally"));
		Wait(0.2f);
		Assert.Equal(full * 0.6f, Bar("ally"), 3);
	}

	[Fact]
	public void ShotSpiderPlaysDeathToTheEndAndIsRemoved() {
		Load();
		WaitFor(() => Find("Enemy Spider(Clone)")?.animation.playing == "Attack");
		GameObject spider = Find("Enemy Spider(Clone)");
		for (int i = 0; i < 3; i++) DoubleClick(spider.transform.position + new Vector3(0, 1, 0));
		Assert.Equal(10 + 10 + 40, Shown(50));
		Assert.Equal("Death", spider.animation.playing);
		// Once the spider is dead, messages that would change its state must not replace Death.
		spider.SendMessage("ChangeStateToWalk", SendMessageOptions.DontRequireReceiver);
		spider.SendMessage("ChangeStateToIdle", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		Assert.Equal("Death", spider.animation.playing);
		Wait(1);
		// Uses == because a destroyed Object compares equal to null while the reference itself
		// stays set.
		Assert.True(spider == null);
	}

	[Fact]
	public void ScreenShowsCountsAndBarsInTheirSideColours() {
		Load();
		Assert.Equal((100, 0, 20), (Shown(10), Shown(50), Shown(90)));
		Vector3 ally = Camera.main.WorldToScreenPoint(allyPillar + new Vector3(0, 2, 0));
		Rect bar = GUI.drawn.Single(d => d.content == "ally").rect;
		Assert.Equal(ally.x, bar.x + bar.width / 2, 0);
		Assert.Equal(Screen.height - ally.y, bar.y, 0);
		Assert.Single(GUI.drawn, d => d.content == "enemy");
	}

	[Fact]
	public void LosingTheAllyPillarAndThePlayerEndsTheGameAndPlayAgainRestarts() {
		Load();
		WaitFor(() => Find("Ally Pillar") == null);
		Engine.Frame();
		Assert.True(Drawn("You are Defeated..."));
		WaitFor(() => Shown(10) <= 0);
		Assert.True(Drawn("You are looser..."));
		Wait(20);
		Assert.Equal(3, Engine.scene.Count(o => o.name == "Enemy Spider(Clone)"));
		// Screen point (600, 360) from the bottom left is GUI point (600, 600) from the top; the
		// level reload is applied at the end of this frame, and the next frame runs the new
		// objects' Start and GUI.
		Input.Click(600, 360);
		Engine.Frame();
		Engine.Frame();
		Assert.NotNull(Find("Ally Pillar"));
		Assert.Equal(100, Shown(10));
		Assert.False(Drawn("You are"));
	}

	[Fact]
	public void EscapeQuits() {
		Load();
		Input.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.quit);
	}
}
