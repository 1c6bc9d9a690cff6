/*
 * Builds the highscore table from the remote service or the local score file. It sorts the entries
 * by score, highest first, and fills the panel with one row per entry. The row matching the newest
 * entry is highlighted and published through the static scoreTransform. The panel height is
 * published through contentHeight, and UI_Scroller uses it to auto-scroll. After a short delay the
 * continue prompt appears, and Return or the join control plays a post effect and loads the lobby.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using InControl;
using sdk.score;

public class GetScore : MonoBehaviour
{
    public static Transform scoreTransform;
    public static float contentHeight;

    private List<KeyValuePair<string, int>> score;
    /// <summary>
    /// Caps online results at 100. ShowOffline overwrites it with the file's entry count.
    /// </summary>
    private int numberOfEntries = 100;

    public GameObject entryPrefab;
    public GameObject panelPrefab;

    public ControllerInputSettings defaultControllerInput = new ControllerInputSettings
    {
        join = InputControlType.Start,
    };

    private bool enableInput = false;

    private GameObject continueInstruction;

    public void ShowOnline(string newName, string levelName)
    {
        score = new List<KeyValuePair<string, int>>();

        IRemoteScoreAccessor remoteScoreAccessor = FindObjectOfType<RemoteScoreAccessor>();
        remoteScoreAccessor.Init("http://scores.example/nuescore/");
        
        // The callback runs when the remote request answers. At most numberOfEntries entries are
        // copied, so 250 online results give 100 rows.
        remoteScoreAccessor.RequestBestScoresForLvl(levelName, (List<ScoreEntry> onlineScore) => {

            int numScoreEntries = onlineScore.Count>numberOfEntries?numberOfEntries: onlineScore.Count;

            for(int i = 0; i < numScoreEntries; i++)
            {
                score.Add(new KeyValuePair<string, int>(onlineScore[i].playerName, onlineScore[i].score));
            }

            // An empty online result falls back to the local file, so the table is never built
            // from an empty remote list.
            if(numScoreEntries > 0)
            {
                ShowScore(newName);
                print("ONLINE SCORE");
            }
            else
            {
                ShowOffline(newName);
                print("OFFLINE SCORE");
            }
        });
        
    }
    
    public void ShowOffline(string newName)
    {
        score = new Deserializer().Deserialize(Constants.HIGH_SCORE_FILE_NAME);
        numberOfEntries = score.Count;

        ShowScore(newName);
    }

    public void ShowScore(string newName)
    {
        // The last entry is captured before sorting moves it. StoreNewName appends the new score
        // at the end of the file, so offline this is the player's entry. An empty list throws
        // here.
        KeyValuePair<string, int> temp = score[score.Count - 1];
        score.Sort(Compair);

        int i = 0;
        bool firstEntry = false;
        foreach (KeyValuePair<string, int> s in score)
        {
            GameObject tmp = (GameObject)Instantiate(entryPrefab);
            tmp.transform.SetParent(panelPrefab.transform);
            tmp.GetComponent<RectTransform>().localScale = new Vector2(1,1);

            RectTransform rt = tmp.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(0, rt.rect.height * -i);

            Text[] texts = tmp.GetComponentsInChildren<Text>();
            texts[0].text = (i + 1) + ".";
            texts[1].text = s.Key;
            texts[2].text = s.Value.ToString();

            // Only the first row with the same name and score is highlighted. Older duplicates
            // that sort after it stay plain.
            if(!firstEntry && s.Key == temp.Key && s.Value == temp.Value)
            {
                scoreTransform = rt.transform;
                firstEntry = true;

                foreach (Text t in texts)
                    t.GetComponent<SuperFlashText>().enabled = true;
            }
            
            i++;
            // Stops after numberOfEntries rows. Offline this equals the list length, so every
            // entry is shown.
            if (i > numberOfEntries - 1)
                break;
        }
        
        float elementHeight = entryPrefab.GetComponent<RectTransform>().sizeDelta[1];
        RectTransform rect = panelPrefab.GetComponent<RectTransform>();
        // For example, 10 rows with an element height of 30 give a panel 300 high.
        rect.sizeDelta = new Vector2(330, i * elementHeight);
        contentHeight = rect.sizeDelta[1];

        // The continue prompt is hidden now and shown together with input after 1.25 seconds. This
        // keeps the press that opened the screen from skipping it.
        Invoke("EnableInput", 1.25f);

        continueInstruction = GameObject.Find("ReadyInstruction");
        continueInstruction.SetActive(false);
    }

    void EnableInput()
    {
        enableInput = true;
        continueInstruction.SetActive(true);
    }

    public KeyValuePair<string, int> GetCurrentScore()
    {
        List<KeyValuePair<string, int>> temp = new Deserializer().Deserialize(Constants.HIGH_SCORE_FILE_NAME);
        // Returns the last entry in the file, which is the most recently appended score. An empty
        // file throws here.
        return temp[temp.Count - 1];
    }
    
    void Serialize()
    {
        Serializer serializer = new Serializer();
        serializer.SerializeObject(score, Constants.HIGH_SCORE_FILE_NAME);
    }

    private static int Compair(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
    {
        // Compares b to a, so sorting is descending. For example, 75 sorts before 10.
        return b.Value.CompareTo(a.Value);
    }

    void Update()
    {
        InputDevice dev = InputManager.ActiveDevice;
        if (enableInput && dev != null)
        {
            // Confirming boosts the highscore post effects, then loads the lobby 0.85 seconds
            // later so the effect can play.
            if (Input.GetKeyDown(KeyCode.Return) || dev.GetControl(defaultControllerInput.join).WasPressed)
            {
                HighscorePostEffects.Instance.strengthFE = 2;
                HighscorePostEffects.Instance.lerpSpeed = 0.5f;
                HighscorePostEffects.Instance.ExchangeAbsRandWithFixValue(11);
                HighscorePostEffects.Instance.strengthVignette = 4;

                Invoke("LoadLevel", 0.85f);
            }
        }
    }

    void LoadLevel()
    {

        SceneManager.LoadScene("lobby");
    }
}
