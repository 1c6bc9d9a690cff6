/*
 * Keeps the running score as a singleton set in Awake and shows it every frame. It also saves the
 * best score in PlayerPrefs and appends scores to the binary highscore file. Kills add points and
 * a death subtracts 100, so the score can go negative.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class Score : MonoBehaviour
{
    private static Score instance = null;

	public static Score Instance
	{
		get
		{
			return instance;
		}
	}
    
	public int PlayerScore
	{
		get
		{
			return score;
		}
	}
	/// <summary>
	/// PlayerPrefs key for the best score.
	/// </summary>
	const string scoreString = "bestScore";

    private int score;
    private int best;

    private UnityEngine.UI.Text text;

    float saveInterval = 1;
    const float saveIntervalMax = 1;
	List<KeyValuePair<string,int>> highScore;
	
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
    {
		score = 0;
        // GetInt returns 0 when the key is missing, so the first positive score becomes the best.
        best = PlayerPrefs.GetInt(scoreString);
        text = GetComponent<UnityEngine.UI.Text>();
		highScore = new List<KeyValuePair<string, int>>();
    }
	
	// Update is called once per frame
	void Update()
    {
       text.text = "Score: " + score;
    }

	void AddPoints(int points)
	{
		score += points;
	}

	public void ScoreMobKill()
	{
		AddPoints(10);
	}

	public void ScoreShapeKill()
	{
		AddPoints(75);
	}

    public void ScoreDead()
    {
        AddPoints(-100);
    }

    public void SaveScoreInPrefs()
    {
        // The stored best only ever goes up.
        if (best < score)
        {
            PlayerPrefs.SetInt(scoreString, score);
            best = score;
        }
    }

	public void AddAndSaveScore(string playerName)
	{
		// Any read failure, not only a missing file, restarts with an empty list, and the write
		// below then creates the file.
		try
		{
			highScore = Deserialize(Constants.HIGH_SCORE_FILE_NAME);
		}
		catch (Exception e)
		{
			print(e.Message);
			Debug.LogError("File does not exist: " + Constants.HIGH_SCORE_FILE_NAME + ".\nFile will be created.");
			highScore = new List<KeyValuePair<string,int>>();
		}
		
		// The score is appended at the end of the list. GetScore and GetCurrentScore read the last
		// entry as the newest score.
		highScore.Add(new KeyValuePair<string,int>(playerName, score));
		SerializeObject(highScore, Constants.HIGH_SCORE_FILE_NAME);
	}

	void SaveScoreInList()
	{
		try
		{
			highScore = Deserialize(Constants.HIGH_SCORE_FILE_NAME);
		}
		catch (Exception e)
		{
			print(e.Message);
			Debug.LogError("File does not exist: " + Constants.HIGH_SCORE_FILE_NAME + ".\nFile will be created.");
			highScore = new List<KeyValuePair<string,int>>();
		}

		// The loop adds at most one entry and only when the list is not empty. The check below
		// covers the empty case, so each call appends exactly one entry.
		for (int i = 0; (i < highScore.Count);  i++)
		{			
			highScore.Add(new KeyValuePair<string,int> ("name", score));
			break;
		}
		
		if (highScore.Count == 0)
			highScore.Add(new KeyValuePair<string,int> ("name", score));
		
		SerializeObject(highScore, Constants.HIGH_SCORE_FILE_NAME);
	}
	
	public void SaveHighScore()
    {
		SaveScoreInList();
    }
    
	void SerializeObject(List<KeyValuePair<string,int>> list, string fileName)
	{
		new Serializer().SerializeObject(list, fileName);
    }

	List<KeyValuePair<string,int>> Deserialize(string fileName)
	{
		return new Deserializer().Deserialize(fileName);
	}

	List<KeyValuePair<string,int>> SortList(List<KeyValuePair<string,int>> list)
	{
		// Sorts ascending by score.
		return list.OrderBy(i => i.Value).ToList();
	}
}
