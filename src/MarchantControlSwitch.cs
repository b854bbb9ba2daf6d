using UnityEngine;
using System.Collections;

/// <summary>
/// This script controls settings to diferent modes 
///	for the Marchant diorama and project exhibit.
/// </summary>
public class MarchantControlSwitch : MonoBehaviour {

	/// <summary>
	/// The orbit control; a group containing all of the taps that
	/// enable the user to rotate, pan and zoom around the calculator.
	/// </summary>
	public GameObject orbitControl;

	/// <summary>
	/// The script that controls the camera's movment and position.
	/// </summary>
	public CamControl cameraControl;

	/// <summary>
	/// The script that defines all the functional interaction for the calculator.
	/// </summary>
	public MarchantCalculator calculator;

	/// <summary>
	/// The script that controls the projector slide show and responds to calculator input.
	/// </summary>
	public ProjectorSlideControl projectorControl;

	/// <summary>
	/// The script that controls Challenge Mode.
	/// </summary>
	public ChallengeControl challengeControl;

	/// <summary>
	/// The script that controls Tutorial Mode.
	/// </summary>
	public TutorialControl tutorialControl;

	/// <summary>
	/// The reset high scores button to clear the challenge mode scores.
	/// </summary>
	public GameObject highScoreReset;
	
	/// <summary>
	/// The UI group that contains all the buttons relevant to Free Play mode.
	/// </summary>
	public GameObject freePlayUI;
	/// <summary>
	/// The UI group that contains all the buttons relevant to Projector mode.
	/// </summary>
	public GameObject projectorUI;

	/// <summary>
	/// The UI group that contains all the buttons relevant to Challenge Mode.
	/// </summary>
	public GameObject challengeUI;

	/// <summary>
	/// The 2D UI group that contains all the buttons relevant to Challenge Mode.
	/// </summary>
	public GameObject challengeUI2D;

	/// <summary>
	/// The flag to determine whether orbit mode is turned on or off.
	/// </summary>
	private bool orbit;

	/// <summary>
	/// The flag to determine whether or not a Challenge is currently starting.
	/// </summary>
	private bool startingChallenge;

	/// <summary>
	/// The specific game mode the 3D-2D interactive is in.
	/// gameMode 0: Default -the projector slide show is initial state when the exhibit is not in use.
	/// gameMode 1: FreePlay
	/// gameMode 2: Challenge
	/// </summary>
	private int gameMode;

	void Start () {

		// Set up the initial state of the program.
		orbit = false;
		orbitControl.SetActive(orbit);

		// These group elements will be re-enabled by the controls on the calculator in the same order they are disabled below.
		freePlayUI.SetActive(false);
		challengeUI.SetActive(false);
		challengeUI2D.SetActive(false);
		projectorUI.SetActive(true);
		highScoreReset.SetActive(true);
		projectorControl.BeginSlideshow();
		challengeControl.InitializeScores();
	}

	/// <summary>
	/// Idle process that resets the exhibit after a period of player activity.
	/// </summary>
	public void IdleReset() {
		// Mode 0 is the slideshow, so an idle exhibit that is already there is left alone.
		if(gameMode != 0) {
			SwitchToTheater();
		}
	}

	/// <summary>
	/// Reset and sets the exhibit exhibit throw the projector slide show.
	/// Resets the calculator and all of it's functions on the switch;
	/// </summary>
	private void SwitchToTheater() {
		if(gameMode != 0) {
			// Orbit is left first; ToggleOrbit only works while gameMode is still 1, so this must
			// come before gameMode is reset.
			if(orbit) {
				ToggleOrbit();
			}
			tutorialControl.EndTutorial();
			freePlayUI.SetActive(false);
			challengeUI.SetActive(false);
			challengeUI2D.SetActive(false);
			challengeControl.Reset();
			cameraControl.LookToProjector(false);
			projectorUI.SetActive(true);
			highScoreReset.SetActive(true);
			projectorControl.gameObject.SetActive (true);
			projectorControl.BeginSlideshow();

			// Add Reset the Calculator
			calculator.ResetAllButtons();
			calculator.ResetCarriage();

			gameMode = 0;
		}
	}

	/// <summary>
	/// Switches to free play.
	/// </summary>
	private void SwitchToFreePlay() {
		if(gameMode != 1) {
			// The slideshow only runs in mode 0, so it is stopped only when leaving that mode.
			if(gameMode == 0) {
				projectorControl.StopSlideShow();
				projectorUI.SetActive(false);
			}
			if(gameMode == 2) {
				// Coming from Challenge, the camera's projector view is flipped to the other state
				// before it turns to the calculator.
				if(cameraControl.lookingAtProjector) {
					cameraControl.LookToProjector(false);
				} else {
					cameraControl.LookToProjector(true);
				}
			}
			tutorialControl.EndTutorial();
			projectorControl.gameObject.SetActive(false);
			cameraControl.LookToCalculator(false);

			// Reset the default board state of the calculator
			challengeUI.SetActive(false);
			challengeUI2D.SetActive(false);
			challengeControl.Reset();
			freePlayUI.SetActive(true);
			highScoreReset.SetActive(false);
			calculator.ResetAllButtons();
			calculator.ResetCarriage();

			gameMode = 1;
		}

	}

	/// <summary>
	/// Switches to challenge mode.
	/// </summary>
	private void SwitchToChallenge() {
		if(gameMode != 2) {
			if(orbit) {
				ToggleOrbit();
			}
			tutorialControl.EndTutorial();
			freePlayUI.SetActive(false);
			projectorUI.SetActive(false);

			// These buttons are disabled by the challenge controls as the player progresses.
			challengeUI.SetActive(true);
			challengeUI2D.SetActive(true);
			// StopSlideShow is only called when leaving mode 0, where the slideshow was running.
			if(gameMode == 0) {
				projectorControl.StopSlideShow();
			}
			projectorControl.gameObject.SetActive(false);
			cameraControl.LookToProjector(false);

			highScoreReset.SetActive(false);

			calculator.ResetAllButtons();
			calculator.ResetCarriage();
			gameMode = 2;
		} 
	}

	/*
	 * The challenge game mode menu. Only used for debugging.
	 */
	private void ChallengeMenu() {
		Debug.Log("Do what now?");
	}

	/*
	 * Tells the challengeController that the player chose the first challenge.
	 */
	private void BnLevel1() {
		// startingChallenge blocks a second level press while the camera is still moving.
		if(gameMode == 2 && !startingChallenge) {
			cameraControl.LookToCalculator(false);
			StartCoroutine(ChallengeStart(0));
		}
	}

	/*
	 * Tells the challengeController that the player chose the second challenge.
	 */
	private void BnLevel2() {
		if(gameMode == 2 && !startingChallenge) {
			cameraControl.LookToCalculator(false);
			StartCoroutine(ChallengeStart(1));
		}
	}

	/*
	 * Tells the challengeController that the player chose the third challenge.
	 */
	private void BnLevel3() {
		if(gameMode == 2 && !startingChallenge) {
			cameraControl.LookToCalculator(false);
			StartCoroutine(ChallengeStart(2));
		}
	}

	/*
	 * Tells the challengeController that the player chose the fourth challenge.
	 */
	private void BnLevel4() {
		if(gameMode == 2 && !startingChallenge) {
			cameraControl.LookToCalculator(false);
			StartCoroutine(ChallengeStart(3));
		}
	}

	/// <summary>
	/// difficulty is the zero-based challenge index: BnLevel1 passes 0 and BnLevel4 passes 3.
	/// </summary>
	IEnumerator ChallengeStart(int difficulty) {
		calculator.ResetAllButtons();
		calculator.ResetCarriage();
		startingChallenge = true;
		// Waits two camera tween times so the camera has settled on the calculator before the
		// challenge starts.
		yield return new WaitForSeconds(cameraControl.tweenTime*2);
		challengeControl.StartChallenge(difficulty);
		startingChallenge = false;
	}

	/*
	 * Tells the challengeController that the player quit the the challenge.
	 */
	private void QuitChallenge() {
		if(gameMode == 2) {
			// A level still waiting for the camera is called off too.
			StopAllCoroutines();
			startingChallenge = false;
			challengeControl.StopChallenge ();
			calculator.ResetAllButtons();
			calculator.ResetCarriage();
			cameraControl.LookToProjector(false);
		}
	}

	/*
	 * Toogles the orbit settings.
	 */
	private void ToggleOrbit() {
		// Orbit can only be switched in Free Play; in any other mode this does nothing.
		if(gameMode == 1) {
			Debug.Log("gameMode is 1 " + orbit);
			cameraControl.LookToCalculator(true);
			orbit = !orbit;
			// The camera script is switched off while orbiting so it does not fight the orbit
			// controls.
			cameraControl.gameObject.SetActive(!orbit);
			orbitControl.SetActive(orbit);
		}
	}
}
