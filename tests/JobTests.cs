/*
 * xUnit tests that drive the game's behaviours on the stub engine. Each test builds its objects by
 * hand, advances time in 0.02 s steps, and plays input and collisions itself by calling methods
 * and sending messages. The constructor runs before each test and clears the shared static world
 * that earlier tests left behind, which is why parallel runs are turned off. Scene loads are only
 * recorded in loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	readonly List<string> loads = new List<string>();

	/// <summary>
	/// A null builder lets this load destroy every leftover object and build nothing.
	/// </summary>
	public JobTests() {
		Application.sceneBuilder = null;
		Application.LoadLevel("test");
		Application.sceneBuilder = loads.Add;
		paraGlobal.EnableParticle = true;
		Application.quitRequested = false;
		Make("camera").AddComponent<Camera>();
	}

	/// <summary>
	/// Steps round(seconds / 0.02) times, so Run(1.02f) is 51 steps despite float error in the
	/// division.
	/// </summary>
	static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Step(0.02f);
	}

	static GameObject Make(string name, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject(name) { tag = tag };
		o.SetActive(active);
		return o;
	}

	static List<GameObject> Live(string name) { return Engine.objects.FindAll(o => o.name == name && o.activeSelf); }

	static void Hit(GameObject o, GameObject other) { o.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other }); }

	class Item : CanMoveItem {
		public List<string> calls = new List<string>();
		public override void prepare() { calls.Add("prepare " + transform.position.x); }
		public override void endAnimationIn() { calls.Add("in"); }
		public override void endAnimationOut() { calls.Add("out"); }
	}

	[Fact]
	public void BackgroundScrollsWhilePlayingAndFreezes() {
		GameMNG game = Make("game").AddComponent<GameMNG>();
		GameObject background = Make("background");
		Material material = background.AddComponent<Renderer>().sharedMaterial;
		background.AddComponent<Background>().speed = 0.5f;
		Run(3f);
		// 0.5 is expected where 0.5 × 3 s gives 1.5: the offset wraps at 1.
		Assert.Equal(0.5f, material.GetTextureOffset("_MainTex").x, 3);
		// Three subTurns reach the default turnBase of 3 and end play, so the offset must then
		// hold still.
		game.subTurn(); game.subTurn(); game.subTurn();
		Run(0.4f);
		Assert.Equal(0.5f, material.GetTextureOffset("_MainTex").x, 3);
	}

	[Fact]
	public void SlideInItemTweensInAndOutDroppingCallsWhileMoving() {
		GameObject o = Make("item");
		o.transform.position = new Vector3(3f, 4f, 0f);
		Item item = o.AddComponent<Item>();
		Engine.Step(0.02f);
		item.AnimationIn();
		Run(0.5f);
		// This AnimationOut is sent while the in-tween runs and is expected to be dropped. The
		// item still reaches zero, and two calls yield one "out".
		item.AnimationOut();
		Run(0.6f);
		Assert.Equal(Vector3.zero, o.transform.position);
		item.AnimationOut();
		Run(1.1f);
		Assert.Equal(new Vector3(3f, 4f, 0f), o.transform.position);
		Assert.Equal(new[] { "prepare 3", "in", "out" }, item.calls);
	}

	[Fact]
	public void ParticlesSpawnUnderOnePoolAndAreDestroyed() {
		GM first = Make("gm").AddComponent<GM>();
		first.particle = new[] { Make("spark", active: false) };
		GameObject second = Make("gm2");
		second.AddComponent<GM>();
		GameObject onObject = Make("smoke", "ParticleOnObject");
		Engine.Step(0.02f);
		Assert.True(second == null && GM.current == first);
		first.getParticle(0, new Vector3(1f, 2f, 0f));
		// Index 1 lies past the one-entry array; like the call with particles off, it is expected
		// to add nothing.
		first.getParticle(1, Vector3.zero);
		paraGlobal.EnableParticle = false;
		first.getParticle(0, Vector3.zero);
		GameObject spark = Assert.Single(Live("spark"));
		Assert.Equal(new Vector3(1f, 2f, 0f), spark.transform.position);
		first.destroyParticles();
		Assert.True(spark == null && onObject == null && GameObject.FindGameObjectWithTag("Particle") == null);
	}

	[Fact]
	public void BackKeyAtHomeQuitsTheGame() {
		Make("home").AddComponent<HomeMNG>();
		Engine.Step(0.02f);
		Assert.False(Application.quitRequested);
		// Step clears Input.pressed at its end, so the press must come just before the step that
		// reads it.
		Input.Press(KeyCode.Escape);
		Engine.Step(0.02f);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LoadingShowsInterstitialHalfwayThenLoadsNextScene() {
		Loading.NADMOB = 0;
		Loading.nextScene = "game1";
		Admob.asked.Clear();
		GameObject o = Make("loading");
		Loading loading = o.AddComponent<Loading>();
		loading.render = o.AddComponent<SpriteRenderer>();
		loading.processbar = new Texture2D(99, 10);
		// After 51 steps the bar is 49 of 99 pixels wide and the interstitial has been asked for,
		// but nothing has loaded yet.
		Run(1.02f);
		Assert.Equal(49f, loading.render.sprite.rect.width);
		Assert.Equal(new[] { "hideBanner", "showInterBanner" }, Admob.asked);
		Assert.Empty(loads);
		// 55 more steps fill the bar, load nextScene, restore the banner and raise NADMOB to 1.
		Run(1.1f);
		Assert.Equal(99f, loading.render.sprite.rect.width);
		Assert.Equal(new[] { "game1" }, loads);
		Assert.Equal(new[] { "hideBanner", "showInterBanner", "showBanner" }, Admob.asked);
		Assert.Equal(1, Loading.NADMOB);
		Loading.nextScene = "home";
		// With NADMOB at 1, a Loading without renderer or bar loads its scene after one step.
		Make("loading").AddComponent<Loading>();
		Engine.Step(0.02f);
		Assert.Equal(new[] { "game1", "home" }, loads);
	}

	static Locot Turret() {
		Locot locot = Make("turret").AddComponent<Locot>();
		locot.gameObject.AddComponent<Animator>();
		locot.bullet = Make("bullet", active: false);
		locot.bullet.AddComponent<Bullet>();
		locot.flash = Make("flash", active: false);
		locot.bomb = Make("explosion", active: false);
		locot.fire = Make("fire").transform;
		return locot;
	}

	[Fact]
	public void TurretShootsSoldiersBeforeShips() {
		Locot locot = Turret();
		GameObject ship = Make("ship", "ship");
		// Alone, the ship outlasts 3 s. A soldier added at x 2 goes within 2 s, and the ship
		// within 2 s more.
		Run(3f);
		Assert.False(ship == null);
		GameObject soldier = Make("soldier", "solider");
		soldier.transform.position = new Vector3(2f, 0f, 0f);
		Run(2f);
		Assert.True(soldier == null);
		Assert.Contains("fire", locot.GetComponent<Animator>().triggers);
		Run(2f);
		Assert.True(ship == null);
	}

	[Fact]
	public void BulletWhoseTargetIsGoneDestroysItself() {
		GameObject soldier = Make("soldier", "solider"), near = Make("near"), far = Make("far");
		far.transform.position = new Vector3(-5f, 0f, 0f);
		near.AddComponent<Bullet>().SetTarget(soldier.transform);
		far.AddComponent<Bullet>().SetTarget(soldier.transform);
		// near starts on the soldier, so MoveTowards returns the target at once and both go. far,
		// 5 away, then finds its target equal to null in the same step.
		Run(0.04f);
		Assert.True(soldier == null && near == null && far == null);
	}

	[Fact]
	public void TurretIsDestroyedByAnyCollisionAndExplodesOnBombs() {
		Locot rammed = Turret(), bombed = Turret();
		// Both turrets go, yet only one explosion is expected from a rock hit and a hit by an
		// object tagged bomb.
		Hit(rammed.gameObject, Make("rock"));
		Hit(bombed.gameObject, Make("bomb", "bomb"));
		Assert.True(rammed == null && bombed == null);
		Assert.Single(Live("explosion"));
	}

	[Fact]
	public void PlaneMakesThreePassesThenStopsThePlay() {
		GameMNG game = Make("game").AddComponent<GameMNG>();
		GameObject bombFall = Make("bombFall", "bomb", false);
		bombFall.AddComponent<Rigidbody2D>();
		bombFall.AddComponent<Bomb>().bomb = Make("explosion", active: false);
		GameObject plane = Make("plane");
		plane.AddComponent<Rigidbody2D>();
		Maybay maybay = plane.AddComponent<Maybay>();
		maybay.bombFall = bombFall;
		maybay.velocity = new Vector3(10f, 0f, 0f);
		maybay.position = Make("hatch");
		// At 1 s the plane is still at x 0; the bomb dropped at 2 s takes the plane's velocity x
		// of 10.
		Run(1f);
		Assert.Equal(0f, plane.transform.position.x);
		Run(1f);
		maybay.getBomb();
		GameObject bomb = Assert.Single(Live("bombFall"));
		Assert.Equal(10f, bomb.GetComponent<Rigidbody2D>().velocity.x);
		Hit(bomb, plane);
		Assert.True(bomb == null);
		Assert.Single(Live("explosion"));
		// Play is on at 4.5 s and over by 5.5 s. At 6.5 s x lies in a band 0.2 wide, one step at
		// 10 units per second.
		Run(2.5f);
		Assert.True(game.isPlaying());
		Run(1f);
		Assert.False(game.isPlaying());
		Run(1f);
		Assert.InRange(plane.transform.position.x, 8f, 8.2f);
	}

	[Fact]
	public void MotherShipHasItsBoatEmitSoldiers() {
		Boat boat = Make("boat").AddComponent<Boat>();
		boat.solider = Make("soldier", "solider", false);
		boat.transform.position = new Vector3(-3f, -2f, 0f);
		MotherShip ship = Make("mothership").AddComponent<MotherShip>();
		ship.boat = boat;
		// The boat's default count of 3 gives three active soldiers at its position; the inactive
		// template is not counted.
		ship.gameObject.SendMessage("AllowEmitSolider");
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("solider");
		Assert.Equal(3, soldiers.Length);
		Assert.Equal(boat.transform.position, soldiers[2].transform.position);
	}

	[Fact]
	public void SoldierWalksThenIdlesAndStops() {
		GameObject soldier = Make("soldier", "solider");
		Rigidbody2D body = soldier.AddComponent<Rigidbody2D>();
		Solider walker = soldier.AddComponent<Solider>();
		walker.animator = soldier.AddComponent<Animator>();
		Run(0.4f);
		Assert.InRange(soldier.transform.position.x, 0.25f, 0.5f);
		Run(2.2f);
		float x = soldier.transform.position.x;
		// At 2.6 s the soldier idles on a kinematic, still body. The stub moves only non-kinematic
		// bodies, so x must hold for another second.
		Assert.True(walker.animator.bools["Idle"] && body.isKinematic && body.velocity.x == 0f);
		Assert.InRange(x, 0.35f, 3.1f);
		Run(1f);
		Assert.Equal(x, soldier.transform.position.x);
	}

	[Fact]
	public void PopupTweensAboveCameraAndOutRestoringItsPose() {
		Camera.main.transform.position = new Vector3(2f, 3f, -10f);
		GameObject o = Make("popup", active: false);
		o.transform.position = new Vector3(5f, 5f, 1f);
		o.transform.eulerAngles = new Vector3(0f, 0f, 30f);
		PopupAni popup = o.AddComponent<PopupAni>();
		popup.midbg = Make("midbg", active: false);
		o.SetActive(true);
		Assert.True(popup.midbg.activeSelf);
		Run(1.1f);
		// The popup sits 0.5 above the camera's (2, 3) but keeps its own z of 1, and its tilt is
		// 0.
		Assert.Equal(new Vector3(2f, 3.5f, 1f), o.transform.position);
		Assert.Equal(0f, o.transform.eulerAngles.z);
		popup.AnimationOut();
		Run(1.1f);
		Assert.False(o.activeSelf || popup.midbg.activeSelf);
		Assert.Equal(new Vector3(5f, 5f, 1f), o.transform.position);
		Assert.Equal(30f, o.transform.eulerAngles.z);
	}

	[Fact]
	public void SavePictureWritesPngWith24HourName() {
		Directory.CreateDirectory("/mnt/sdcard");
		string[] before = Directory.GetFiles("/mnt/sdcard");
		SaveImageFile save = Make("save").AddComponent<SaveImageFile>();
		save.saveok = Make("saveok", active: false);
		save.gameObject.SendMessage("OnMouseDown");
		Assert.False(save.saveok.activeSelf);
		Assert.Equal(before, Directory.GetFiles("/mnt/sdcard"));
		save.tex = new Texture2D(4, 4);
		// The file name's time falls between these two clock reads, so either may match; HH is the
		// 24-hour clock.
		string first = DateTime.Now.ToString("HHmmssMMddyyyy");
		save.gameObject.SendMessage("OnMouseDown");
		string file = Assert.Single(Directory.GetFiles("/mnt/sdcard").Except(before));
		byte[] png = File.ReadAllBytes(file);
		File.Delete(file);
		Assert.Contains(Path.GetFileName(file), new[] { first, DateTime.Now.ToString("HHmmssMMddyyyy") }.Select(n => "Nail_" + n + ".png"));
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
		Assert.True(save.saveok.activeSelf);
	}

	static btn_loadScene Button(btn_loadScene.SCENE scene, bool effect) {
		btn_loadScene button = Make("button").AddComponent<btn_loadScene>();
		button.scene = scene;
		button.effect = effect;
		button.timeEffect = 0.4f;
		Engine.Step(0.02f);
		button.gameObject.SendMessage("OnMouseDown");
		return button;
	}

	[Fact]
	public void ButtonClearsParticlesShrinksAndClicksOnce() {
		Make("gm").AddComponent<GM>();
		Make("pool", "Particle");
		Engine.Step(0.02f);
		btn_loadScene button = Button(btn_loadScene.SCENE.HOME, true);
		// With effect on, the click switches particles off and clears every object tagged Particle
		// at once.
		Assert.False(paraGlobal.EnableParticle);
		Assert.Null(GameObject.FindGameObjectWithTag("Particle"));
		Run(0.1f);
		Assert.True(button.transform.localScale.x < 1f);
		paraGlobal.EnableParticle = true;
		// Turning particles back on shows whether this second click ran; it is expected to be
		// ignored.
		button.gameObject.SendMessage("OnMouseDown");
		Assert.True(paraGlobal.EnableParticle);
		Run(0.2f);
		// 0.3 s after the click nothing has loaded. By 0.7 s, past the timeEffect of 0.4, home has
		// loaded and the scale is back to 1.
		Assert.Empty(loads);
		Run(0.4f);
		Assert.Equal(new[] { "home" }, loads);
		Assert.Equal(new Vector3(1f, 1f, 1f), button.transform.localScale);
	}

	/// <summary>
	/// GAME1 passes through loading with NADMOB at 3 but goes straight to game1 at 4; HOME goes
	/// straight home.
	/// </summary>
	[Theory]
	[InlineData(btn_loadScene.SCENE.GAME1, 3, "loading", "game1")]
	[InlineData(btn_loadScene.SCENE.GAME1, 4, "game1", "game1")]
	[InlineData(btn_loadScene.SCENE.HOME, 0, "home", "home")]
	public void SceneButtonLoadsThroughLoadingWhileAdsRemain(btn_loadScene.SCENE scene, int nadmob, string level, string next) {
		Loading.NADMOB = nadmob;
		Button(scene, false);
		// No load after 18 steps, then one within 3 more: a window around the 0.4 s timeEffect
		// that allows for float drift in Time.time.
		Run(0.36f);
		Assert.Empty(loads);
		Run(0.06f);
		Assert.Equal(new[] { level }, loads);
		Assert.Equal(next, Loading.nextScene);
	}

	[Fact]
	public void ShellFliesTurnsAndExplodesOnGroundOnly() {
		GameObject o = Make("shell");
		o.AddComponent<Rigidbody2D>();
		bulletForShip shell = o.AddComponent<bulletForShip>();
		shell.bomb = Make("explosion", active: false);
		Run(0.1f);
		Assert.Equal(Vector3.zero, o.transform.position);
		shell.SetVelocity(new Vector3(1f, 1f, 0f));
		Run(1f);
		// Velocity (1, 1) for 1 s moves x by 1 and turns the shell to 45°, the heading of (1, 1).
		// Velocity (−1, 1) then leaves it at 45.
		Assert.Equal(1f, o.transform.position.x, 3);
		Assert.Equal(45f, o.transform.eulerAngles.z, 3);
		shell.SetVelocity(new Vector3(-1f, 1f, 0f));
		Run(0.1f);
		Assert.Equal(45f, o.transform.eulerAngles.z, 3);
		Hit(o, Make("ship", "ship"));
		// A ship hit leaves the shell; a ground hit destroys it with one explosion.
		Assert.False(o == null);
		Hit(o, Make("ground", "ground"));
		Assert.True(o == null);
		Assert.Single(Live("explosion"));
	}
}
