// The host's part, as Unity's would be: builds the scenes in code (no art), plays them frame by
// frame, and acts as the player, the physics and the animations would.
using System;
using UnityEngine;

static class Program {
	/// <summary>
	/// sceneFrame holds frame at the last load, so frame − sceneFrame counts frames into the
	/// current scene. The first load runs before the loop, while frame is still 0.
	/// </summary>
	static int sceneFrame, frame;
	/// <summary>
	/// Build never clears these, so after a load they can hold destroyed objects. Such an object
	/// equals null with == but not with is null.
	/// </summary>
	static btn_loadScene button;
	static Maybay plane;
	static Locot turret;
	static MotherShip mothership;
	static Renderer background;
	static GameObject bomb;

	static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0f);
		o.SetActive(active);
		return o;
	}

	static void Build(string scene) {
		Console.WriteLine("-- scene " + scene);
		sceneFrame = frame;
		Make("camera").AddComponent<Camera>();
		if (scene == "loading") {
			Loading loading = Make("loading").AddComponent<Loading>();
			loading.render = loading.gameObject.AddComponent<SpriteRenderer>();
			loading.processbar = new Texture2D(99, 8);
			return;
		}
		button = Make("button").AddComponent<btn_loadScene>();
		button.timeEffect = 1f;
		if (scene == "home") {
			Make("home").AddComponent<HomeMNG>();
			Make("gm").AddComponent<GM>();
			button.scene = btn_loadScene.SCENE.GAME1;
			return;
		}
		Make("game").AddComponent<GameMNG>();
		background = Make("background").AddComponent<Renderer>();
		background.gameObject.AddComponent<Background>();
		plane = Make("plane", -10f, 3f).AddComponent<Maybay>();
		plane.gameObject.AddComponent<Rigidbody2D>();
		plane.velocity = new Vector3(6f, 0f, 0f);
		plane.position = Make("hatch", -10f, 2.5f);
		// Setting the parent keeps the hatch's world position, so it rides 0.5 below the plane:
		// (−10, 2.5) − (−10, 3) = (0, −0.5).
		plane.position.transform.parent = plane.transform;
		// Templates start inactive, so tag searches and the soldier count see only the copies made
		// from them.
		plane.bombFall = Make("bombFall", tag: "bomb", active: false);
		plane.bombFall.AddComponent<Rigidbody2D>();
		plane.bombFall.AddComponent<Bomb>().bomb = Make("explosion", active: false);
		turret = Make("turret", 4f, -2f).AddComponent<Locot>();
		turret.gameObject.AddComponent<Animator>();
		turret.bullet = Make("bullet", active: false);
		turret.bullet.AddComponent<Bullet>();
		turret.flash = Make("flash", active: false);
		turret.bomb = Make("explosion", active: false);
		turret.fire = Make("fire", 4f, -1.5f).transform;
		mothership = Make("mothership", -8f, -2f).AddComponent<MotherShip>();
		mothership.boat = Make("boat", -6f, -2f).AddComponent<Boat>();
		GameObject soldier = mothership.boat.solider = Make("soldier", tag: "solider", active: false);
		soldier.AddComponent<Rigidbody2D>();
		soldier.AddComponent<Solider>().animator = soldier.AddComponent<Animator>();
		button.scene = btn_loadScene.SCENE.HOME;
	}

	static void Main() {
		Application.sceneBuilder = Build;
		Application.LoadLevel("loading");
		// At 0.02 s a step, 3000 frames are at most 60 simulated seconds.
		for (frame = 1; frame <= 3000 && !Application.quitRequested; frame++) {
			string scene = Application.loadedLevelName;
			int f = frame - sceneFrame, soldiers = GameObject.FindGameObjectsWithTag("solider").Length;
			if (scene == "home" && f > 50) {
				// is null skips the destroyed-equals-null rule, so this holds only until a game
				// scene has been built once. After that the host presses Escape at home instead.
				if (plane is null) button.gameObject.SendMessage("OnMouseDown");
				else Input.Press(KeyCode.Escape);
			}
			if (scene == "game1") {
				if (f == 50) mothership.gameObject.SendMessage("AllowEmitSolider");
				float x = plane.transform.position.x;
				// bomb is never reset, so at most one bomb drops per run. It drops after 50
				// frames, with no soldier active, while the plane is just past the turret's x of
				// 4.
				if (bomb is null && f > 50 && soldiers == 0 && x >= 4f && x < 4.2f) {
					plane.getBomb();
					bomb = GameObject.FindGameObjectWithTag("bomb");
				} else if (bomb != null) {
					// Stands in for physics: on the frame after release, bomb and turret are each
					// told they hit the other.
					bomb.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = turret.gameObject });
					turret.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = bomb });
				}
				// With the turns used up, the button is clicked; Build set it to HOME for game
				// scenes.
				if (!GameMNG.current.isPlaying()) button.gameObject.SendMessage("OnMouseDown");
			}
			Engine.Step(0.02f);
			if (frame % 50 == 0)
				Console.WriteLine($"{Time.time:0}s {scene}: playing {GameMNG.current != null && GameMNG.current.isPlaying()}, soldiers {soldiers}, turret {(turret == null ? "gone" : "there")}, background {background?.sharedMaterial.GetTextureOffset("_MainTex").x:0.00}");
		}
		Console.WriteLine(Application.quitRequested ? "the game asked to quit" : "stopped");
	}
}
