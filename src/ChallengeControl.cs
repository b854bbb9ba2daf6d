/*
 * Runs a timed arithmetic challenge on the calculator. StartChallenge sets the clock, problem
 * count and visuals for a difficulty, then GenerateProblem fills an index card and records the
 * expected answer. Each change of the calculator's middle dial runs SetAnswerText, which enables
 * the Next button only while the dials match; OnButtonNext then counts the problem off and either
 * deals a new card or ends the game as a win. Update counts the clock down and ends the game as a
 * loss at zero. GameEnd stores the elapsed seconds as the score, and a name submitted through the
 * input field adds that score to a ten-entry table kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeControl : MonoBehaviour {
    public MarchantCalculator calc;
    public CamControl camControl;
    public TutorialControl tutorialControl;
    public GameObject projector;
    public GameObject projectorBG;
    public GameObject indexCardUIRoot;
    public GameObject indexCard;
    public GameObject challengeInfoUIRoot;
    public GameObject computronSpriteSmall;
    public GameObject computronSpriteMedium;
    public GameObject computronSpriteLarge;
    public GameObject punchCard;
    public Vector3 punchCardStart;
    public Vector3 punchCardEnd;
    public UIButton cardNextButton;
    public UILabel indexCardProblem;
    public UILabel indexCardAnswer;

    public UILabel timerLabel;
    public UILabel remainingLabel;

    public Vector3 cardUpPos = Vector3.zero;
    public Vector3 cardDownPos = new Vector3(0,-173,0);

    public int difficultyLevel = 1;

    public UILabel[] nameLabel = new UILabel[10];
    public UILabel[] scoreLabel = new UILabel[10];

    private List<HighScoreData> scoreTable = new List<HighScoreData>();
    /// <summary>
    /// Problems still to solve in the current run; StartChallenge sets it per difficulty and
    /// OnButtonNext decrements it.
    /// </summary>
    private int problemsLeft = 5;

    public UIInput nameInput;

    public GameObject nameGroup;
    public GameObject winPlate;
    public GameObject losePlate;
    public GameObject highScoreUI;
    public GameObject namePanel;

	/// <summary>
	/// Seconds remaining; Update counts it down and never lets it go below zero.
	/// </summary>
	float timer;
	float score;
	/// <summary>
	/// The starting clock value, kept so GameEnd can subtract the remaining time from it.
	/// </summary>
	float time;
	bool running;
	
	long currentAnswer;
	/// <summary>
	/// Expected remainder, checked only when problemIsDivision is set.
	/// </summary>
	long currentAnswerRemainder;
	bool problemIsDivision;

    bool victory;

    string playerName;

    void OnEnable()
    {
        
    }

	// Use this for initialization
	void Start () {
		
		// Answer checking is driven by the calculator's middle dial event rather than polled each
		// frame.
		calc.onMiddleDialChange += SetAnswerText;

        // The saved table must be loaded before InitializeScores draws it.
        LoadPlayerPref();
        InitializeScores();
        nameInput.onSubmit += GetPlayerName;
	}
	
	// Update is called once per frame
	void Update () {
        if (running)
        {
            // Clamped so the label never shows a negative time and the zero check below fires.
            timer = Mathf.Max(timer - Time.deltaTime, 0);

            // Example: 83.4 s gives 1 minute and 23 seconds, shown as 1:23.
            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = (int)(timer - minutes * 60);

            timerLabel.text = minutes + ":" + seconds.ToString("D2");

            if (timer <= 0)
            {
                Debug.Log("Time's up!");
                // GameEnd calls StopChallenge, which clears running, so this fires once per run.
                GameEnd(false);
            }
        }
	}

    void GetPlayerName (string str)
    {
        playerName = str;
        // The score saved here is the one GameEnd stored for the last run.
        AddScore(playerName, score);

        nameInput.text = string.Empty;
        nameInput.selected = false;
        nameGroup.SetActive(false);
    }

    void LoadPlayerPref ()
    {
        // Reads slots 0 to 9; a missing slot is skipped, so the table holds only the entries that
        // exist, in slot order.
        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.HasKey(i + "HScore"))
            {
                float score = PlayerPrefs.GetFloat(i + "HScore");
                string name = PlayerPrefs.GetString(i + "HScoreName");

                scoreTable.Add(new HighScoreData(name, score));
            }
        }
    }

    void SavePlayerPref ()
    {
        // DeleteAll clears every PlayerPrefs key, then the table is written back to slots 0
        // onward, so no higher-numbered slot survives when the table shrinks.
        PlayerPrefs.DeleteAll();

        for (int i = 0; i < scoreTable.Count; i++)
        {
            PlayerPrefs.SetFloat(i + "HScore", scoreTable[i].score);
            PlayerPrefs.SetString(i + "HScoreName", scoreTable[i].name);
        }

        PlayerPrefs.Save();
    }

    public void DeleteScores ()
    {
        Debug.Log("what the hell");
        scoreTable.Clear();
        // With the table empty, every row is blanked.
        InitializeScores();

        SavePlayerPref();
    }

    public void InitializeScores ()
    {
        Debug.Log("initializing");
        // Expects nameLabel and scoreLabel to hold at least ten labels; rows past the table's end
        // are blanked.
        for (int i = 0; i < 10; i++)
        {
            if (i < scoreTable.Count)
            {
                nameLabel[i].text = scoreTable[i].name;
                // The 0,0.00 pattern gives two decimals, group separators and at least two integer
                // digits: 82.5 becomes 82.50 and 1234.5 becomes 1,234.50.
                string strScore = string.Format("{0:0,0.00}", scoreTable[i].score);
                scoreLabel[i].text = " " + strScore + " s";
            }
            else
            {
                nameLabel[i].text = string.Empty;
                scoreLabel[i].text = " ";
            }
        }
    }

    void AddScore (string playerName, float score)
    {
        scoreTable.Add(new HighScoreData(playerName, score));
        // HighScoreData sorts by score ascending, so the shortest time comes first and the trim
        // below drops the longest times.
        scoreTable.Sort();
        
        while (scoreTable.Count > 10)
        {
            scoreTable.Remove(scoreTable[scoreTable.Count - 1]);
        }

        SavePlayerPref();

        InitializeScores();
    }

    public void StartChallenge (int difficulty) {
        // Card and punch card go back to their start positions on every run, retries included.
        indexCard.transform.localPosition = Vector3.zero;
        punchCard.transform.localPosition = punchCardStart;
        difficultyLevel = difficulty;
		
		switch (difficulty) {
		case 0:
			// The tutorial path hides the challenge UI, hands control to the tutorial and returns
			// before a problem is generated or the clock starts running.
			timer = 1000.0f;
			time = timer;

			timerLabel.gameObject.SetActive(false);
			remainingLabel.gameObject.SetActive(false);

			computronSpriteSmall.SetActive(false);
			computronSpriteMedium.SetActive(false);
			computronSpriteLarge.SetActive(false);
			
			indexCardUIRoot.SetActive(false);
			challengeInfoUIRoot.SetActive(false);

			tutorialControl.StartTutorial();

			return;
		case 1:
			// Levels 1 to 3 share a 120 s clock and differ in problem count (5, 8 or 10) and in
			// which sprite size is shown.
			timer = 120.0f;
			time = timer;
        	problemsLeft = 5;

			indexCardUIRoot.SetActive(true);
			challengeInfoUIRoot.SetActive(true);
			
			timerLabel.gameObject.SetActive(true);
			remainingLabel.gameObject.SetActive(true);

			computronSpriteSmall.SetActive(true);
			computronSpriteMedium.SetActive(false);
			computronSpriteLarge.SetActive(false);

        	// The punch card travels from start to end over the whole clock, so its position shows
        	// the time used.
        	TweenPosition.Begin(punchCard, time, punchCardEnd);
        	running = true;
        	break;
		case 2:
			timer = 120.0f;
			time = timer;
        	problemsLeft = 8;
			
			indexCardUIRoot.SetActive(true);
			challengeInfoUIRoot.SetActive(true);

			timerLabel.gameObject.SetActive(true);
			remainingLabel.gameObject.SetActive(true);

			computronSpriteSmall.SetActive(false);
			computronSpriteMedium.SetActive(true);
			computronSpriteLarge.SetActive(false);

        	TweenPosition.Begin(punchCard, time, punchCardEnd);
        	running = true;
        	break;
		case 3:
			timer = 120.0f;
			time = timer;
        	problemsLeft = 10;

			indexCardUIRoot.SetActive(true);
			challengeInfoUIRoot.SetActive(true);
			
			timerLabel.gameObject.SetActive(true);
			remainingLabel.gameObject.SetActive(true);

			computronSpriteSmall.SetActive(false);
			computronSpriteMedium.SetActive(false);
			computronSpriteLarge.SetActive(true);

        	TweenPosition.Begin(punchCard, time, punchCardEnd);
        	running = true;
        	break;	
		// Any other value sets nothing here and goes on to the shared steps below with the
		// previous settings.
		default:
			break;
		}

		remainingLabel.text = problemsLeft.ToString();

        GenerateProblem(difficulty);

		// Next stays disabled until SetAnswerText sees a correct dial setting.
		cardNextButton.isEnabled = false;
        TweenPosition.Begin(indexCard, 0.5f, cardDownPos).method = UITweener.Method.EaseInOut;
	}

	public void StopChallenge () {
        calc.ResetCarriage();
		indexCardUIRoot.SetActive(false);
		challengeInfoUIRoot.SetActive(false);
        // Destroying the tween freezes the punch card where it stands; StartChallenge puts it back
        // at the start.
        TweenPosition punchCardTween = punchCard.GetComponent<TweenPosition>();
        if (punchCardTween)
        {
            Destroy(punchCardTween);
        }
		running = false;
	}

    public void Reset ()
    {
        if (running)
        {
            StopChallenge();
        }

        // 260 is the same height the button handlers' dismiss tweens move plates to.
        winPlate.transform.localPosition = new Vector3 (0, 260, 0);
        losePlate.transform.localPosition = new Vector3(0, 260, 0);
        highScoreUI.transform.localPosition = new Vector3(0, 260, 0);

        winPlate.SetActive(false);
        losePlate.SetActive(false);
        highScoreUI.SetActive(false);

        victory = false;
    }

	void OnButtonNext () {
		// The count and the next problem change only after the slide-up finishes.
		TweenPosition tween = TweenPosition.Begin(indexCard, 0.5f, cardUpPos);
		tween.method = UITweener.Method.EaseInOut;

		tween.onFinished += delegate(UITweener t) {
			// Example: level 1 starts at 5; the fifth correct answer brings this to 0 and ends the
			// game as a win.
			problemsLeft--;
			
			if (problemsLeft > 0)
			{
				GenerateProblem(difficultyLevel);
				
				// Update Remaining PGM Label
				remainingLabel.text = problemsLeft.ToString();
				
				cardNextButton.isEnabled = false;
				TweenPosition.Begin(indexCard, 0.5f, cardDownPos).method = UITweener.Method.EaseInOut;
			}
			else // 0
			{
                GameEnd(true);
				Debug.Log("Finished, you win!");
			}
		};
	}

    void OnButtonRetry ()
    {
        // The plate follows the last result; after it slides up, both plates are hidden and the
        // same difficulty restarts.
        GameObject plate = victory ? winPlate.gameObject : losePlate.gameObject;
		TweenPosition plateTween = TweenPosition.Begin(plate, 0.5f, new Vector3 (0, 260, 0));
        plateTween.method = UITweener.Method.EaseInOut;
        plateTween.onFinished += delegate(UITweener t) {
            winPlate.gameObject.SetActive(false);
            losePlate.gameObject.SetActive(false);
            StartChallenge(difficultyLevel);
        };
    }

    void OnButtonScoreAfterWin ()
    {
        GameObject plate = victory ? winPlate.gameObject : losePlate.gameObject;
        TweenPosition plateTween = TweenPosition.Begin(plate, 0.5f, new Vector3(0, 260, 0));

        plateTween.method = UITweener.Method.EaseInOut;
        plateTween.onFinished += delegate(UITweener t) {
            winPlate.gameObject.SetActive(false);
            losePlate.gameObject.SetActive(false);
            highScoreUI.gameObject.SetActive(true);
            // Name entry is shown only after a win.
            nameGroup.SetActive(victory);

            camControl.LookToProjector(false);
        };
    }

    void OnButtonMenu ()
    {
        GameObject plate = victory ? winPlate.gameObject : losePlate.gameObject;
        TweenPosition plateTween = TweenPosition.Begin(plate, 0.5f, new Vector3(0, 260, 0));

        plateTween.method = UITweener.Method.EaseInOut;
        plateTween.onFinished += delegate(UITweener t) {
            winPlate.gameObject.SetActive(false);
            losePlate.gameObject.SetActive(false);

            camControl.LookToProjector(false);
        };
    }

    void OnButtonScore ()
    {
        highScoreUI.SetActive(true);
    }

    void OnButtonDone ()
    {
        highScoreUI.gameObject.SetActive(false);
    }


    /// <summary>
    /// Hides name entry so the table can be viewed without adding a score.
    /// </summary>
    public void OnScoreReadOnly ()
    {
        nameGroup.SetActive(false);
    }

    void GameEnd (bool won)
    {
        victory = won;
        GameObject plate = won ? winPlate.gameObject : losePlate.gameObject;
        plate.SetActive(true);

        Debug.Log(Application.platform);

        float height = 768;
        // The plate moves to y = -384, half of the 768 height.
        TweenPosition plateTween = TweenPosition.Begin(plate, 0.5f, new Vector3(0, height / -2, 0));
        plateTween.method = UITweener.Method.EaseInOut;

        StopChallenge();

        // Elapsed seconds. For example, 120 - 37.5 gives 82.5. A time-out leaves timer at zero, so
        // the score is 120.
        score = time - timer;
    }

	void AdditionSubtractionProblem (int maxTerms) {

		long total = 0;
		string c = string.Empty;
		
		// The whole problem is rebuilt while the total is not positive, so the answer is at least
		// 1.
		while (total <= 0)
		{
			// Starting value is 1 to 999, since the int Range excludes its maximum.
			total = Random.Range(1,1000);
			c = total.ToString();

			// The extra-term count runs from 1 to maxTerms - 2: exactly one for maxTerms 3, one to
			// three for maxTerms 5.
			for (int j = Random.Range(1, maxTerms-1), i = 0; i < j; i++) {
				bool subtract = Random.value > 0.5f; // Subtraction or Addition
				// A subtracted term is drawn from 1 up to two less than the running total; for
				// example, 500 - 120 + 30 leaves 410.
				long rand = Random.Range(1, subtract ? (int)total - 1 : 1000);
				
				c += (subtract ? " - " : " + ") + rand;
				
				if (subtract){
					total -= rand;
				}
				else{
					total += rand;
				}
			}
		}

		Debug.Log(c + " - answer is " + total);
		currentAnswer = total;
		problemIsDivision = false;

		indexCardProblem.text = c;
		indexCardAnswer.text = "Answer:\n?";
	}

	void MultiplicationProblem () {
		
		long answer = 0;
		string problemString = string.Empty;
		
		while (answer <= 0) {
			
			// Both factors are 2 to 9999, held as long, so products up to 99,980,001 fit.
			long rand1 = Random.Range(2, 10000);
			long rand2 = Random.Range(2, 10000);
			
			answer = rand1 * rand2;
			problemString = rand1 + " × " + rand2;
		}

		Debug.Log(problemString + " - answer is " + answer);
		currentAnswer = answer;
		problemIsDivision = false;

		indexCardProblem.text = problemString;
		indexCardAnswer.text = "Answer:\n?";
	}

	void DivisionProblem () {
		
		long answer = 0;
		string problemString = string.Empty;
		
		while (answer <= 0) {
			
			long dividend = Random.Range(2, 100000);
			// The divisor is drawn from 2 up to one less than the dividend; for example, 1000 ÷ 7
			// gives 142 with remainder 6.
			long divisor = Random.Range (2, (int)dividend);

			answer = dividend / divisor;
			currentAnswerRemainder = dividend % divisor;
			problemString = dividend + " ÷ " + divisor;
		}

		Debug.Log(problemString + " - answer is " + answer + " remainder " + currentAnswerRemainder);
		currentAnswer = answer;
		problemIsDivision = true;

		indexCardProblem.text = problemString;
		indexCardAnswer.text = "Answer:\n?";
	}

    void GenerateProblem (int difficulty)
    {
        switch (difficulty)
        {
			case 0:
				// Tutorial!
				break;
			
            case 1:
			    AdditionSubtractionProblem(3);
                break;
			
            case 2:
                // About 80% multiplication, otherwise addition and subtraction with one to three
                // extra terms.
                bool multiplication = Random.value > 0.2f;
		
                if (multiplication) {
                    MultiplicationProblem();
                }
                else {
					AdditionSubtractionProblem(5);
                }
            
                break;
			
            case 3:
                float roll = Random.value;
		
                // Roughly 40% division, 40% multiplication and 20% addition and subtraction.
                if (roll > 0.6f) {
                    DivisionProblem();
                }
                else if (roll > 0.2f) {
                    MultiplicationProblem();
                }
                else {
					AdditionSubtractionProblem(5);
                }
                break;
			
            default:
                break;
        }
    }
	
	void SetAnswerText () {

        // Division needs the quotient on the upper dial and the remainder on the middle dial, for
        // example 142 and 6 for 1000 ÷ 7.
        if (problemIsDivision)
        {
            bool correct = (calc.UpperDial == currentAnswer && calc.MiddleDial == currentAnswerRemainder);

            if (correct)
            {
                indexCardAnswer.text = "Answer:\n" + calc.UpperDial + " r " + calc.MiddleDial;
            }

            // Moving a dial off the answer disables Next again, though the revealed answer text
            // stays.
            cardNextButton.isEnabled = correct;
        }
        else
        {
            // Other problems compare the middle dial alone with the answer.
            bool correct = calc.MiddleDial == currentAnswer;

            if (correct)
            {
                indexCardAnswer.text = "Answer:\n" + calc.MiddleDial;
            }

            cardNextButton.isEnabled = correct;
        }
	}
}
