// The example host: does Unity's part for the exhibit with the engine and NGUI stand-ins. It loads the
// levels, builds each scene's objects in code (there are no scene files), runs the frames and turns
// typed lines into clicks, drags and touches. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Exhibit
{
	/// <summary>The fixed time of one frame.</summary>
	public const float dt = 0.02f;
	/// <summary>Turns on the calculator's test panel when level 2 is built.</summary>
	public static bool testMode;
	/// <summary>Builds the orbit camera with useMouse off, so the axes drive it.</summary>
	public static bool axes;

	public static void Main(string[] args)
	{
		testMode = Array.IndexOf(args, "--test") >= 0;
		axes = Array.IndexOf(args, "--axes") >= 0;
		// Boot runs before any input is read, so the first command already acts on the level 2
		// scene, unless Boot's frame limit ran out first.
		Boot();
		// Each line of standard input is one command, up to end of input; Run catches errors, so a
		// bad line does not end the loop.
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>Loads level 0 and runs frames until the splash screens have brought level 2.</summary>
	public static void Boot()
	{
		// Load must be hooked in before the first LoadLevel call so that level 0's objects come
		// from Load.
		Engine.levelLoader = Load;
		Application.LoadLevel(0);
		// The cap of 5000 frames is 100 simulated seconds; if level 2 has not arrived by then,
		// Boot returns anyway and commands run against whatever level is loaded.
		for (int i = 0; i < 5000 && Application.loadedLevel != 2; i++) Engine.Frame(dt);
	}

	/// <summary>
	/// Called through Engine.levelLoader with the level number: level 2 gets the whole exhibit, and
	/// any other level gets a transparent splash panel plus one splash script holding it,
	/// SplashScreen for level 0 and SplashScreenGalrorex for the rest.
	/// </summary>
	public static void Load(int level)
	{
		Console.WriteLine("Loaded level " + level);
		if (level == 2) {
			BuildExhibit();
			return;
		}
		UIPanel panel = Add<UIPanel>("SplashPanel", null);
		panel.alpha = 0;
		if (level == 0) Add<SplashScreen>("Splash", null).splashPanel = panel;
		else Add<SplashScreenGalrorex>("Splash", null).splashPanel = panel;
	}

	/// <summary>
	/// The position is set after parenting and as localPosition, so x, y and z are relative to the
	/// parent; with a null parent the object is a root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A new object at its parent's origin with one component T; the caller reaches the object
	/// through the returned component.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>An NGUI button whose click sends function to target.</summary>
	static GameObject Button(string name, Transform parent, GameObject target, string function)
	{
		GameObject go = Obj(name, parent);
		// The collider matters twice: the click command refuses an object without an enabled one,
		// and UIButton.isEnabled works by switching that same collider.
		go.AddComponent<Collider>();
		go.AddComponent<UIButton>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	/// <summary>
	/// Every calculator key, whatever its type, gets a collider for clicks, an audio source, a
	/// renderer, a pressed offset of 0.005 downward, a gray pushed colour and the two placeholder
	/// clips.
	/// </summary>
	static UIMarchantButton Key(string name, Transform parent, MarchantCalculator calc, MarchantButtonType type, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Collider>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Renderer>();
		UIMarchantButton key = go.AddComponent<UIMarchantButton>();
		key.calculator = calc;
		key.buttonType = type;
		key.pressedOffset = new Vector3(0, -0.005f, 0);
		key.pushedColor = Color.gray;
		key.buttonPressSound = new AudioClip("key down");
		key.buttonReleaseSound = new AudioClip("key up");
		return key;
	}

	/// <summary>
	/// Wheel i sits at x = (i - count) * 0.016, so all wheels lie left of the parent's origin with
	/// wheel 0 leftmost: 10 wheels run from -0.16 to -0.016, the same x values as keyboard columns
	/// 0 to 9, and with 18 the first is at -0.288.
	/// </summary>
	static NumberWheel[] Wheels(string name, int count, Transform parent, float y)
	{
		NumberWheel[] wheels = new NumberWheel[count];
		for (int i = 0; i < count; i++) {
			GameObject go = Obj(name + i, parent, (i - count) * 0.016f, y);
			go.AddComponent<AudioSource>();
			wheels[i] = go.AddComponent<NumberWheel>();
		}
		return wheels;
	}

	/// <summary>
	/// Sections go in dependency order: the challenge, tutorial and game manager parts take
	/// references to calc, camControl, projGo and slides, and the later parts to ch and tut, so
	/// those must be built first.
	/// </summary>
	static void BuildExhibit()
	{
		// The calculator: keyboard columns 0 (leftmost) to 9, multiplier keys, function keys, dials.
		GameObject calcGo = Obj("Calculator", null);
		Transform ct = calcGo.transform;
		MarchantCalculator calc = calcGo.AddComponent<MarchantCalculator>();
		calc.testMode = testMode;
		calc.buttonGroups = new NumberButtonGroup[10];
		for (int c = 0; c < 10; c++) {
			calc.buttonGroups[c] = Add<NumberButtonGroup>("Column" + c, ct);
			for (int n = 0; n < 10; n++) {
				// Key Cc_n sits at x = c * 0.016 - 0.16 and y = n * 0.016 inside its column group,
				// so Key3_5 is at (-0.112, 0.08), with digit 3 and number 5.
				UIMarchantButton key = Key("Key" + c + "_" + n, calc.buttonGroups[c].transform, calc, MarchantButtonType.Number, c * 0.016f - 0.16f, n * 0.016f);
				key.isToggle = true;
				// Within each column only the key for 0 starts toggled.
				key.startsToggled = n == 0;
				key.buttonGroupRoot = calc.buttonGroups[c].transform;
				key.digit = c;
				key.number = (byte)n;
			}
		}
		// The multiplier keys form one more column at x 0.05, numbers 0 to 9, without the toggle
		// settings of the keyboard columns.
		calc.multiplierGroup = Add<NumberButtonGroup>("Multiplier", ct);
		for (int n = 0; n < 10; n++)
			Key("Mul" + n, calc.multiplierGroup.transform, calc, MarchantButtonType.Multiplier, 0.05f, n * 0.016f).number = (byte)n;
		// names and functions are parallel: key i is named names[i] and calls functions[i], so
		// both must keep the same 14 entries in the same order, and the fixed indexes in the
		// assignments below depend on that order too.
		string[] names = { "Add", "Subtract", "Divide", "CarriageLeft", "CarriageRight", "FullClear", "Tab", "MiddleClear",
			"UpperClear", "NonShift", "Neg", "NegMulRepeat", "AddClear", "CarriageDir" };
		string[] functions = { "PushedAdd", "PushedSubtract", "PushedDivide", "PushedCarriageLeft", "PushedCarriageRight",
			"PushedFullClear", "PushedTab", "PushedAccumulatorClear", "PushedCounterClear", "PushedNonShift", "PushedNeg",
			"PushedNegMulRepeat", "SwitchedAddClear", "SwitchCarriageDirection" };
		UIMarchantButton[] keys = new UIMarchantButton[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Four keys a row, 0.02 apart: key i is at x = 0.08 + (i % 4) * 0.02 and y = (i / 4) *
			// 0.02, so NonShift (i = 9) lands at (0.10, 0.04).
			keys[i] = Key(names[i], ct, calc, MarchantButtonType.Function, 0.08f + (i % 4) * 0.02f, (i / 4) * 0.02f);
			keys[i].marchantFunction = functions[i];
			// Keys 9 to 13 (NonShift, Neg, NegMulRepeat, AddClear, CarriageDir) are toggles; the
			// first nine have isToggle false.
			keys[i].isToggle = i >= 9;
		}
		calc.bnAdd = keys[0]; calc.bnSubtract = keys[1]; calc.bnDivide = keys[2];
		calc.bnCarriageLeft = keys[3]; calc.bnCarriageRight = keys[4]; calc.bnLockOrClear = keys[5];
		calc.bnTab = keys[6]; calc.bnMiddleClear = keys[7]; calc.bnUpperClear = keys[8];
		calc.bnNonShift = keys[9]; calc.bnNeg = keys[10]; calc.bnNegMulRepeat = keys[11];
		calc.switchAddClear = keys[12]; calc.switchCarrieageDir = keys[13];
		keys[12].gameObject.AddComponent<FlipDecimalTabs>().flippedRotation = new Vector3(180, 0, 0);
		// Stop and KeyboardClear are plain MarchantButtons, not UIMarchantButtons; each gets a
		// collider so the click command accepts it, the calculator, and the function name as a
		// string.
		foreach (string[] pair in new[] { new[] { "Stop", "PushedStop" }, new[] { "KeyboardClear", "PushedKeyboardClear" } }) {
			MarchantButton button = Add<MarchantButton>(pair[0], ct);
			button.gameObject.AddComponent<Collider>();
			button.calculator = calc;
			button.function = pair[1];
		}
		calc.DecimalArrow = Obj("DecimalArrow", ct, -0.1f, 0.1f);
		calc.NumberPad = Obj("NumberPad", ct, -0.08f, 0.05f);
		calc.PosIndex = Obj("PosIndex", ct, 0, 0.12f);
		calc.GlowButton = Obj("GlowButton", ct, 0.08f, 0);
		// The glow button starts inactive, so commands other than show cannot find it until
		// something activates it.
		calc.GlowButton.SetActive(false);
		// The ten keyboard wheels sit under the calculator, while the 18 middle and 10 upper
		// wheels are children of the carriage and so move with it.
		calc.inputRegister = Wheels("KeyboardWheel", 10, ct, 0.2f);
		GameObject carriageGo = Obj("Carriage", ct, 0, 0.25f);
		carriageGo.AddComponent<AudioSource>();
		calc.carriage = carriageGo.AddComponent<MarchantCarriage>();
		calc.carriage.singleShiftSound = new AudioClip("carriage click");
		calc.accumulatorRegister = Wheels("MiddleWheel", 18, carriageGo.transform, 0);
		calc.counterRegister = Wheels("UpperWheel", 10, carriageGo.transform, 0.03f);

		// The main camera with its anchors and sound buttons.
		GameObject camGo = Obj("MainCamera", null);
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();
		CamControl camControl = camGo.AddComponent<CamControl>();
		camGo.AddComponent<AudioListener>();
		camGo.AddComponent<AudioToggle>();
		// Three root anchors: the room view, the calculator view tilted 30 degrees about x, and
		// the projector view turned 90 degrees about y.
		camControl.roomCam = Obj("RoomAnchor", null, 0, 1.5f, -3).transform;
		camControl.calculatorCam = Obj("CalculatorAnchor", null, 0, 0.4f, -0.6f).transform;
		camControl.calculatorCam.localRotation = Quaternion.Euler(30, 0, 0);
		// Yaw 90 turns forward (0, 0, 1) into (1, 0, 0), so from (2, 1.5, -1) this anchor looks
		// along x at the projector object one unit away at (3, 1.5, -1).
		camControl.projectorCam = Obj("ProjectorAnchor", null, 2, 1.5f, -1).transform;
		camControl.projectorCam.localRotation = Quaternion.Euler(0, 90, 0);
		// The camera starts at the projector anchor's pose with CamControl's projector field of
		// view.
		camGo.transform.localPosition = camControl.projectorCam.localPosition;
		camGo.transform.localRotation = camControl.projectorCam.localRotation;
		cam.fov = camControl.fovProjector;
		Button("SoundOn", null, camGo, "AudioOn");
		Button("SoundOff", null, camGo, "AudioOff");

		// The projector: slides, the beam's sprite sheet and its buttons.
		GameObject projGo = Obj("Projector", null, 3, 1.5f, -1);
		projGo.AddComponent<AudioSource>();
		ProjectorSlideControl slides = projGo.AddComponent<ProjectorSlideControl>();
		slides.projector = projGo.AddComponent<Projector>();
		slides.projector.material = new Material();
		slides.projectorStartSound = new AudioClip("projector start");
		slides.projectorStopSound = new AudioClip("projector stop");
		slides.switchSlideSound = new AudioClip("slide switch");
		// One slide per caption, each with slideTime 5 and its own placeholder image, so adding a
		// caption adds a slide.
		string[] captions = { "The Marchant calculator", "Inside the carriage", "Calculating before computers" };
		slides.slides = new ProjectorSlide[captions.Length];
		for (int i = 0; i < captions.Length; i++) {
			ProjectorSlide slide = Add<ProjectorSlide>("Slide" + i, projGo.transform);
			slide.slideImage = new Texture2D("slide" + i);
			slide.caption = captions[i];
			slide.slideTime = 5;
			slides.slides[i] = slide;
		}
		GameObject beam = Obj("Beam", projGo.transform);
		beam.AddComponent<Renderer>();
		slides.uvCycle = beam.AddComponent<UVCycle>();
		slides.uvCycle.horizontalTiles = 4;
		slides.uvCycle.verticalTiles = 2;
		GameObject projectorUI = Obj("ProjectorUI", null);
		slides.projectorUI = projectorUI;
		// Play is not stored; Next and Prev are kept as UIButtons, whose isEnabled switches the
		// collider the click command checks.
		Button("Play", projectorUI.transform, projGo, "OnBnPlay");
		slides.bnNext = Button("Next", projectorUI.transform, projGo, "OnBnNext").GetComponent<UIButton>();
		slides.bnPrev = Button("Prev", projectorUI.transform, projGo, "OnBnPrevious").GetComponent<UIButton>();
		slides.captionText = Add<UILabel>("Caption", projectorUI.transform);
		slides.positionText = Add<UILabel>("Position", projectorUI.transform);

		// The challenges: index card, punch card, timer, plates and the high-score view.
		GameObject chGo = Obj("ChallengeControl", null);
		Transform cht = chGo.transform;
		ChallengeControl ch = chGo.AddComponent<ChallengeControl>();
		ch.calc = calc;
		ch.camControl = camControl;
		ch.projector = projGo;
		ch.projectorBG = Obj("ProjectorBG", cht);
		ch.indexCardUIRoot = Obj("IndexCardUI", cht);
		ch.indexCard = Obj("IndexCard", ch.indexCardUIRoot.transform);
		ch.indexCardProblem = Add<UILabel>("Problem", ch.indexCard.transform);
		ch.indexCardAnswer = Add<UILabel>("Answer", ch.indexCard.transform);
		ch.cardNextButton = Button("CardNext", ch.indexCard.transform, chGo, "OnButtonNext").GetComponent<UIButton>();
		ch.challengeInfoUIRoot = Obj("ChallengeInfo", cht);
		Transform info = ch.challengeInfoUIRoot.transform;
		ch.timerLabel = Add<UILabel>("Timer", info);
		ch.remainingLabel = Add<UILabel>("Remaining", info);
		ch.computronSpriteSmall = Add<UISprite>("ComputronSmall", info).gameObject;
		ch.computronSpriteMedium = Add<UISprite>("ComputronMedium", info).gameObject;
		ch.computronSpriteLarge = Add<UISprite>("ComputronLarge", info).gameObject;
		ch.punchCard = Obj("PunchCard", info);
		ch.punchCardStart = new Vector3(-200, 0, 0);
		ch.punchCardEnd = new Vector3(200, 0, 0);
		// Both challenge roots start inactive, so "click CardNext" answers that there is no active
		// object of that name until one is activated.
		ch.indexCardUIRoot.SetActive(false);
		ch.challengeInfoUIRoot.SetActive(false);
		GameObject[] plates = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// Plate 0 is Win and 1 is Lose, both at (0, 260); the prefix in each button name, as
			// in WinRetry and LoseRetry, lets Find tell the two sets apart.
			string plate = i == 0 ? "Win" : "Lose";
			plates[i] = Obj(plate + "Plate", cht, 0, 260);
			Button(plate + "Retry", plates[i].transform, chGo, "OnButtonRetry");
			Button(plate + "Score", plates[i].transform, chGo, "OnButtonScoreAfterWin");
			Button(plate + "Menu", plates[i].transform, chGo, "OnButtonMenu");
			plates[i].SetActive(false);
		}
		ch.winPlate = plates[0];
		ch.losePlate = plates[1];
		ch.highScoreUI = Obj("HighScores", cht);
		// Labels are written into ch.nameLabel and ch.scoreLabel at indexes 0 to 9, so both arrays
		// must already hold at least ten slots once ChallengeControl is added.
		for (int i = 0; i < 10; i++) {
			ch.nameLabel[i] = Add<UILabel>("Name" + i, ch.highScoreUI.transform);
			ch.scoreLabel[i] = Add<UILabel>("Score" + i, ch.highScoreUI.transform);
		}
		ch.nameGroup = Obj("NameGroup", ch.highScoreUI.transform);
		ch.nameInput = Add<UIInput>("NameInput", ch.nameGroup.transform);
		Button("Done", ch.highScoreUI.transform, chGo, "OnButtonDone");
		ch.highScoreUI.SetActive(false);

		// The tutorial: panel, arrows and steps that use every kind of condition.
		GameObject tutGo = Obj("Tutorial", null);
		TutorialControl tut = tutGo.AddComponent<TutorialControl>();
		ch.tutorialControl = tut;
		tut.calculator = calc;
		tut.challengeControl = ch;
		tut.tutorialPanel = Add<UIPanel>("TutorialPanel", tutGo.transform);
		Transform panel = tut.tutorialPanel.transform;
		tut.dialogueLabel = Add<UILabel>("Dialogue", panel);
		tut.portrait = Add<UITexture>("Portrait", panel);
		tut.nextButton = Button("TutorialNext", panel, tutGo, "NextStep").GetComponent<UIButton>();
		tut.prevButton = Button("TutorialPrev", panel, tutGo, "PreviousStep").GetComponent<UIButton>();
		tut.btmLeftAnchor = Obj("BottomLeft", panel).transform;
		tut.arrowPrefab = Add<UISprite>("Arrow", tutGo.transform).gameObject;
		tut.tutorialPanel.gameObject.SetActive(false);
		// Six steps, each with its condition type and the keys to point out; the values those
		// conditions compare against are set right after.
		tut.tutorialSteps = new[] {
			Step(tutGo, 0, "This is the keyboard. Press Next.", TutorialNextConditionType.None, MarchantKeyType.NumberPad, MarchantKeyType.GlowButton),
			Step(tutGo, 1, "Enter 25 on the keyboard.", TutorialNextConditionType.KeyboardEntry, MarchantKeyType.NumberPad),
			Step(tutGo, 2, "Press + to add it into the carriage.", TutorialNextConditionType.ButtonPress, MarchantKeyType.Add),
			Step(tutGo, 3, "Enter 25 and add it again, to make 50.", TutorialNextConditionType.AnswerEntry, MarchantKeyType.Add, MarchantKeyType.MiddleDial),
			Step(tutGo, 4, "Press + once more: the counter shows 3.", TutorialNextConditionType.UpperDialEntry, MarchantKeyType.UpperDial),
			Step(tutGo, 5, "Enter 7 and divide: 50 / 7 is 7 r 1.", TutorialNextConditionType.DivisionAnswerEntry, MarchantKeyType.Divide, MarchantKeyType.PosIndex),
		};
		// These must follow the array because Step gives every step a fresh TutorialNextCondition;
		// the targets trace the dialogue: 25 on the keyboard, 25 + 25 = 50 in the middle dials, a
		// counter of 3 after the third add.
		tut.tutorialSteps[1].nextCondition.keyboardDialValue = 25;
		tut.tutorialSteps[2].nextCondition.keyType = MarchantKeyType.Add;
		tut.tutorialSteps[3].nextCondition.middleDialValue = 50;
		tut.tutorialSteps[4].nextCondition.upperDialValue = 3;
		// 50 / 7 is 7 remainder 1, so the division step expects the remainder 1 in the middle
		// dials and the quotient 7 in the upper dials.
		tut.tutorialSteps[5].nextCondition.middleDialValue = 1;
		tut.tutorialSteps[5].nextCondition.upperDialValue = 7;

		// The game manager: modes, idle reset, level buttons and the orbit cameras.
		GameObject gm = Obj("GameManager", null);
		tut.gameManager = gm.AddComponent<MarchantControlSwitch>();
		MarchantControlSwitch modes = tut.gameManager;
		gm.AddComponent<IdleReset>().marchantControlSwitch = modes;
		modes.cameraControl = camControl;
		modes.calculator = calc;
		modes.projectorControl = slides;
		modes.challengeControl = ch;
		modes.tutorialControl = tut;
		Button("Theater", null, gm, "SwitchToTheater");
		Button("FreePlay", null, gm, "SwitchToFreePlay");
		Button("Challenge", null, gm, "SwitchToChallenge");
		modes.projectorUI = projectorUI;
		modes.freePlayUI = Obj("FreePlayUI", null);
		Button("Orbit", modes.freePlayUI.transform, gm, "ToggleOrbit");
		modes.challengeUI = Obj("ChallengeUI", null);
		for (int i = 1; i <= 4; i++) Button("BnLevel" + i, modes.challengeUI.transform, gm, "BnLevel" + i);
		// Scores gets a second UIButtonMessage, so one click sends both OnButtonScore and
		// OnScoreReadOnly to the ChallengeControl object.
		UIButtonMessage readOnly = Button("Scores", modes.challengeUI.transform, chGo, "OnButtonScore").AddComponent<UIButtonMessage>();
		readOnly.target = chGo;
		readOnly.functionName = "OnScoreReadOnly";
		modes.challengeUI2D = Obj("ChallengeUI2D", null);
		Button("Quit", modes.challengeUI2D.transform, gm, "QuitChallenge");
		modes.highScoreReset = Button("ResetScores", null, chGo, "DeleteScores");
		modes.orbitControl = Obj("OrbitControl", null);
		// Two orbit cameras under OrbitControl share the local position (0, 0.5, -1) and the
		// calculator as target; the second one is the touch variant.
		GameObject orbit = Obj("OrbitCam", modes.orbitControl.transform, 0, 0.5f, -1);
		orbit.AddComponent<Camera>();
		FreeOrbitCam mouseOrbit = orbit.AddComponent<FreeOrbitCam>();
		mouseOrbit.orbitTarget = ct;
		mouseOrbit.useMouse = !axes;
		GameObject touchOrbit = Obj("OrbitCamTouch", modes.orbitControl.transform, 0, 0.5f, -1);
		touchOrbit.AddComponent<Camera>();
		touchOrbit.AddComponent<FreeOrbitCamTouch>().orbitTarget = ct;

		// The UI helpers.
		UIDropDownButtons dropDown = Add<UIDropDownButtons>("DropDown", null);
		dropDown.gameObject.AddComponent<Collider>();
		dropDown.buttons = new GameObject[3];
		for (int i = 0; i < 3; i++) dropDown.buttons[i] = Obj("DropItem" + i, dropDown.transform);
		UIPopoutMenu popout = Add<UIPopoutMenu>("Popout", null);
		popout.gameObject.AddComponent<Collider>();
		popout.background = popout.gameObject.AddComponent<UISprite>();
		popout.closedSprite = "menu closed";
		popout.openSprite = "menu open";
		popout.spacing = new Vector2(0, 40);
		popout.items = new GameObject[3];
		for (int i = 0; i < 3; i++) popout.items[i] = Obj("PopoutItem" + i, null);
		popout.closer = Button("PopoutCloser", null, popout.gameObject, "OnClick");
		popout.closer.SetActive(false);
		UIButtonToggleCollider toggle = Add<UIButtonToggleCollider>("ToggleCollider", null);
		toggle.gameObject.AddComponent<Collider>();
		toggle.target = dropDown.gameObject;
		GameObject backdrop = Obj("Backdrop", null);
		backdrop.transform.localScale = new Vector3(400, 300, 1);
		backdrop.AddComponent<UITexture>();
		backdrop.AddComponent<UIStretchToFill>();
		// The viewport's corners form a 0.1 by 0.1 square in the y-z plane at x 2.5, halfway
		// between the projector anchor at x 2 and the projector at x 3.
		UIViewport viewport = Add<UIViewport>("ViewportCam", null);
		viewport.gameObject.AddComponent<Camera>();
		viewport.sourceCamera = cam;
		viewport.topLeft = Obj("ViewportTopLeft", null, 2.5f, 1.55f, -0.95f).transform;
		viewport.bottomRight = Obj("ViewportBottomRight", null, 2.5f, 1.45f, -1.05f).transform;
		Add<UITiledSprite>("Tiled", null);
		TouchDraggable draggable = Add<TouchDraggable>("Draggable", null);
		draggable.gameObject.AddComponent<Collider>();
		draggable.minimum = new Vector2(-1, -1);
		draggable.maximum = new Vector2(1, 1);
		draggable.scale = new Vector2(0.01f, 0.01f);
	}

	/// <summary>
	/// Makes a TutorialStep named Step plus index under the tutorial root, with a placeholder
	/// portrait and a new condition of the given type; its values are left to the caller.
	/// </summary>
	static TutorialStep Step(GameObject tutGo, int index, string text, TutorialNextConditionType type, params MarchantKeyType[] keys)
	{
		TutorialStep step = Add<TutorialStep>("Step" + index, tutGo.transform);
		step.dialogueText = text;
		step.portrait = new Texture2D("portrait");
		step.keysToPointOut = keys;
		step.nextCondition = new TutorialNextCondition();
		step.nextCondition.conditionType = type;
		return step;
	}

	/// <summary>The object of that name, an active one first.</summary>
	public static GameObject Find(string name, bool activeOnly)
	{
		// Scans Engine.objects in order: the first active match returns at once; with activeOnly
		// false the first inactive match is kept but a later active one still wins; with
		// activeOnly true inactive matches never count; null when nothing fits.
		GameObject found = null;
		foreach (GameObject go in Engine.objects)
			if (go.name == name) {
				if (go.activeInHierarchy) return go;
				if (!activeOnly && found == null) found = go;
			}
		return found;
	}

	static void Frames(float seconds)
	{
		// The count is seconds / dt rounded to the nearest whole frame, halves to even, so 1 s
		// runs 50 frames and a negative value or one below half a frame runs none.
		for (int i = Mathf.RoundToInt(seconds / dt); i > 0; i--) Engine.Frame(dt);
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any machine locale; bad text throws and
	/// Run reports it.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Touch Finger(string[] a, int at, TouchPhase phase)
	{
		// Reads four numbers from a[at]: x and y of the position, then dx and dy of the delta;
		// fingerId is at / 4, so groups starting at 1 and 5 become fingers 0 and 1.
		return new Touch { position = new Vector2(F(a[at]), F(a[at + 1])), deltaPosition = new Vector2(F(a[at + 2]), F(a[at + 3])), phase = phase, fingerId = at / 4 };
	}

	static Touch[] Fingers(string[] a, TouchPhase phase)
	{
		List<Touch> touches = new List<Touch>();
		// Groups of four follow the command word; a trailing group of fewer than four is dropped,
		// so "touch 1 2 3 4 5" makes one finger.
		for (int at = 1; at + 3 < a.Length; at += 4) touches.Add(Finger(a, at, phase));
		return touches.ToArray();
	}

	/// <summary>Carries out one typed line and prints what it did.</summary>
	public static void Run(string line)
	{
		// Empty parts are dropped, so repeated spaces don't matter and a blank line does nothing.
		string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		try {
			Command(a, line);
		} catch (Exception e) {
			Console.WriteLine("Could not run '" + line + "': " + e.Message);
		}
	}

	static void Command(string[] a, string line)
	{
		// Every command with a second word looks it up as an object name, even wait or mouse where
		// it goes unused; only show also finds inactive objects.
		GameObject go = a.Length > 1 ? Find(a[1], a[0] != "show") : null;
		// For these four a missing second word makes a[1] throw in the message, which Run reports.
		if (go == null && Array.IndexOf(new[] { "click", "type", "drag", "show" }, a[0]) >= 0) {
			Console.WriteLine("No " + (a[0] == "show" ? "" : "active ") + "object named " + a[1]);
			return;
		}
		switch (a[0]) {
		case "click":
			if (!go.collider || !go.collider.enabled) {
				Console.WriteLine(a[1] + " has no enabled collider");
				return;
			}
			// A click takes two frames: the first with button 0 and anyKey held after
			// OnPress(true), the second with mouseButtonUp after OnPress(false) and OnClick, so
			// scripts polling Input see both press and release.
			Input.mouseButton[0] = Input.anyKey = true;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Engine.Frame(dt);
			Input.mouseButton[0] = Input.anyKey = false;
			Input.mouseButtonUp[0] = true;
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Frame(dt);
			Input.mouseButtonUp[0] = false;
			Console.WriteLine("Clicked " + NGUITools.GetHierarchy(go));
			break;
		case "wait":
			Frames(F(a[1]));
			Console.WriteLine("Waited " + a[1] + " s");
			break;
		case "type":
			// The text is everything after the first occurrence of the name in the line, trimmed,
			// so inner spaces stay: "type NameInput Player One" submits "Player One".
			string text = line.Substring(line.IndexOf(a[1]) + a[1].Length).Trim();
			go.GetComponent<UIInput>().Submit(text);
			Console.WriteLine("Typed '" + text + "' into " + a[1]);
			break;
		case "mouse":
		case "axis":
			bool mouse = a[0] == "mouse";
			// For axis, the words between the command and the last two form the name, so "axis
			// Mouse ScrollWheel 0.5 1" sets Mouse ScrollWheel to 0.5 for 1 s.
			string[] names = mouse ? new[] { "Mouse X", "Mouse Y" } : new[] { string.Join(" ", a, 1, a.Length - 3) };
			Input.axes[names[0]] = F(a[mouse ? 1 : a.Length - 2]);
			if (mouse) Input.axes[names[1]] = F(a[2]);
			// Only mouse holds button 0 during the frames and adds a final frame with
			// mouseButtonUp; axis just sets the value, and all axes are cleared afterwards.
			Input.mouseButton[0] = mouse;
			Frames(F(a[a.Length - 1]));
			Input.mouseButton[0] = false;
			Input.mouseButtonUp[0] = mouse;
			if (mouse) Engine.Frame(dt);
			Input.mouseButtonUp[0] = false;
			Input.axes.Clear();
			Console.WriteLine("Moved " + string.Join(" and ", names));
			break;
		case "touch":
			// One frame with every finger Moved, one with every finger Ended, then no touches; the
			// count in the message uses integer division.
			Input.touches = Fingers(a, TouchPhase.Moved);
			Engine.Frame(dt);
			Input.touches = Fingers(a, TouchPhase.Ended);
			Engine.Frame(dt);
			Input.touches = new Touch[0];
			Console.WriteLine("Touched with " + (a.Length - 1) / 4 + " finger(s)");
			break;
		case "drag":
			// A drag sends OnPress(true), holds the delta for the given seconds, then
			// OnPress(false); unlike click it needs no collider and sends no OnClick, and the
			// mouse form holds no button.
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (a.Length > 5 && a[5] == "touch") {
				Input.touches = new[] { Finger(new[] { "0", "0", a[2], a[3] }, 0, TouchPhase.Moved) };
			} else {
				Input.axes["Mouse X"] = F(a[2]);
				Input.axes["Mouse Y"] = F(a[3]);
			}
			Frames(F(a[4]));
			Input.touches = new Touch[0];
			Input.axes.Clear();
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			Console.WriteLine("Dragged " + a[1]);
			break;
		case "gui":
			if (a.Length > 1) {
				// The number indexes the last frame's list, and the frame run here is the one in
				// which that button returns true.
				GUI.Click(int.Parse(a[1]));
				Engine.Frame(dt);
				Console.WriteLine("Clicked control " + a[1]);
			} else {
				for (int i = 0; i < GUI.drawn.Count; i++) Console.WriteLine(i + " " + GUI.drawn[i]);
			}
			break;
		case "show":
			Show(go);
			break;
		default:
			Console.WriteLine("Commands: click NAME, wait SECONDS, type NAME TEXT, mouse DX DY SECONDS, axis NAME VALUE SECONDS,"
				+ " touch X Y DX DY [X2 Y2 DX2 DY2], drag NAME DX DY SECONDS [touch], gui [N], show NAME");
			break;
		}
	}

	/// <summary>Prints the object's path, state, transform and the simple public values of its scripts.</summary>
	public static void Show(GameObject go)
	{
		Transform t = go.transform;
		Console.WriteLine(NGUITools.GetHierarchy(go) + (go.activeInHierarchy ? " active" : " inactive") + " position " + t.localPosition
			+ " rotation " + t.localEulerAngles + " scale " + t.localScale);
		// Every component but the Transform gets a line: only public instance fields and
		// properties without index parameters, not declared on UnityEngine.Object or Component,
		// and only primitives, enums, strings, Vector2 and Vector3, so a UIPanel shows alpha while
		// a widget's Color is left out.
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is Transform) continue;
			List<string> values = new List<string>();
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)) {
				FieldInfo f = m as FieldInfo;
				PropertyInfo p = m as PropertyInfo;
				Type type = f != null ? f.FieldType : p != null && p.GetIndexParameters().Length == 0 ? p.PropertyType : null;
				if (type == null || m.DeclaringType == typeof(UnityEngine.Object) || m.DeclaringType == typeof(Component)) continue;
				if (!type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(Vector2) && type != typeof(Vector3)) continue;
				values.Add(m.Name + "=" + (f != null ? f.GetValue(c) : p.GetValue(c)));
			}
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
	}
}
