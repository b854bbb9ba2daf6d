using UnityEngine;

/// <summary>
/// Keeps a separate top-six table with integer scores and higher values ranked first. It uses the
/// same PlayerPrefs key names as ChallengeControl.
/// </summary>
[System.Serializable]
public class HighScores {

	public UILabel nameInput;
	public int score;
	
	private void GetPlayerName (){
		
		UIInput inputField = nameInput.GetComponent <UIInput>();
		
		string name = inputField.text;
	}

    private void AddScore (string playerName, int score)
    {
		// These two values carry the displaced entry down through slots 0 to 5.
		int newScore = score;
		string newPlayerName = playerName;
		
		// Go through each score slot (count 0 to 5)
		for (int i = 0; i < 6; i++)
		{
			// If that score exist
			if (PlayerPrefs.HasKey(i + "HScore")) 
			{
				// And if the existing score is lower than this new score
				if (PlayerPrefs.GetInt(i + "HScore") < newScore)
				{
					// Then the old score and the old name is contained in these temporary variables
					int hiScore = PlayerPrefs.GetInt(i + "HScore");
					string hiScoreName = PlayerPrefs.GetString(i + "HScoreName");
					
					// Put the new score and name in this spot
					PlayerPrefs.SetInt(i + "HScore", newScore);
					PlayerPrefs.SetString(i + "HScoreName", newPlayerName);
					
					// Carry the old score and name on so the remaining scores are moved down by one
					newScore = hiScore;
					newPlayerName = hiScoreName;
				}
			}
				// Otherwise if there is no score then we'll just add the score
			else 
			{
				// Once the new entry is placed, the carried values become 0 and an empty name. Any
				// later empty slot in this pass receives those.
				PlayerPrefs.SetInt(i + "HScore", newScore);
				PlayerPrefs.SetString(i + "HScoreName", newPlayerName);
				
				// Since this new score is already added there is no need to shift it anymore so clear out newScore and newPlayerName
				newScore = 0;
				newPlayerName = string.Empty;
			}
		}
    }
}
