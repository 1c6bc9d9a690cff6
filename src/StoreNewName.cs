/*
 * Handles the name entry after a game. StoreName saves the name with the current score and shows
 * the offline table. Start focuses the input field and prefills the saved user name. A join press
 * on the active device clones the input field and focuses the clone. Submit sends a calculated
 * score to the remote service.
 */
using UnityEngine;
using UnityEngine.UI;

using InControl;
using sdk.score;

/// <summary>
/// Stores the entered player name together with the current score
/// </summary>
public class StoreNewName : MonoBehaviour
{
    public Text textField;
    public ControllerInputSettings defaultControllerInput = new ControllerInputSettings
    {
        join = InputControlType.Start,
    };

    InputField inputField;
     [HideInInspector]
    public string newName = "Ill Still";

    public void StoreName()
    {
        // An empty field falls back to the default name.
        newName = (textField.text == string.Empty) ? "Ill Still" : textField.text;
        // The score is saved before the table is read, so the new entry is the file's last one and
        // gets highlighted.
        Score.Instance.AddAndSaveScore(newName);

        gameObject.GetComponentInParent<GetScore>().ShowOffline(newName);
        // Hides the name-entry panel once the table is shown.
        transform.parent.gameObject.SetActive(false);
    }

    void Submit(string name)
    {
		IRemoteScoreAccessor remoteScoreAccessor = FindObjectOfType<RemoteScoreAccessor>();
		remoteScoreAccessor.Init("http://scores.example/nuescore");

		sdk.IStatistics statistics = sdk.Statistics.Instance;
        // The calculator reads the same statistics object that is submitted with the score.
        ScoreCalculator calculator = new ScoreCalculator((sdk.Statistics)statistics);

        remoteScoreAccessor.SubmitScoreForLevel(name, calculator.Calculate(), statistics, "numoi", null);
    }

    void Start()
    {
        inputField = GetComponent<InputField>();
        inputField.Select();
        
        // Prefills only when user settings have been loaded.
        if(MenuSettings.userSettings != null)
            inputField.text = MenuSettings.userSettings.userName;
    }

    void Update()
    {
        InputDevice dev = InputManager.ActiveDevice;
        if (dev.GetControl(defaultControllerInput.join).WasPressed)
        {
            InputField instantiatedInputField = (InputField)Instantiate(inputField);
            instantiatedInputField.transform.parent = transform;
            instantiatedInputField.Select();
        }
    }
}
