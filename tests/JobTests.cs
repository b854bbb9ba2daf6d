/*
 * Drives the exhibit through text commands and whole frames, then checks labels, button states,
 * calculator registers, transforms, sounds and the captured log. Each test starts from Harness's
 * constructor: a fresh score file, console output captured into output, and level 2 loaded and run
 * for one frame. Engine, Input, Time and the exhibit keep static state, so the tests run one at a
 * time, and a test that sets Exhibit.testMode or Exhibit.axes relies on Harness.Dispose to clear
 * them.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, through the exhibit as the example builds it.</summary>
public class JobTests : Harness
{
	[Fact]
	public void SplashScreensFadeAndLoadTheExhibit()
	{
		// The waits add up to 3, 6.6 and 13.2 seconds, by which the splash panel is fully shown,
		// then level 1 has loaded, then level 2 with the calculator.
		Load(0);
		Wait(3);
		Assert.Equal(1, Get<UIPanel>("SplashPanel").alpha, 2);
		Wait(3.6f);
		Assert.Equal(1, Application.loadedLevel);
		Wait(6.6f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Active("Calculator"));
	}

	[Fact]
	public void AttractModePlaysTheSlideshow()
	{
		Assert.Equal("1 / 3", Text("Position"));
		Assert.Equal("The Marchant calculator", Text("Caption"));
		Assert.False(Enabled("Prev"));
		Material beam = Get<Renderer>("Beam").material;
		Vector2 tile = beam.mainTextureOffset;
		// A single frame must move the beam's texture offset; with vertical set, its y must stay
		// within 0 to 0.5 over eight frames.
		Engine.Frame(Exhibit.dt);
		Assert.NotEqual(tile, beam.mainTextureOffset);
		Get<UVCycle>("Beam").vertical = true;
		for (int i = 0; i < 8; i++) {
			Engine.Frame(Exhibit.dt);
			Assert.InRange(beam.mainTextureOffset.y, 0, 0.5f);
		}
		// Slides change about every five seconds: the second at 5.1 s, the last with Next disabled
		// at 10.1 s, and the first again at 15.1 s.
		Wait(5.1f);
		Assert.Equal("2 / 3", Text("Position"));
		Wait(5);
		Assert.False(Enabled("Next"));
		Wait(5);
		Assert.Equal("1 / 3", Text("Position"));
		// After Play, six seconds must leave both the slide and the beam's offset unchanged.
		Run("click Play");
		tile = beam.mainTextureOffset;
		Wait(6);
		Assert.Equal(tile, beam.mainTextureOffset);
		Assert.Equal("1 / 3", Text("Position"));
		Run("click Next", "click Next", "click Prev");
		Assert.Equal("2 / 3", Text("Position"));
		Assert.Equal("Inside the carriage", Text("Caption"));
	}

	[Fact]
	public void ModeButtonsSwitchGroupsCameraAndOrbit()
	{
		Run("click FreePlay");
		Assert.True(Active("FreePlayUI"));
		Assert.False(Active("ProjectorUI"));
		Assert.False(Active("Projector"));
		Wait(2.1f);
		// Within 2.1 s the camera's fov must reach 10 for free play; Theater later gives 20.
		Assert.Equal(10, Get<Camera>("MainCamera").fov, 2);
		Run("click Orbit");
		Assert.False(Active("MainCamera"));
		Assert.True(Active("OrbitCam"));
		Run("click Orbit", "click Challenge");
		Assert.True(Active("MainCamera"));
		Assert.False(Active("OrbitControl"));
		Assert.True(Active("ChallengeUI"));
		Assert.False(Active("FreePlayUI"));
		Run("click Theater");
		Assert.True(Active("ProjectorUI"));
		Assert.False(Active("ChallengeUI"));
		Assert.Equal("1 / 3", Text("Position"));
		Wait(2.1f);
		Assert.True(Get<CamControl>("MainCamera").lookingAtProjector);
		Assert.Equal(20, Get<Camera>("MainCamera").fov, 2);
	}

	[Fact]
	public void NumberKeysSetTheKeyboardAsGroups()
	{
		// Columns count from the left, so Key9 is units and Key8 tens: 2 then 5 gives 25.
		Run("click FreePlay", "click Key8_2", "click Key9_5");
		Assert.Equal(25, Calc.InputDial);
		Assert.True(Get<AudioSource>("KeyboardWheel9").isPlaying);
		Assert.True(Get<UIMarchantButton>("Key9_5").isPressed);
		Assert.False(Get<UIMarchantButton>("Key9_0").isPressed);
		// Clicking Key9_3 twice leaves it pressed and releases Key9_5, so a column keeps one
		// pressed key; within 0.5 s the wheel rests at -108°, three steps of -36°, and goes quiet.
		Run("click Key9_3", "click Key9_3");
		Assert.True(Get<UIMarchantButton>("Key9_3").isPressed);
		Assert.False(Get<UIMarchantButton>("Key9_5").isPressed);
		Wait(0.5f);
		Assert.Equal(23, Calc.InputDial);
		Assert.True(Quaternion.Angle(At("KeyboardWheel9").localRotation, Quaternion.Euler(-108, 0, 0)) < 0.5f);
		Assert.False(Get<AudioSource>("KeyboardWheel9").isPlaying);
	}

	[Fact]
	public void AddSubtractAndTheAddClearLock()
	{
		Run("click FreePlay");
		// 25 - 5 leaves 20 in the middle register and clears the keyboard; with AddClear flipped,
		// two Adds of 7 give 20 + 7 + 7 = 34 and keep the 7 on the keyboard.
		Enter(25);
		Run("click Add");
		Enter(5);
		Run("click Subtract");
		Assert.Equal(20, Calc.MiddleDial);
		Assert.Equal(0, Calc.UpperDial);
		Assert.Equal(0, Calc.InputDial);
		Run("click AddClear");
		Enter(7);
		Run("click Add", "click Add");
		Assert.Equal(34, Calc.MiddleDial);
		Assert.Equal(7, Calc.InputDial);
		Assert.True(Get<FlipDecimalTabs>("AddClear").isFlipped);
		// Flipping AddClear back makes the next Add clear the keyboard again.
		Run("click AddClear", "click Add");
		Assert.Equal(0, Calc.InputDial);
		Assert.False(Get<FlipDecimalTabs>("AddClear").isFlipped);
	}

	[Fact]
	public void MultiplierKeysMultiplyAndShift()
	{
		Run("click FreePlay");
		Enter(123);
		// 123 is moved one column right, then multiplier keys 4 and 5 are pressed: 123 × 4 × 10 +
		// 123 × 5 = 5535, and the upper register holds the multiplier 45.
		Run("click CarriageRight", "click Mul4", "click Mul5");
		Assert.Equal(5535, Calc.MiddleDial);
		Assert.Equal(45, Calc.UpperDial);
		Run("click FullClear");
		Enter(3);
		// With NonShift held, two presses of 2 on 3 give 12; Neg makes the next press subtract, 12
		// - 6 = 6, and then releases itself.
		Run("click NonShift", "click Mul2", "click Mul2");
		Assert.Equal(12, Calc.MiddleDial);
		Run("click Neg", "click Mul2");
		Assert.Equal(6, Calc.MiddleDial);
		Assert.False(Get<UIMarchantButton>("Neg").isPressed);
		// NegMulRepeat keeps Neg pressed, so 6 - 3 - 3 = 0.
		Run("click NegMulRepeat", "click Mul1", "click Mul1");
		Assert.Equal(0, Calc.MiddleDial);
		Assert.True(Get<UIMarchantButton>("Neg").isPressed);
		// Stop must release NonShift; after CarriageDir, two presses of 1 give 33 and the carriage
		// stands at column 2 a second later.
		Run("click Stop", "click CarriageDir", "click Mul1", "click Mul1");
		Assert.False(Get<UIMarchantButton>("NonShift").isPressed);
		Assert.Equal(33, Calc.MiddleDial);
		Wait(1);
		Assert.Equal(2, Offset());
	}

	[Fact]
	public void DivideLeavesQuotientAndRemainderAndSurvivesZero()
	{
		Run("click FreePlay");
		Enter(47);
		Run("click Add");
		Enter(5);
		Run("click Divide");
		// 47 ÷ 5 leaves the quotient 9 in the upper register and the remainder 2 in the middle,
		// since 5 × 9 + 2 = 47.
		Assert.Equal(9, Calc.UpperDial);
		Assert.Equal(2, Calc.MiddleDial);
		// Dividing by an empty keyboard must be logged as a DivideByZeroException error, and the
		// frame goes on: a later Add of 3 gives 2 + 3 = 5.
		Run("click KeyboardClear", "click Divide");
		Assert.Contains("Error: DivideByZeroException", output.ToString());
		Enter(3);
		Run("click Add");
		Assert.Equal(5, Calc.MiddleDial);
	}

	[Fact]
	public void CarriageKeysMoveWithOneClickAColumn()
	{
		Run("click FreePlay", "click CarriageRight", "click CarriageRight", "click CarriageRight");
		Wait(1);
		// Three clicks right give column 3 and three sounds; ten clicks left stop at column 0 and
		// add only three sounds, so clicks past the end are silent.
		Assert.Equal(3, Offset());
		Assert.Equal(3, Get<AudioSource>("Carriage").oneShots);
		for (int i = 0; i < 10; i++) Run("click CarriageLeft");
		Wait(1);
		Assert.Equal(0, Offset());
		Assert.Equal(6, Get<AudioSource>("Carriage").oneShots);
	}

	[Fact]
	public void ClearKeys()
	{
		Run("click FreePlay");
		Enter(25);
		Run("click Add");
		Enter(3);
		// UpperClear and MiddleClear each clear one register; Tab must clear both results and keep
		// the keyboard's 4.
		Run("click UpperClear");
		Assert.Equal(0, Calc.UpperDial);
		Assert.Equal(25, Calc.MiddleDial);
		Run("click MiddleClear");
		Assert.Equal(0, Calc.MiddleDial);
		Run("click Add");
		Enter(4);
		Run("click Tab");
		Assert.Equal(0, Calc.MiddleDial);
		Assert.Equal(0, Calc.UpperDial);
		Assert.Equal(4, Calc.InputDial);
		Run("click Add", "click FullClear");
		Assert.Equal(0, Calc.MiddleDial + Calc.UpperDial + Calc.InputDial);
	}

	[Fact]
	public void ClickKeysCallTheCalculatorOnClick()
	{
		Run("click FreePlay", "click NonShift");
		Enter(9);
		Run("click KeyboardClear", "click Stop");
		Assert.Equal(0, Calc.InputDial);
		Assert.False(Get<UIMarchantButton>("NonShift").isPressed);
		// A key whose function names no method makes the stub's SendMessage log the missing
		// receiver.
		Get<MarchantButton>("Stop").function = "Missing";
		Run("click Stop");
		Assert.Contains("SendMessage Missing has no receiver!", output.ToString());
	}

	[Fact]
	public void TestPanelShowsRegistersAndPressesKeys()
	{
		Exhibit.testMode = true;
		Load(2);
		Engine.Frame(Exhibit.dt);
		// Indices into GUI.drawn locate the test panel's controls; keys is counted from the
		// Controls area, and the check on keys + 2 guards that layout.
		int keys = GUI.drawn.FindIndex(c => c.StartsWith("Area Controls")) + 11 + 9 * 10;
		Assert.Equal("Button 7", GUI.drawn[keys + 2]);
		Run("gui " + (keys + 2), "gui " + GUI.drawn.IndexOf("Button +"), "gui " + GUI.drawn.IndexOf("Button >"), "gui " + (keys + 6));
		Run("gui " + GUI.drawn.LastIndexOf("Button 2"));
		// The asserted quotient 22 and remainder 1 that follow fit 67 = 3 × 22 + 1.
		Assert.Equal(67, Calc.MiddleDial);
		Run("gui " + GUI.drawn.IndexOf("Button ÷"));
		Assert.Equal(22, Calc.UpperDial);
		Assert.Equal(1, Calc.MiddleDial);
		Wait(2);
		Assert.Equal("Box 2", GUI.drawn[10]);
		Assert.Equal("Box 1", GUI.drawn[28]);
		Assert.Equal("Box 3", GUI.drawn[keys - 91]);
	}

	[Fact]
	public void ChallengeLevelOneIsWonOrLost()
	{
		Run("click Challenge", "click BnLevel2");
		Wait(2.1f);
		// Level one starts at 1:59 with five problems left; each Solve enters the last logged
		// answer, so five of them win.
		Assert.Equal("1:59", Text("Timer"));
		Assert.Equal("5", Text("Remaining"));
		Assert.True(Active("ComputronSmall"));
		Assert.False(Enabled("CardNext"));
		Assert.True(At("PunchCard").localPosition.x > -200);
		for (int i = 0; i < 5; i++) Solve();
		Assert.Contains("Finished, you win!", output.ToString());
		Assert.True(Active("WinPlate"));
		// Retry restores all five problems; 121 s of waiting, with one key click at 60 s, must end
		// in a loss, and LoseMenu turns the camera back to the projector.
		Run("click WinRetry");
		Wait(1.1f);
		Assert.False(Active("WinPlate"));
		Assert.Equal("5", Text("Remaining"));
		Wait(60);
		Run("click Key0_1");
		Wait(61);
		Assert.Contains("Time's up!", output.ToString());
		Assert.True(Active("LosePlate"));
		Run("click LoseMenu");
		Wait(2.6f);
		Assert.False(Active("LosePlate"));
		Assert.True(Get<CamControl>("MainCamera").lookingAtProjector);
	}

	[Fact]
	public void HighScoresTakeNamesAfterEveryWin()
	{
		// The first win spends 10 s more before solving; after the second, Bob is in Name0 above
		// Ann in Name1.
		Win(10);
		Run("click WinScore");
		Wait(1);
		Run("type NameInput Ann", "click Done", "click Scores");
		Assert.False(Active("NameGroup"));
		Assert.Equal("Ann", Text("Name0"));
		Run("click Done");
		Win(0);
		Run("click WinScore");
		Wait(1);
		Run("type NameInput Bob");
		Assert.Equal("Bob", Text("Name0"));
		Assert.Equal("Ann", Text("Name1"));
		// Assigning PlayerPrefs.path to itself drops the cached prefs, so the reload reads the
		// score file and shows what was saved.
		PlayerPrefs.path = PlayerPrefs.path;
		Load(2);
		Assert.Equal("Ann", Text("Name1"));
		Run("click ResetScores");
		Assert.Equal("", Text("Name0"));
		// Rereading again shows that ResetScores removed 0HScore from the file, not only from
		// memory.
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.False(PlayerPrefs.HasKey("0HScore"));
	}

	[Fact]
	public void TutorialStepsAdvanceByNextOrCondition()
	{
		Run("click Challenge", "click BnLevel1");
		Wait(2.1f);
		// The first step waits for Next; the second disables Next and goes on once 25 is entered.
		Assert.Equal("This is the keyboard. Press Next.", Text("Dialogue"));
		Assert.True(Active("GlowButton"));
		Assert.True(Active("Arrow(Clone)"));
		Assert.False(Enabled("TutorialPrev"));
		Run("click TutorialNext");
		Assert.False(Active("GlowButton"));
		Assert.False(Enabled("TutorialNext"));
		Enter(25);
		Assert.Equal("Press + to add it into the carriage.", Text("Dialogue"));
		Run("click TutorialPrev", "click TutorialNext");
		Assert.Equal("Enter 25 on the keyboard.", Text("Dialogue"));
		Run("click Key9_0", "click Key9_5", "click Add");
		Enter(25);
		Run("click Add", "click Add");
		// The last step divides 50 by 7; finishing it closes the panel, clears the middle register
		// and turns the camera to the projector.
		Assert.Equal("Enter 7 and divide: 50 / 7 is 7 r 1.", Text("Dialogue"));
		Enter(7);
		Run("click Divide");
		Assert.False(Active("TutorialPanel"));
		Assert.Equal(0, Calc.MiddleDial);
		Wait(2.1f);
		Assert.True(Get<CamControl>("MainCamera").lookingAtProjector);
		// Free play afterwards must still divide: 50 ÷ 7 gives the quotient 7.
		Run("click FreePlay");
		Enter(50);
		Run("click Add");
		Enter(7);
		Run("click Divide");
		Assert.Equal(7, Calc.UpperDial);
	}

	[Fact]
	public void IdleExhibitReturnsToTheSlideshow()
	{
		Run("click FreePlay");
		// Without input, the return to the slideshow comes between 119 and 121 seconds.
		Wait(119);
		Assert.True(Active("FreePlayUI"));
		Wait(2);
		Assert.False(Active("FreePlayUI"));
		Assert.True(Active("ProjectorUI"));
	}

	[Fact]
	public void CameraMovesThroughTheRoomOrSnaps()
	{
		CamControl cam = Get<CamControl>("MainCamera");
		// Without a snap, the camera passes RoomAnchor with fov 30 at 1 s and reaches
		// CalculatorAnchor by 2.1 s; LookToProjector(true) halfway through a slow move must still
		// end exactly on the projector anchor.
		cam.LookToCalculator(false);
		Wait(1);
		Assert.Equal(At("RoomAnchor").localPosition, cam.transform.localPosition);
		Assert.Equal(30, cam.camera.fov, 2);
		Wait(1.1f);
		Assert.Equal(At("CalculatorAnchor").localPosition, cam.transform.localPosition);
		cam.LookToProjector(false);
		Wait(0.5f);
		cam.LookToProjector(true);
		Wait(2);
		Assert.Equal(At("ProjectorAnchor").localPosition, cam.transform.localPosition);
		Assert.True(Quaternion.Angle(At("ProjectorAnchor").localRotation, cam.transform.localRotation) < 0.1f);
		Assert.Equal(20, cam.camera.fov, 2);
	}

	[Fact]
	public void OrbitCamerasTurnAndZoom()
	{
		// A mouse drag turns the orbit camera, which must keep turning after the input ends; a
		// scroll of -1 sets the radius to 4.
		Run("click FreePlay", "click Orbit", "mouse 1 0 0.1");
		float yaw = At("OrbitCam").localEulerAngles.y;
		Assert.True(yaw > 0);
		Wait(0.2f);
		Assert.True(At("OrbitCam").localEulerAngles.y > yaw);
		Run("axis Mouse ScrollWheel -1 0.5");
		Assert.Equal(4, At("OrbitCam").position.magnitude, 1);
		Exhibit.axes = true;
		Load(2);
		Run("click FreePlay", "click Orbit", "axis Zoom 1 2");
		Wait(1);
		Assert.Equal(4, At("OrbitCam").position.magnitude, 2);
		// Vertical held at -1 over four 5 ms frames, then a second's wait, must leave the tilt at
		// 9.6°.
		Input.axes["Vertical"] = -1;
		for (int i = 0; i < 4; i++) Engine.Frame(0.005f);
		Input.axes.Clear();
		Wait(1);
		Assert.Equal(9.6f, At("OrbitCam").localEulerAngles.x, 1);
		Run("touch 100 100 2 0");
		Assert.True(At("OrbitCamTouch").localEulerAngles.y > 15.9f);
		// Two fingers 100 px apart that move to 120 apart pull the touch camera in to a radius
		// between 0.98 and 0.995; with a third, stationary finger in the later frames, the pinch
		// must still bring it closer.
		Run("touch 100 100 -5 0 200 100 5 0", "touch 90 100 -5 0 210 100 5 0");
		float near = At("OrbitCamTouch").position.magnitude;
		Assert.InRange(near, 0.98f, 0.995f);
		Engine.Frame(Exhibit.dt);
		Input.touches = new[] { Finger(0, 500, 500, 0), Finger(1, 100, 100, -5), Finger(2, 200, 100, 5) };
		Engine.Frame(Exhibit.dt);
		Input.touches = new[] { Finger(1, 90, 100, -5), Finger(2, 210, 100, 5) };
		Engine.Frame(Exhibit.dt);
		Input.touches = new Touch[0];
		Assert.True(At("OrbitCamTouch").position.magnitude < near);
	}

	/// <summary>
	/// The phase follows the x motion: Stationary for dx 0, else Moved; there is no y motion.
	/// </summary>
	static Touch Finger(int id, float x, float y, float dx)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, 0), phase = dx == 0 ? TouchPhase.Stationary : TouchPhase.Moved };
	}

	[Fact]
	public void DraggableMovesWithinLimits()
	{
		// A drag of 10 leaves x at 1, and a drag of -5 by touch leaves y at -0.5.
		Run("drag Draggable 10 0 0.2");
		Assert.Equal(new Vector3(1, 0, 0), At("Draggable").localPosition);
		Run("drag Draggable 0 -5 0.2 touch");
		Assert.Equal(new Vector3(1, -0.5f, 0), At("Draggable").localPosition);
	}

	[Fact]
	public void SoundButtonsMuteTheExhibit()
	{
		// The sound buttons set the global AudioListener.volume, which Harness resets to 1 before
		// each test.
		Run("click SoundOff");
		Assert.Equal(0, AudioListener.volume);
		Run("click SoundOn");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void UiHelpers()
	{
		Run("click DropDown");
		Wait(0.2f);
		Assert.Equal(360, At("DropItem2").localPosition.y, 2);
		Run("click Popout");
		Wait(0.3f);
		Assert.Equal(120, At("PopoutItem2").localPosition.y, 2);
		Assert.Equal("menu open", Get<UISprite>("Popout").spriteName);
		Run("click PopoutCloser");
		Wait(0.3f);
		Assert.False(Active("PopoutItem2"));
		Assert.False(Active("PopoutCloser"));
		// ToggleCollider must turn off DropDown's collider; this lookup passes true to
		// Exhibit.Find, unlike At and Get.
		Run("click ToggleCollider");
		Assert.False(Exhibit.Find("DropDown", true).collider.enabled);
		Assert.Equal(new Vector3(1024, 768, 0), At("Backdrop").localScale);
		Rect view = Get<Camera>("ViewportCam").rect;
		Assert.True(view.width > 0 && view.height > 0);
		Assert.Equal(view.height, Get<Camera>("ViewportCam").orthographicSize, 3);
		Assert.Equal(UISprite.Type.Tiled, Get<UITiledSprite>("Tiled").type);
	}
}
