// The level scene, one layout for every level, and the prefabs it loads: "RiderBike" and "Girl".
// The ground runs along z from the start (z 0) to the finish (z 100). The UI stands 10 in front of
// the UI camera on the GUI layer. Nothing moves unless code or a command moves it, so the props
// that act on the bike (the barrel) stand near the start, where the bike is placed.
using System.Linq;
using UnityEngine;

/// <summary>
/// Build reads the emitter sources and UI prefabs that RegisterPrefabs stores in the static fields
/// below. If RegisterPrefabs has not run first, those fields stay null.
/// </summary>
public static class LevelScene
{
	static ControllerUI acceleratorUI, buttonsUI;
	static ControllerFail failController;
	static ControllerFinish finishController;
	static ParticleEmitter sparks, pieces, dust, smoke;

	public static void Build()
	{
		Scenes.Camera("MainCamera", "MainCamera", false);
		var uiCamera = Scenes.Camera("UICamera", "UICamera", true);
		var sky = Scenes.Obj("Sky").AddComponent<Sky>();
		sky.skyCamera = Scenes.Obj("SkyCamera", sky).AddComponent<Camera>();
		// A culling mask of 0 makes the sky camera draw no layers.
		sky.skyCamera.cullingMask = 0;

		// The box is 120 long, centred at z 50 and 0.5 down, so its top is at y 0 and it runs from
		// z -10 to z 110, past both lines.
		var ground = Scenes.Obj("Ground", (GameObject)null, 0, -0.5f, 50);
		ground.layer = Const.Land;
		Scenes.Box(ground, new Vector3(20, 1, 120));

		// Every Trigger box is 6 wide, 4 tall and 1 deep, lifted 2 so that it stands from y 0 to y
		// 4 at its point.
		var start = Trigger("PointStart", 0, 0, 0).AddComponent<PointStart>();
		start.line = Scenes.Obj("StartLine", start, 0, 1).transform;
		// The rider is placed 3 behind the start line and 0.75 up.
		start.riderPosition = Scenes.Obj("RiderPosition", start, 0, 0.75f, -3).transform;
		start.girlPosition = Scenes.Obj("GirlPosition", start, 3, 2, 1).transform;
		start.girlPosition.rotation = Quaternion.Euler(0, -90, 0);
		var finish = Trigger("PointFinish", 0, 0, 100).AddComponent<PointFinish>();
		finish.line = Scenes.Obj("FinishLine", finish, 0, 1).transform;
		finish.girlPosition = Scenes.Obj("GirlPosition", finish, 3, 0, 1).transform;
		// The animation trigger stands 10 before the finish line.
		finish.animationTrigger = Trigger("AnimationTrigger", 0, 0, 90).AddComponent<AnimationTrigger>();

		// The dashboard stands 6 past the finish and 4 to the side, turned by -90 about y like the
		// girl's position.
		var board = Scenes.Obj("Dashboard", (GameObject)null, 4, 2, 106).AddComponent<Dashboard>();
		board.transform.rotation = Quaternion.Euler(0, -90, 0);
		board.construction = Scenes.Obj("Board", board).AddComponent<MeshRenderer>();
		board.timeValueText = Text(board.gameObject, "TimeValue", "", 0, 0.5f);
		board.pointsValueText = Text(board.gameObject, "PointsValue", "", 0, 0);
		board.deltaText = Text(board.gameObject, "Delta", "", 0, -0.5f);

		// The two bonuses sit at z 30 and z 60, 1 up, and share the sparks source stored by
		// RegisterPrefabs.
		for (int i = 1; i <= 2; i++)
		{
			var bonus = Trigger("Bonus" + i, 0, 1, 30 * i).AddComponent<Bonus>();
			bonus.clip = Scenes.Clip("bonus");
			bonus.emitterSource = sparks;
		}
		var checkpoint = Trigger("Checkpoint", 0, 0, 50).AddComponent<Checkpoint>();
		checkpoint.emitter = Emitter(checkpoint.gameObject, "Fireworks", false);
		checkpoint.clip = Scenes.Clip("checkpoint");

		// The crate stands at x 4, z 10, and its trigger is 2 earlier, at z 8.
		var crate = Body("Crate", null, 4, 0.5f, 10, Vector3.one).gameObject.AddComponent<Destroyable>();
		crate.emitters = new[] { pieces, dust };
		crate.dieClips = Scenes.Clips("crash", 2);
		var planks = Scenes.Obj("Planks", crate);
		planks.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "planks" };
		planks.AddComponent<MeshRenderer>();
		Trigger("CrateTrigger", 0, 0, 8).AddComponent<DestroyableTrigger>().target = crate;
		// The barrel stands at z 1, and its fuse trigger is at z 4.
		var barrel = Scenes.Obj("Barrel", (GameObject)null, 2, 0.5f, 1).AddComponent<Explosive>();
		Scenes.Box(barrel.gameObject, Vector3.one);
		barrel.emitterSource = smoke;
		barrel.clips = Scenes.Clips("boom", 1);
		var fuse = Trigger("BarrelTrigger", 0, 0, 4).AddComponent<ExplosiveActivator>();
		fuse.target = barrel;
		fuse.sleepTimer = 1;
		// The catapult is a flat 1 x 0.2 x 4 body at x -4, z 20, whose moment acts about the x
		// axis.
		var catapult = Body("Catapult", null, -4, 0.5f, 20, new Vector3(1, 0.2f, 4)).gameObject.AddComponent<CatapultAngular>();
		catapult.moment = new Vector3(20, 0, 0);
		catapult.timer = 0.5f;
		Scenes.Obj("Flag", catapult, 0, 1).AddComponent<RotationKeeper>();
		// The bridge sits 0.1 below the ground top at z 70; its trigger is 5 earlier, at z 65.
		var bridge = Body("Bridge", null, 0, -0.1f, 70, new Vector3(4, 0.2f, 6));
		bridge.gameObject.AddComponent<InertiaTensor>().inertiaTensor = new Vector3(6, 1, 1);
		var activator = Trigger("BridgeTrigger", 0, 0, 65).AddComponent<RigidbodyActivator>();
		activator.rigidbody = bridge;
		activator.sleepTimer = 3;
		var log = Body("Log", null, -4, 0.25f, 40, new Vector3(2, 0.5f, 0.5f));
		log.gameObject.AddComponent<RigidbodySleeper>();
		// The swing body hangs at (-4, 2, 45) with its pivot 0.5 above it and is joined to the log
		// at z 40.
		var swing = Body("Swing", null, -4, 2, 45, new Vector3(1, 1, 0.2f)).gameObject.AddComponent<HingeJointCreator>();
		swing.targetTransform = Scenes.Obj("SwingPivot", (GameObject)null, -4, 2.5f, 45).transform;
		swing.connectedBody = log;
		swing.axis = Vector3.right;
		swing.anchor = new Vector3(0, 0.5f, 0);
		var stream = Scenes.Obj("Stream", (GameObject)null, -8, 0, 30).AddComponent<AudioSource>();
		stream.clip = Scenes.Clip("stream");
		stream.loop = true;
		stream.gameObject.AddComponent<EffectsMute>();
		// Seven heights spread over i * 100 / 6 give points at z 0, 16.67, 33.33, 50, 66.67, 83.33
		// and 100, so the curve begins at the start line and ends at the finish line.
		Scenes.Obj("Road").AddComponent<Bezier>().points = new[] { 0, 2, 5, 3, 0, -1, 0 }.Select((y, i) => new Vector3(0, y, i * 100 / 6f)).ToArray();

		// The label stands 4 above the controller on the GUI layer.
		var label = Gui("LevelLabel", null, 0, 1004, 10);
		label.AddComponent<SpriteText>();
		label.AddComponent<LevelLabel>();

		var c = Gui("Controller", null, 0, 1000, 10).AddComponent<Controller>();
		c.timeText = Text(c.gameObject, "Time", "", -6, 4);
		c.uiCamera = uiCamera;
		// The pause menu pads are stacked 1.5 apart, from y 1.5 down to y -1.5, under one
		// PauseMenu child.
		c.continueButton = Scenes.Obj("PauseMenu", c);
		c.continueCollider = Pad(c.continueButton, "Continue", 0, 1.5f);
		c.restartCollider = Pad(c.continueButton, "Restart", 0, 0);
		c.exitCollider = Pad(c.continueButton, "Exit", 0, -1.5f);
		c.tapSource = c.gameObject.AddComponent<AudioSource>();
		c.tapSource.clip = Scenes.Clip("tap");
		c.tapSource.playOnAwake = false;
		c.gameObject.AddComponent<EffectsMute>();
		c.music = Scenes.Clip("level-music");
		c.selectClip = Scenes.Clip("select");
		// These four are the prefab components that RegisterPrefabs stored.
		c.acceleratorUI = acceleratorUI;
		c.buttonsUI = buttonsUI;
		c.failController = failController;
		c.finishController = finishController;
		Text(c.gameObject, "NoteRide", "Hold the right side to ride", 0, 2).gameObject.AddComponent<Note>();
		Text(c.gameObject, "NoteLean", "Lean to keep the balance", 0, 1).gameObject.AddComponent<Note>();
	}

	public static void RegisterPrefabs()
	{
		sparks = Source("Sparks");
		pieces = Source("Pieces");
		// Only the pieces source gets a MeshFilter.
		pieces.gameObject.AddComponent<MeshFilter>();
		dust = Source("Dust");
		smoke = Source("Smoke");
		// false builds the tilt layout and true builds the buttons layout (see UI).
		acceleratorUI = Host.Prefab(() => UI("AcceleratorUI", false)).GetComponent<ControllerUI>();
		buttonsUI = Host.Prefab(() => UI("ButtonsUI", true)).GetComponent<ControllerUI>();
		failController = Host.Prefab(() =>
		{
			var go = Gui("Fail", null, 0, 1000, 10);
			var fail = go.AddComponent<ControllerFail>();
			fail.music = Scenes.Clip("fail-music");
			fail.crowd = Scenes.Clips("ooh", 2);
			Scenes.Label(go, "Title", "Crashed!", 0, 2);
			fail.restartButton = Scenes.Button(go, "Restart", "Restart", fail, "Restart", 0, 0.5f);
			Scenes.Button(go, "StartOver", "Start over", fail, "StartOver", 0, -0.5f);
			Scenes.Button(go, "Exit", "Exit", fail, "Exit", 0, -1.5f);
			return go;
		}).GetComponent<ControllerFail>();
		finishController = Host.Prefab(() =>
		{
			var go = Gui("Finish", null, 0, 1000, 10);
			var fin = go.AddComponent<ControllerFinish>();
			fin.music = Scenes.Clip("finish-music");
			fin.crowd = Scenes.Clips("cheer", 2);
			Scenes.Label(go, "Title", "Finished!", 0, 2);
			Scenes.Button(go, "Next", "Next", fin, "Next", 0, 0.5f);
			Scenes.Button(go, "Restart", "Restart", fin, "Restart", 0, -0.5f);
			Scenes.Button(go, "Exit", "Exit", fin, "Exit", 0, -1.5f);
			return go;
		}).GetComponent<ControllerFinish>();
		// The builders are registered by name and are not run here.
		Host.RegisterPrefab("RiderBike", RiderBike);
		Host.RegisterPrefab("Girl", Girl);
	}

	/// <summary>The rider on the bike: the bike and its wheels on layer 9, the rider's body parts
	/// on layer 8, joined to each other and, at seat, pegs and bars, to the bike.</summary>
	static GameObject RiderBike()
	{
		var root = Scenes.Obj("RiderBike");
		// Obj gives children their parent's layer, so the bike parts take this layer and the
		// rider's parts take the Rider layer set below.
		root.layer = Const.Bike;
		var body = Body("Bike", root, 0, 0, 0, new Vector3(0.4f, 0.5f, 1.4f));
		var go = body.gameObject;
		var hit = go.AddComponent<Hit>();
		hit.hit = Scenes.Clips("bike-hit", 2);
		hit.ignores = new Collider[0];
		var engine = go.AddComponent<Engine>();
		engine.gears = Scenes.Clips("gear", 3);
		engine.switchGear = Scenes.Clip("gear-switch");
		var detector = go.AddComponent<RotationDetector>();
		var bike = go.AddComponent<Bike>();
		bike.throttleClip = Scenes.Clip("throttle");
		bike.exhaust = Emitter(go, "Exhaust", false);
		bike.frontWheel = Wheel(body, "FrontWheel", 0.75f, detector);
		// The rear wheel is shared by the bike and the engine.
		bike.rearWheel = engine.wheel = Wheel(body, "RearWheel", -0.75f, detector);
		bike.rearFork = Body("RearFork", go, 0, -0.2f, -0.4f, new Vector3(0.2f, 0.2f, 0.6f));

		var rider = Scenes.Obj("Rider", root);
		rider.layer = Const.Rider;
		var r = rider.AddComponent<Rider>();
		r.bike = bike;
		bike.rider = r;
		r.material = new PhysicMaterial();
		r.lookPoint = Scenes.Obj("LookPoint", go, 0, 1.5f, 3).transform;
		r.root = Body("Pelvis", rider, 0, 0.6f, -0.3f, new Vector3(0.3f, 0.2f, 0.3f));
		// The joints go from the pelvis to the bike, the torso to the pelvis and the head to the
		// torso, so the head hangs off the bike through that chain.
		Joint<CharacterJoint>(r.root, body);
		var torso = Body("Torso", rider, 0, 1, -0.1f, new Vector3(0.3f, 0.6f, 0.2f));
		Joint<CharacterJoint>(torso, r.root);
		var head = Body("Head", rider, 0, 1.5f, 0, new Vector3(0.25f, 0.25f, 0.25f));
		Joint<CharacterJoint>(head, torso);
		r.head = head.transform;
		r.hips = new CharacterJoint[2];
		r.knees = new CharacterJoint[2];
		r.foots = new HingeJoint[2];
		r.arms = new Rigidbody[2];
		// Index 0 builds the left side at x -0.2 and index 1 builds the right side at x 0.2. Each
		// foot has a CharacterJoint to its shin and a HingeJoint to the bike, and only the hinge
		// is kept in foots.
		for (int i = 0; i < 2; i++)
		{
			float x = i == 0 ? -0.2f : 0.2f;
			string side = i == 0 ? "L" : "R";
			var thigh = Body("Thigh" + side, rider, x, 0.5f, 0, new Vector3(0.15f, 0.15f, 0.4f));
			r.hips[i] = Joint<CharacterJoint>(thigh, r.root);
			var shin = Body("Shin" + side, rider, x, 0.3f, 0.2f, new Vector3(0.12f, 0.4f, 0.12f));
			r.knees[i] = Joint<CharacterJoint>(shin, thigh);
			var foot = Body("Foot" + side, rider, x, 0.05f, 0.25f, new Vector3(0.1f, 0.08f, 0.25f));
			Joint<CharacterJoint>(foot, shin);
			r.foots[i] = Joint<HingeJoint>(foot, body);
			var arm = Body("Arm" + side, rider, x, 1.1f, 0.3f, new Vector3(0.1f, 0.1f, 0.5f));
			Joint<CharacterJoint>(arm, torso);
			Joint<CharacterJoint>(arm, body);
			r.arms[i] = arm;
		}
		r.cries = Scenes.Clips("cry", 2);
		r.pain = Scenes.Clips("pain", 2);
		r.starts = Scenes.Clips("go", 1);
		r.hit = Scenes.Clips("body-hit", 2);
		return root;
	}

	static Rigidbody Wheel(Rigidbody bike, string name, float z, RotationDetector detector)
	{
		// A wheel is a 0.2 x 0.7 x 0.7 body 0.4 below the bike's centre, with its own dirt
		// emitter, hit sounds and tyre material.
		var body = Body(name, bike.gameObject, 0, -0.4f, z, new Vector3(0.2f, 0.7f, 0.7f));
		var go = body.gameObject;
		go.AddComponent<Wheel>().dirt = Emitter(go, name + "Dirt", false);
		var hit = go.AddComponent<WheelHit>();
		hit.hit = Scenes.Clips("wheel-hit", 2);
		hit.detector = detector;
		go.AddComponent<Tracker>().material = new Material { name = "tyre" };
		return body;
	}

	static GameObject Girl()
	{
		var go = Scenes.Obj("Girl");
		var girl = go.AddComponent<Girl>();
		girl.danceClip = "dance";
		girl.clips = Scenes.Clips("girl", 2);
		var animation = go.AddComponent<Animation>();
		// Each state name gets an empty clip.
		foreach (var state in new[] { "stand", "start", "glade", "dance" })
			animation.AddClip(new AnimationClip(), state);
		// The girl's trigger box is 1.8 tall and lifted 0.9, so its bottom is at her origin.
		Scenes.Box(go, new Vector3(0.5f, 1.8f, 0.5f), true).center = new Vector3(0, 0.9f, 0);
		go.AddComponent<Cheater>();
		return go;
	}

	/// <summary>The on-screen controls: throttle, brake, jump and pause, with tilt buttons for the
	/// buttons preference.</summary>
	static GameObject UI(string name, bool buttons)
	{
		var go = Gui(name, null, 0, 0, 0);
		var ui = go.AddComponent<ControllerUI>();
		ui.throttleButton = Pad(go, "Throttle", 6.5f, -3.5f);
		// In the tilt layout the brake takes the bottom left corner; in the buttons layout that
		// corner holds the tilt buttons at -6.5 and -3.5, so the brake moves to x 3.5.
		ui.dragButton = Pad(go, "Brake", buttons ? 3.5f : -6.5f, -3.5f);
		ui.jumpButton = Pad(go, "Jump", 6.5f, -1.5f);
		ui.pauseButton = Pad(go, "Pause", 7.5f, 4);
		if (buttons)
		{
			ui.tiltLeftButton = Pad(go, "TiltLeft", -6.5f, -3.5f);
			ui.tiltRightButton = Pad(go, "TiltRight", -3.5f, -3.5f);
		}
		return go;
	}

	// Building blocks ---------------------------------------------------------------------------

	static GameObject Gui(string name, GameObject parent, float x, float y, float z)
	{
		var go = Scenes.Obj(name, parent, x, y, z);
		// The layer is set after Obj, so only children made under this object inherit the GUI
		// layer.
		go.layer = Scenes.GuiLayer;
		return go;
	}

	/// <summary>A touch area of the UI with its caption.</summary>
	static Collider Pad(GameObject parent, string name, float x, float y)
	{
		var go = Scenes.Obj(name, parent, x, y);
		go.AddComponent<TextMesh>().text = name;
		// Scenes.Box also adds a MeshRenderer, and the 2 x 1.2 box is the area a touch must hit.
		return Scenes.Box(go, new Vector3(2, 1.2f, 0.1f));
	}

	static TextMesh Text(GameObject parent, string name, string text, float x, float y)
	{
		var mesh = Scenes.Obj(name, parent, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject Trigger(string name, float x, float y, float z)
	{
		var go = Scenes.Obj(name, (GameObject)null, x, y, z);
		Scenes.Box(go, new Vector3(6, 4, 1), true).center = new Vector3(0, 2, 0);
		return go;
	}

	/// <summary>A body with its box, on its parent's layer.</summary>
	static Rigidbody Body(string name, GameObject parent, float x, float y, float z, Vector3 size)
	{
		var go = Scenes.Obj(name, parent, x, y, z);
		Scenes.Box(go, size);
		// Scenes.Box adds the collider and a MeshRenderer before the Rigidbody.
		return go.AddComponent<Rigidbody>();
	}

	static ParticleEmitter Emitter(GameObject parent, string name, bool detached)
	{
		var go = Scenes.Obj(name, parent);
		// Only detached emitters, the standalone sources made by Source, get a ParticleAnimator;
		// emitters built under a parent do not.
		if (detached)
			go.AddComponent<ParticleAnimator>();
		return go.AddComponent<ParticleEmitter>();
	}

	static ParticleEmitter Source(string name)
	{
		// The emitter object is built once as a prefab, and its ParticleEmitter is what the scene
		// parts refer to.
		return Host.Prefab(() => Emitter(null, name, true).gameObject).GetComponent<ParticleEmitter>();
	}

	static T Joint<T>(Rigidbody body, Rigidbody connected) where T : Joint
	{
		// The joint goes on body and points at connected. For example,
		// Joint<CharacterJoint>(pelvis, bike) puts the joint on the pelvis.
		var joint = body.gameObject.AddComponent<T>();
		joint.connectedBody = connected;
		return joint;
	}
}
