/*
 * Shows the player's current score on the highscore screen, in red when it is negative. When no
 * Score singleton exists, or LoadFromMenu is set, it hides the parent panel and shows the offline
 * highscore table instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShowCurrentScore : MonoBehaviour {

    public static bool LoadFromMenu = false;
	
	int score;
	
	// Use this for initialization
	void Start ()
	{
        try
        {
            // A missing Score instance throws a NullReferenceException here, and the catch handles
            // it.
            score = Score.Instance.PlayerScore;
        }
        catch(Exception)
        {
            Debug.LogWarning("Score Instance is NULL");
            LoadFromMenu = false;
            transform.parent.gameObject.SetActive(false);
            gameObject.GetComponentInParent<GetScore>().ShowOffline(string.Empty);
            return;
        }

        if (LoadFromMenu)
        {
            transform.parent.gameObject.SetActive(false);
            gameObject.GetComponentInParent<GetScore>().ShowOffline(string.Empty);
        }
        // The flag is one-shot: it is cleared each time this starts.
        LoadFromMenu = false;

        Text text = GetComponent<Text>();
        text.text = score.ToString();

        if(score < 0)
        {
            text.color = new Color(0.9f, 0.2f, 0.2f, 1);
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
