/*
 * Walks the player through an ordered array of tutorial steps. Each step shows its dialogue and
 * portrait, points arrows at its named keys, and then either enables the next button or waits
 * until a calculator key press meets its condition. Finishing the last step ends the tutorial.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour
{
	public MarchantCalculator calculator;
	public MarchantControlSwitch gameManager;
	public ChallengeControl challengeControl;
	public TutorialStep[] tutorialSteps;
	public UIPanel tutorialPanel;
	public UILabel dialogueLabel;
	public UITexture portrait;
	public UIButton nextButton, prevButton;
	
	public Transform btmLeftAnchor;
	public GameObject arrowPrefab;
	
	private int currentStep;
	/// <summary>
	/// One slot per key of the step; GlowButton slots stay null because that key is lit instead.
	/// </summary>
	private GameObject[] arrows;
	
	private void Start()
	{
		// Subscribed once in Start, so every key press during the tutorial is checked against the
		// current step's condition.
		calculator.onKeyPress += OnCalculatorKeyPressed;
		arrows = new GameObject[0];
	}
	
	/// <summary>
	/// Fades the panel in over 0.15 seconds, then shows the first step.
	/// </summary>
	public void StartTutorial()
	{
		tutorialPanel.alpha = 0;
		tutorialPanel.gameObject.SetActive(true);
		TweenAlpha.Begin(tutorialPanel.gameObject,0.15f,1);
		
		GoToStep(0);
	}
	
	/// <summary>
	/// Hiding the panel also stops OnCalculatorKeyPressed from checking steps; the arrows are
	/// cleared first, and the game manager is told to quit last.
	/// </summary>
	public void EndTutorial()
	{
		ClearArrows();
		calculator.PushedFullClear();
		tutorialPanel.gameObject.SetActive(false);
		challengeControl.StopChallenge();
		gameManager.SendMessage("QuitChallenge");
	}
	
	private void PreviousStep()
	{
		GoToStep(currentStep-1);
	}
	
	private void NextStep()
	{
		if(currentStep == (tutorialSteps.Length - 1))
		{
			EndTutorial();
		}
		else
		{
			GoToStep(currentStep+1);
		}
	}
	
	private void GoToStep(int step)
	{
		// An out-of-range index is logged and ignored, leaving the current step unchanged.
		if(step < 0 || step >= tutorialSteps.Length)
		{
			Debug.LogError("Tried to go a step that doesn't exist!");
			return;
		}
		
		if(step == 0)
		{
			prevButton.isEnabled = false;
		}
		else
		{
			prevButton.isEnabled = true;
		}
		
		
		currentStep = step;
		dialogueLabel.text = tutorialSteps[currentStep].dialogueText;
		portrait.mainTexture = tutorialSteps[currentStep].portrait;
		ClearArrows();
		arrows = new GameObject[tutorialSteps[currentStep].keysToPointOut.Length];
		
		for(int i = 0; i < tutorialSteps[currentStep].keysToPointOut.Length; i++)
		{
			var keytype = tutorialSteps[currentStep].keysToPointOut[i];
			
			if(keytype == MarchantKeyType.GlowButton)
			{
				calculator.GetKey(MarchantKeyType.GlowButton).SetActive(true);
				continue;
			}
			
			
			arrows[i] = Instantiate(arrowPrefab) as GameObject;
			arrows[i].transform.parent = btmLeftAnchor;
			
			float ratio = (float)Screen.width / Screen.height;
			
			var point = Camera.main.WorldToViewportPoint(calculator.GetKey(keytype).transform.position);
			// Scales the viewport point onto a frame 768 units high with its width set by the
			// aspect ratio: at 1920x1080 the width is floor(1365.33) = 1365, so a key at x 0.5
			// lands 682.5 from the anchor.
			point.x *= Mathf.Floor(768 * ratio);
			point.y *= 768;
			point.z = -.5f; 
			
			arrows[i].transform.localPosition = point;
			
			// Number pad and position index arrows are flipped vertically.
			if(keytype == MarchantKeyType.NumberPad || keytype == MarchantKeyType.PosIndex)
				arrows[i].transform.localScale = new Vector3(1,-1,1);
			else
				arrows[i].transform.localScale = arrowPrefab.transform.localScale;
			
		}
		
		// Only steps without a condition use the next button; the others advance from
		// OnCalculatorKeyPressed.
		if(tutorialSteps[currentStep].nextCondition.conditionType == TutorialNextConditionType.None)
		{
			nextButton.isEnabled = true;
		}
		else
		{
			nextButton.isEnabled = false;
		}
	}
	
	void OnCalculatorKeyPressed(object sender, MarchantKeyEventArgs e)
	{
		// Only a running tutorial, whose panel is shown, checks its steps.
		if(!tutorialPanel.gameObject.activeSelf) return;
		MarchantCalculator calc = (MarchantCalculator)sender;
		switch(tutorialSteps[currentStep].nextCondition.conditionType)
		{
			case TutorialNextConditionType.None:
				break;
			
			case TutorialNextConditionType.ButtonPress:
				if(e.marchantKeyType == tutorialSteps[currentStep].nextCondition.keyType)
				{
					NextStep();
				}
				break;
			
			case TutorialNextConditionType.KeyboardEntry:
				// Checked after every key press, so the step advances as soon as the dial shows
				// the target.
				if(calc.InputDial == tutorialSteps[currentStep].nextCondition.keyboardDialValue)
				{
					NextStep();
				}
				break;
			case TutorialNextConditionType.AnswerEntry:
				if(calc.MiddleDial == tutorialSteps[currentStep].nextCondition.middleDialValue)
				{
					NextStep();
				}
				break;
			case TutorialNextConditionType.DivisionAnswerEntry:
				if(
				calc.MiddleDial == tutorialSteps[currentStep].nextCondition.middleDialValue && 
				calc.UpperDial == tutorialSteps[currentStep].nextCondition.upperDialValue)
				{
					NextStep();
				}
				break;
			case TutorialNextConditionType.UpperDialEntry:
				if(calc.UpperDial == tutorialSteps[currentStep].nextCondition.upperDialValue)
				{
					NextStep();
				}
				break;
			
			default:
				break;
		}
	}
	
	private void ClearArrows()
	{
		foreach(var arrow in arrows)
		{
			// The glow key is switched off on each pass, so an empty array leaves it as it was.
			calculator.GetKey(MarchantKeyType.GlowButton).SetActive(false);
			Destroy(arrow);
		}
	}
}
