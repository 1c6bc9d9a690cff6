/*
 * Runs the join screen. Each keyboard scheme or controller that presses join creates a player and
 * takes the next body selector panel. Each such player must then press join again in a later frame
 * to confirm. Once at least one player exists and nobody is waiting to confirm, LoadGame keeps the
 * players and listed objects, tells selectors and players to prepare, and loads the game scene. A
 * back press returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using InControl;

public class Lobby : MonoBehaviour
{
    private MenuSceneChanger sceneChanger;
    public MenuSounds menuMusicPrefab;

    public Transform playersParent;
    public Transform playersPrefab;

    public string gameSceneName;
    /// <summary>
    /// Objects kept alive across the switch to the game scene.
    /// </summary>
    public GameObject[] keepObjects;
    
    /// <summary>
    /// Each scheme can join once, because joining removes it from availableKeyboardInputs.
    /// </summary>
    public KeyboardInputSettings[] keyboardInputs = new KeyboardInputSettings[] { 
        new KeyboardInputSettings {
            join = KeyCode.Q,
            shoot = KeyCode.Space,
            up = KeyCode.W,
            right = KeyCode.D,
            down = KeyCode.S,
            left = KeyCode.A,
            menuBack = KeyCode.Escape,
			aimUp = KeyCode.UpArrow,
			aimDown = KeyCode.DownArrow,
			aimLeft = KeyCode.LeftArrow,
			aimRight = KeyCode.RightArrow
        }
    };

    public InControlManager inControlManager;

    /// <summary>
    /// Start replaces these values with the controller settings of the player prefab.
    /// </summary>
    public ControllerInputSettings defaultControllerInput = new ControllerInputSettings {
        join = InputControlType.Start,
        shoot = InputControlType.RightTrigger,
        revive = InputControlType.Action1,
        moveX = InputControlType.LeftStickX,
        moveY = InputControlType.LeftStickY,
        aimX = InputControlType.RightStickX,
        aimY = InputControlType.RightStickY	
    };
    
    public GameObject panelsPanel;

    /// <summary>
    /// Join counter. It indexes bodySelectors and is the player index sent with Joined.
    /// </summary>
    private int nextPlayerIdx = 0;
    /// <summary>
    /// Players created but not yet confirmed. They block IsEveryoneReady.
    /// </summary>
    private List<KeyboardInputSettings> awaitingJoinKeyboards = new List<KeyboardInputSettings>();
    private List<InputDevice> awaitingJoinControllers = new List<InputDevice>();
    private List<KeyboardInputSettings> availableKeyboardInputs;
    private BodySelector[] bodySelectors;

    void Start()
    {
        // Copied so that removing joined schemes leaves the keyboardInputs array intact.
        availableKeyboardInputs = new List<KeyboardInputSettings>(keyboardInputs);
        
        bodySelectors = panelsPanel.GetComponentsInChildren<BodySelector>();

        defaultControllerInput = playersPrefab.GetComponent<Controls>().controllerInput;
        
        // Only spawns the menu music if none exists yet, for example when returning from another
        // menu scene.
        if (FindObjectOfType<MenuSounds>() == null)
        {
            Instantiate(menuMusicPrefab);
        }

        sceneChanger = GetComponentInChildren<MenuSceneChanger>();
    }

    void LoadGame()
    {
        DontDestroyOnLoad(playersParent);

        foreach (GameObject keepObject in keepObjects)
        {
            DontDestroyOnLoad(keepObject);
        }

        foreach (BodySelector bodySelector in bodySelectors)
        {
            // Sent without DontRequireReceiver, so Unity logs an error for a selector with no
            // PrepareForGame receiver.
            bodySelector.SendMessage("PrepareForGame");
        }
        
        foreach(Transform player in playersParent)
        {
            player.SendMessage("PrepareForGame", SendMessageOptions.DontRequireReceiver);
        }

        SceneManager.LoadScene(gameSceneName);
    }

    bool IsEveryoneReady()
    {
        // An empty lobby is never ready, even though both waiting lists are empty.
        return playersParent.childCount > 0 && awaitingJoinKeyboards.Count == 0 && awaitingJoinControllers.Count == 0;
    }

    bool IsDeviceFree(InputDevice device)
    {
        // Devices are compared by reference. Keyboard players store a null device.
        foreach (Transform player in playersParent)
        {
            Controls playerParams = player.GetComponent<Controls>();
            if (playerParams.device == device)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// bodySelectors is indexed by join order, so the number of players that can join is limited by
    /// the selector panels; the joins check that a panel is left.
    /// </summary>
    void CreatePlayer(InputDevice device, ControllerInputSettings controllerInputSettings, KeyboardInputSettings keyboardInputSettings)
    {
        Transform playerTransform = (Transform) Instantiate(playersPrefab);
        // The player is disarmed first, so the random weapon is the only one it holds.
        WeaponProvider.DisarmPlayer(playerTransform.gameObject);
        WeaponProvider.AssignRandomWpnToPlayer(playerTransform.gameObject);
		playerTransform.parent = playersParent;
        Controls playerParams = playerTransform.gameObject.GetComponent<Controls>();
        playerParams.device = device;
        // Every player gets the shared controller settings, including keyboard players.
        playerParams.controllerInput = defaultControllerInput;
        playerParams.keyboardInput = keyboardInputSettings;

        // The index is sent before the increment, so the first player receives 0 and uses
        // bodySelectors[0].
        playerTransform.SendMessage("Joined", nextPlayerIdx, SendMessageOptions.DontRequireReceiver);
        bodySelectors[nextPlayerIdx].SendMessage("Joined", playerTransform);

        nextPlayerIdx++;
    }
    
    bool HandleControllerJoins()
    {
        bool joinedSomething = false;
        InputDevice controller = InputManager.ActiveDevice;
        // Only the active device is checked, so a back press on any controller leaves the lobby.
        if (controller.GetControl(defaultControllerInput.menuBack).WasPressed)
        {
            sceneChanger.ChangeScene(MenuSceneChanger.menuMainName);
        }

        // Joining needs a device not already bound to a player and a free selector panel.
        if (controller.GetControl(defaultControllerInput.join).WasPressed && IsDeviceFree(controller) && nextPlayerIdx < bodySelectors.Length)
        {
            CreatePlayer(controller, defaultControllerInput, null);
            // The join press only creates the player; the controller waits in
            // awaitingJoinControllers until join is pressed again in a later frame.
            awaitingJoinControllers.Add(controller);
            joinedSomething = true;
        }
        
        return joinedSomething;
    }

    bool HandleKeyboardJoins()
    {
        KeyboardInputSettings joinedKeyboardInput = null;
        // Several schemes may press join in the same frame; each creates a player, is removed from
        // the pool and is marked as waiting. The loop runs over a copy of the pool.
        foreach (KeyboardInputSettings curKeyboardInput in availableKeyboardInputs.ToArray())
        {
            // Only schemes still in the pool are checked, so a scheme that has joined can no
            // longer use menuBack here.
            if (Input.GetKeyDown(curKeyboardInput.menuBack))
            {
                sceneChanger.ChangeScene(MenuSceneChanger.menuMainName);
            }

            if (Input.GetKeyDown(curKeyboardInput.join) && nextPlayerIdx < bodySelectors.Length)
            {
                CreatePlayer(null, null, curKeyboardInput);
                joinedKeyboardInput = curKeyboardInput;
                availableKeyboardInputs.Remove(joinedKeyboardInput);
                awaitingJoinKeyboards.Add(joinedKeyboardInput);
            }
        }
        
        return joinedKeyboardInput != null;
    }

    bool HandleJoins()
    {
        // Both handlers are called before the results are combined, so controller and keyboard
        // joins in the same frame are both processed.
        bool joinedController = HandleControllerJoins();
        bool joinedKeyboard = HandleKeyboardJoins();
        
        return joinedController || joinedKeyboard;
    }

    void HandleReady()
    {
        // Confirming means pressing join again. Every waiting entry that pressed join this frame
        // is removed.
        awaitingJoinControllers.RemoveAll(controller => controller.GetControl(defaultControllerInput.join).WasPressed);
        awaitingJoinKeyboards.RemoveAll(keyboardInput => Input.GetKeyDown(keyboardInput.join));
    }

    /// <summary>
    /// Runs once a frame, so each join press is read exactly once, never twice nor missed.
    /// </summary>
    void Update()
    {
        // Ready checks are skipped on a frame with new joins, so the same press that joins a player
        // cannot also confirm them.
        bool newJoiners = HandleJoins();
        if (!newJoiners)
        {
            HandleReady();

            if (IsEveryoneReady())
            {
                LoadGame();
            }
        }
    }
}
