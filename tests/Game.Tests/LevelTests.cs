// Jobs 17 to 26: a level of the example as the player rides it, then the rules the level's jobs
// rest on (points, brake lock, rider pose, tyre tracks, loop count, track curves).
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here begins with Start, either directly or through Level, so each one runs on a
/// freshly reset host with the static fields restored. Because of that, the tests can change
/// Controller and UserPrefs state without cleaning up.
/// </summary>
public class LevelTests : GameTest
{
	/// <summary>Starts a level and runs its first frames: the bike is placed and started.</summary>
	void Level(bool buttons = false)
	{
		Start("Level1-1");
		// Buttons is set after Start because Start writes every static field back to its
		// first-load value, which would undo an earlier setting. The two frames then place and
		// start the bike with the chosen control.
		UserPrefs.Buttons = buttons;
		Do("frames 2");
	}

	static Controller Controller { get { return Controller.sharedController; } }
	/// <summary>
	/// Bike and Rider are looked up again on every access, so after a restart they return the
	/// objects of the newly loaded scene.
	/// </summary>
	static Bike Bike { get { return Find<Bike>(); } }
	static Rider Rider { get { return Find<Rider>(); } }
	static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
	static GameObject Get(string name) { return Host.Find(name); }
	/// <summary>
	/// Values are rounded to two decimals so that times built from 0.02 s frames compare exactly
	/// despite float error; for example, 0.7400001 becomes 0.74.
	/// </summary>
	static float Near(float value) { return (float)System.Math.Round(value, 2); }

	// Jobs 17 to 26 ---------------------------------------------------------------------------

	[Fact]
	public void StartPlacesTheRiderAndCrossingStartsTheClock()
	{
		Level();
		Assert.Equal(new Vector3(0, 0.75f, -3), Bike.transform.parent.position);
		Assert.Contains("Bonus count=2", output.ToString());
		Assert.Equal(0, Get("StartLine").transform.position.y);
		Assert.Equal(0, Find<Girl>().transform.position.y);
		var music = Get("Music").GetComponents<AudioSource>().Last();
		Assert.Equal("level-music", music.clip.name);
		Assert.True(music.isPlaying);
		string screen = Do("frames 30", "show Controller");
		Assert.Contains("AcceleratorUI(Clone)/Throttle", screen);
		Assert.DoesNotContain("TiltLeft", screen);
		Assert.Contains("NoteRide", screen);
		// The ride note stays on screen until the first input, and a single arrow key removes it.
		Assert.DoesNotContain("NoteRide", Do("key LeftArrow", "show Controller"));
		// The clock stays at 0.0 s for these 50 frames because it only runs once PointStart has
		// been crossed.
		Assert.Contains("Controller/Time \"0.0 s\"", Do("frames 50", "show Controller"));
		// Fifty frames after the trigger the clock shows 1.0 s, which is 0.02 s per frame. The
		// trigger command also counts as one frame, and the timing tests below count with both
		// facts.
		string crossed = Do("trigger PointStart", "frames 50", "show Controller");
		Assert.Contains("Start distance", crossed);
		Assert.Contains("Girl(Clone) plays start", crossed);
		Assert.Equal("stand", Find<Girl>().animation.queued);
		Assert.Contains("Controller/Time \"1.0 s\"", crossed);
	}

	[Fact]
	public void TouchButtonsRideLeanAndJump()
	{
		Level(true);
		Assert.Contains("Sound gear2", Do("touch Throttle 20"));
		Assert.True(Bike.rearWheel.angularVelocity.x > 5);
		Assert.Equal(30, Bike.exhaust.minEmission);
		Do("touch TiltRight 2");
		Assert.Equal(1, Rider.tilt);
		Assert.True(Bike.rigidbody.angularVelocity.x > 0);
		Assert.Contains("Sound bike-hit", Do("hit Bike 5"));
		Do("frames 50", "touch Jump", "frames 2");
		Assert.True(Rider.root.velocity.y < 0);
		// A landing contact of 50 frames is followed by 95 frames without the cry sound, and the
		// cry comes within the next 10 frames. This pins the delay between those two frame counts.
		Assert.DoesNotContain("Sound cry", Do("contact RearWheel 50 0.2", "frames 95"));
		Assert.True(Mathf.Abs(Camera.main.transform.position.z - Bike.transform.position.z) < 0.5f);
		Assert.Contains("Sound cry", Do("frames 10"));
	}

	[Fact]
	public void AFullTurnTakesTwoSecondsOffUntilLanding()
	{
		Level();
		// The trigger frame, 98 frames and the one-frame contact make 100 frames of 0.02 s, so 2
		// s. The contact also acts as the landing that the loop count restarts from.
		Do("trigger PointStart", "frames 98", "contact RearWheel 1");
		Assert.Equal(2, Near(Controller.distanceTime));
		// Thirty-seven frames of 10 degrees make 370 degrees, one full turn. That adds 0.74 s and
		// takes 2 s off: 2 + 0.74 - 2 = 0.74.
		Do("turn Bike 10 37");
		Assert.Equal(0.74f, Near(Controller.distanceTime));
		// After a fresh landing the next full turn again takes only 2 s off: 0.74 + 0.02 + 0.74 -
		// 2 = -0.5, so the time can go below zero.
		Do("contact RearWheel 1", "turn Bike 10 37");
		Assert.Equal(-0.5f, Near(Controller.distanceTime));
	}

	[Fact]
	public void ABonusCountsAndGoes()
	{
		Level();
		var bonus = Get("Bonus2").transform;
		Do("frames 20");
		// Twenty frames are enough to move and rotate the bonus away from its starting pose.
		Assert.NotEqual(1, bonus.position.y);
		Assert.NotEqual(0, Quaternion.Angle(Quaternion.identity, bonus.rotation));
		Get("Bonus1").SendMessage("OnTriggerEnter", Get("FrontWheel").collider, SendMessageOptions.DontRequireReceiver);
		Do("trigger Bonus1");
		string taken = output.ToString();
		Assert.Contains("Sound cry", taken);
		// The bonus is entered twice, once by a direct OnTriggerEnter and once by the trigger
		// command. There is still only one bonus sound and 25 points, so a bonus counts once.
		Assert.Single(Regex.Matches(taken, "Sound bonus"));
		Assert.Equal(25, Controller.Points);
		Assert.Null(Get("Bonus1"));
		var sparks = Get("Sparks(Clone)").GetComponent<ParticleEmitter>();
		Assert.True(sparks.particleCount > 0);
		Do("frames 50");
		// This relies on the Object's bool conversion: the sparks object reads as false once it
		// has been destroyed within the 50 frames.
		Assert.False(sparks);
	}

	[Fact]
	public void RestartAfterAFallResumesAtTheCheckpoint()
	{
		Level();
		Do("trigger PointStart", "frames 149", "trigger Bonus1");
		Assert.Contains("Save checkpoint", Do("trigger Checkpoint"));
		Do("frames 50", "hit Head 5", "frames 5");
		Assert.Contains("Load level 0", Do("tap Restart"));
		// The checkpoint is restored one frame after the load. It brings back the elapsed time and
		// the one bonus taken before the checkpoint.
		Assert.Contains("Restore checkpoint", Do("frames 1"));
		Assert.Equal(3.03f, Near(Controller.distanceTime));
		Assert.Equal(1, Controller.distanceBonus);
		Do("frames 200", "hit Head 5", "frames 5", "tap StartOver", "frames 2");
		Assert.Null(Controller.checkpointInfo);
		Assert.Equal(0, Controller.distanceTime);
		// The output is split at the last "Load level 0", so only the text after StartOver is
		// searched. Starting over must not restore the checkpoint.
		Assert.DoesNotContain("Restore checkpoint", output.ToString().Split("Load level 0").Last());
	}

	[Fact]
	public void AHardHitOfTheRiderShowsTheFailScreen()
	{
		Level();
		var root = Rider.root.transform;
		// A hit of strength 2 gives no body-hit sound but a hit of 5 does, so the fall threshold
		// lies between those two strengths.
		Assert.DoesNotContain("Sound body-hit", Do("hit Head 2"));
		string fell = Do("hit Head 5");
		Assert.Contains("Sound body-hit", fell);
		Assert.Contains("Sound ooh", fell);
		Do("frames 60");
		Assert.Equal(0.7f, Time.timeScale);
		var joints = root.parent.GetComponentsInChildren<Joint>();
		// After the fall, none of the rider's ten joints stays connected to a body on the bike's
		// layer.
		Assert.DoesNotContain(joints, j => j.connectedBody.gameObject.layer == Const.Bike);
		Assert.Equal(10, joints.Length);
		string screen = Do("show");
		Assert.Contains("Fail(Clone)/StartOver", screen);
		Assert.DoesNotContain("Fail(Clone)/Restart", screen);
		Assert.DoesNotContain("Controller", screen);
		Assert.Equal("fail-music", Get("Music").GetComponents<AudioSource>().Last().clip.name);
		Assert.True((Camera.main.transform.position - root.position - new Vector3(5, 3, 0)).magnitude < 2);
		Assert.Contains("Scene MainMenu", Do("tap Exit", "frames 1", "show"));
	}

	[Fact]
	public void FinishKeepsTheResultAndShowsTheDashboard()
	{
		Start();
		Do("frames 70");
		App.LoadLevel(1);
		// The two trigger frames plus 624 frames make 626 frames of 0.02 s, which is the 12.52 s
		// asserted for the level time below.
		Do("frames 3", "trigger PointStart", "trigger Bonus1", "frames 624");
		string finished = Do("trigger PointFinish");
		Assert.Contains("OpenFeint: score 112 to trials-total", finished);
		Assert.Contains("Sound cheer", finished);
		Do("frames 300");
		var level = App.CurrentLevel;
		Assert.True(level.Passed);
		Assert.Equal(112, level.Points);
		Assert.Equal(12.52f, Near(level.Time));
		Assert.Equal(1, level.TakedBonusCount);
		Assert.Equal(1, App.CurrentPackage.PassedLevel);
		string screen = Do("show");
		Assert.Contains("Dashboard/PointsValue \"112\"", screen);
		Assert.Contains("Finish(Clone)/Next", screen);
		Assert.True((Camera.main.transform.position - new Vector3(9, 2, 106)).magnitude < 1);
		Do("tap Restart", "frames 2", "trigger PointStart", "frames 674", "trigger PointFinish");
		// The second run takes 50 more frames and collects no bonus, and it scores 26 fewer
		// points. The dashboard shows that difference, while the stored best stays at 112.
		Assert.Contains("Dashboard/Delta \"(-26)\"", Do("show Dashboard"));
		Assert.Equal(112, App.CurrentLevel.Points);
		Assert.Contains("Scene Level1-3", Do("tap Next", "frames 1", "show"));
	}

	[Fact]
	public void NextAfterTheLastLevelReturnsToTheMenu()
	{
		// With every pack marked prepurchased, Next from level index 12 leads back to the menu and
		// sets the call-for-action flag.
		Start("Level1-1", "--resources", Resources("\"isPrepurchased\": false", "\"isPrepurchased\": true"));
		App.LoadLevel(12);
		Do("frames 3", "trigger PointStart", "trigger PointFinish", "frames 2");
		Assert.Contains("Scene MainMenu", Do("tap Next", "frames 1", "show"));
		Assert.True(App.showCallForAction);
	}

	[Fact]
	public void PauseSlowsTimeAndOffersContinueRestartExit()
	{
		Level();
		Do("key Escape");
		// Pausing slows time to 0.001 and turns the audio down to 0.05. Continue brings both back
		// to 1.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal(0.05f, AudioListener.volume);
		string paused = Do("show Controller");
		Assert.Contains("PauseMenu/Continue", paused);
		Assert.DoesNotContain("Throttle", paused);
		Do("touch Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("Throttle", Do("show Controller"));
		Assert.Contains("Sound tap", Do("touch Pause"));
		Assert.Contains("Load level 0", Do("touch Restart"));
		// A restart from the pause menu puts the time scale back to 1 itself, with no Continue
		// needed.
		Assert.Equal(1, Time.timeScale);
		Do("frames 2", "key Escape");
		Assert.Contains("Scene MainMenu", Do("touch Exit", "frames 1", "show"));
	}

	[Fact]
	public void TriggeredPropsActAndTheBarrelDropsTheRider()
	{
		Level();
		string broken = Do("trigger CrateTrigger", "frames 1");
		Assert.Contains("Sound crash", broken);
		Assert.Null(Get("Crate"));
		Assert.True(Get("Pieces(Clone)").GetComponent<ParticleEmitter>().particleCount > 0);
		Assert.Contains("Girl(Clone) plays start", Do("trigger AnimationTrigger"));
		var bridge = Get("Bridge").rigidbody;
		Assert.True(bridge.IsSleeping());
		Do("trigger BridgeTrigger");
		Assert.False(bridge.IsSleeping());
		Do("frames 150");
		// Within 150 frames the woken bridge is reported as sleeping again.
		Assert.True(bridge.IsSleeping());
		// The barrel waits longer than 45 frames after its trigger before it explodes, and it
		// explodes within the next 10.
		Assert.DoesNotContain("Sound boom", Do("trigger BarrelTrigger", "frames 45"));
		string boom = Do("frames 10");
		Assert.Contains("Sound boom1", boom);
		Assert.Contains("Sound ooh", boom);
		Assert.Null(Get("Barrel"));
		Assert.True(Get("Smoke(Clone)").GetComponent<ParticleAnimator>().autodestruct);
		Assert.Contains("Fail(Clone)", Do("frames 1", "show"));
	}

	[Fact]
	public void PropsActOnCollisionsAndFrames()
	{
		Level();
		var catapult = Get("Catapult").rigidbody;
		Assert.True(catapult.IsSleeping());
		Do("hit Catapult 1", "frames 30");
		Assert.True(catapult.angularVelocity.x > 0);
		Do("turn Catapult 30 3");
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, Get("Flag").transform.rotation));
		Do("frames 100");
		Assert.True(catapult.IsSleeping());
		Assert.True(Get("Log").rigidbody.IsSleeping());
		// Once the log is asleep it no longer has a RigidbodySleeper component.
		Assert.Null(Get("Log").GetComponent<RigidbodySleeper>());
		// AddTorque in Force mode divides each axis by this tensor, so the bridge turns around x
		// six times less than around y or z under the same torque.
		Assert.Equal(new Vector3(6, 1, 1), Get("Bridge").rigidbody.inertiaTensor);
		var swing = Get("Swing");
		var joint = swing.GetComponent<CharacterJoint>();
		Assert.Equal(Get("Log").rigidbody, joint.connectedBody);
		Assert.True(joint.lowTwistLimit.limit < joint.highTwistLimit.limit);
		Assert.Equal(2.5f, swing.transform.position.y);
		Assert.Equal(0, Quaternion.Angle(Camera.main.transform.rotation, Get("Sky").transform.rotation));
		var stream = Get("Stream").audio;
		Assert.Contains("Sound stream", output.ToString());
		Assert.Equal(1, stream.volume);
		UserPrefs.Effects = false;
		Effects.NeedUpdate();
		Do("frames 1");
		// With effects off, the stream is muted only after NeedUpdate has been called and a frame
		// has run.
		Assert.Equal(0, stream.volume);
		Assert.DoesNotContain("Sound bike-hit", Do("hit Bike 5"));
		Assert.Contains("Sound tap (silent)", Do("touch Pause"));
	}

	[Fact]
	public void TheRoadCurveGivesPointsSplinesAndCleans()
	{
		Level();
		var road = Find<Bezier>();
		var points = road.GetPoints(5);
		Assert.Equal(road.points[0], points[0]);
		Assert.Equal(road.points[6], points.Last());
		Assert.NotEmpty(road.GetPylonsPoints(10));
		int segments = 0;
		road.EachSegment(1, s => segments++);
		// Seven control points, from points[0] to points[6], are walked as two segments.
		Assert.Equal(2, segments);
		var spline = road.GetSpline2(1);
		Assert.Equal(road.GetSpline(1).Length * 2, spline.Length);
		Assert.Equal(1, Near(spline[1].magnitude));
		var first = road.points[0];
		float end = road.points.Last().z;
		road.Clean();
		Assert.Equal(first, road.points[0]);
		Assert.Equal(end, Near(road.points.Last().z));
		// Clean keeps the first point and the end z and spaces the seven points evenly: each of
		// the six gaps in z is (end - first.z) / 6.
		Assert.All(road.points.Skip(1).Zip(road.points), p => Assert.Equal(Near((end - first.z) / 6), Near(p.First.z - p.Second.z)));
	}

	// The rules they rest on ------------------------------------------------------------------

	[Fact]
	public void PointsAreBonusesFirstThenDistanceLessTime()
	{
		Level();
		Controller.distanceBonus = 2;
		Controller.distanceTime = 10;
		// Two bonuses at 25 each, the value ABonusCountsAndGoes gives for one, make the 50 points.
		// Both 10 s and 150 s give only that 50, while 30.5 s adds 69 more.
		Assert.Equal(50, Controller.Points);
		Controller.distanceTime = 30.5f;
		Assert.Equal(119, Controller.Points);
		Controller.distanceTime = 150;
		Assert.Equal(50, Controller.Points);
	}

	[Fact]
	public void BrakeLocksTheWheelsAfterHalfASecondUntilReleased()
	{
		Level();
		// The button is held 20 frames and then 10 more, 0.6 s in all at 0.02 s per frame. The
		// lock appears only after the second command, once half a second has passed.
		Do("key Space 20", "key joystick button 0 20");
		Assert.Equal(0, Bike.rearWheel.angularVelocity.x);
		Assert.False(Bike.rearWheel.freezeRotation);
		Do("key joystick button 0 10");
		Assert.True(Bike.rearWheel.freezeRotation);
		Assert.True(Bike.frontWheel.freezeRotation);
		// Two frames with the button released are enough to free both wheels again.
		Do("frames 2");
		Assert.False(Bike.rearWheel.freezeRotation);
		Assert.False(Bike.frontWheel.freezeRotation);
	}

	[Fact]
	public void TiltSetsFeetKneesAndHips()
	{
		Level();
		Do("tilt 0.1", "frames 2");
		Assert.All(Rider.foots, j => Assert.Equal(12.5f, j.spring.targetPosition));
		Assert.All(Rider.knees, j => Assert.Equal(-75, j.lowTwistLimit.limit));
		Assert.All(Rider.hips, j => Assert.Equal(-10, j.lowTwistLimit.limit));
	}

	[Fact]
	public void ArrowsLeanOnlyWithTheButtonsPreference()
	{
		Level(true);
		// With the buttons preference on, the arrow key overrides the tilt reading and gives -1.
		// When the key's two frames end, the lean returns to 0 instead of the tilt value.
		Do("tilt 1", "key LeftArrow 2");
		Assert.Equal(-1, Rider.tilt);
		Do("frames 1");
		Assert.Equal(0, Rider.tilt);
	}

	[Fact]
	public void TracksFollowTheContactAndFixAPointPastSevenTenths()
	{
		Level();
		Do("contact RearWheel 20 0.1");
		var track = Get("Track").GetComponent<MeshFilter>().mesh;
		// The track points run 0.8 apart and the last gap is only 0.3, and the uv x values
		// accumulate the same distances: 0, 0.8, 1.6, 1.9. Four pairs of vertices, each 0.2 wide,
		// form three quads, which is 3 × 2 triangles × 3 = 18 indices.
		Assert.Equal(new[] { -3.75f, -2.95f, -2.15f, -1.85f }, track.vertices.Where((v, i) => i % 2 == 0).Select(v => Near(v.z)));
		Assert.All(track.vertices, v => Assert.Equal(0.37f, Near(v.y)));
		Assert.Equal(0.2f, Near(track.vertices[1].x - track.vertices[0].x));
		Assert.Equal(new[] { 0, 0.8f, 1.6f, 1.9f }, track.uv.Where((v, i) => i % 2 == 0).Select(v => Near(v.x)));
		Assert.Equal(18, track.triangles.Length);
		Do("contact RearWheel 1");
		// A new contact starts a second Track mesh, and within 500 frames one of the two has been
		// removed.
		Assert.Equal(2, Object.FindObjectsOfType(typeof(MeshFilter)).Count(f => f.name == "Track"));
		Do("frames 500");
		Assert.Equal(1, Object.FindObjectsOfType(typeof(MeshFilter)).Count(f => f.name == "Track"));
	}

	[Fact]
	public void AHalfTurnIsNoLoop()
	{
		Level();
		// The trigger frame plus 19 frames make 0.4 s. A turn of 190 degrees is short of a full
		// turn, so nothing is taken off.
		Do("trigger PointStart", "turn Bike 10 19");
		Assert.Equal(0.4f, Near(Controller.distanceTime));
		// Turning the 190 degrees back adds only its 0.38 s: 0.4 + 0.38 = 0.78, so two half turns
		// in opposite directions take nothing off.
		Do("turn Bike -10 19");
		Assert.Equal(0.78f, Near(Controller.distanceTime));
	}

	[Fact]
	public void TurnsWithoutLandingTakeMoreEach()
	{
		Level();
		Do("trigger PointStart", "frames 300", "contact RearWheel 1");
		float before = Controller.distanceTime;
		// Seventy-four frames of 10 degrees make 740 degrees, two full turns with no landing
		// between them. They add 1.48 s and take 6 off: 2 for the first turn and 4 for the second.
		Do("turn Bike 10 74");
		Assert.Equal(Near(before + 1.48f - 6), Near(Controller.distanceTime));
	}
}
