/*
 * Runs one player's slot on a body-selection screen. It makes one hidden copy of each body prefab,
 * and when a player joins, it moves all the copies under that player and shows only the selected
 * one. Update does nothing until Joined has stored the player's device and input settings.
 * Horizontal stick input past the dead zone cycles through the bodies with wraparound, and the
 * join control advances readyState. PrepareForGame then destroys the unchosen bodies and moves the
 * player to a screen corner chosen by characterIdx.
 */
using UnityEngine;
using UnityEngine.UI;

public class BodySelector : MonoBehaviour {

    public int characterIdx;

    public GameObject[] availableBodiesPrefabs;

    private MenuSounds m_menuSounds;
    public float selectionDeadZone = 0.3f;
    public float bodyChangeRate = 0.3f;

    private Color playerColor;
    private Image img;

    private GameObject[] availableBodies;
    private int selectedBodyIdx;

    private RectTransform rectTransform;

    private Image leftArrow;
    private Image rightArrow;

    /// <summary>
    /// float.MaxValue marks that the direction is not held, so the first frame past the dead zone
    /// changes the selection at once instead of waiting a full bodyChangeRate.
    /// </summary>
    private float timeTillLeft = float.MaxValue;
    private float timeTillRight = float.MaxValue;

    private GameObject joinInstruction;
    private GameObject readyInstruction;
    private Transform player;

    private InControl.InputDevice device;
    private ControllerInputSettings inputSettings;

    private bool ready;
    /// <summary>
    /// The value is 0 before a player joins and 1 after Joined. The first join press moves it to 2,
    /// and each later press applies the confirmed look.
    /// </summary>
    private int readyState = 0;

    // Use this for initialization
    void Start () {
        ready = false;
        img = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        m_menuSounds = FindObjectOfType<MenuSounds>();
        playerColor = ColorMatcher.Instance.GetColor(characterIdx);

        // The slot stays dim at alpha 0.1 until a player joins, when Joined tints it with the
        // player colour at alpha 0.21.
        SetAlpha(0.1f);

        availableBodies = new GameObject[availableBodiesPrefabs.Length];
        for (int idx = 0; idx < availableBodiesPrefabs.Length; ++idx)
        {
            availableBodies[idx] = Instantiate(availableBodiesPrefabs[idx]);
            // Each copy is named Body, the same name Joined uses to find and destroy the player's
            // own body child before these copies are attached.
            availableBodies[idx].name = "Body";
            availableBodies[idx].SetActive(false);
        }

        leftArrow = transform.Find("LeftArrow").GetComponent<Image>();
        rightArrow = transform.Find("RightArrow").GetComponent<Image>();

        joinInstruction = transform.Find("JoinInstruction").gameObject;

        readyInstruction = transform.Find("ReadyInstruction").gameObject;
        readyInstruction.SetActive(false);
    }

    private void SelectBody(int idx)
    {
        // The previous selection is hidden first. On the first call selectedBodyIdx is still 0, so
        // this only hides body 0, which is already inactive. idx must be inside the array.
        availableBodies[selectedBodyIdx].SetActive(false);
        availableBodies[idx].SetActive(true);
        selectedBodyIdx = idx;

        if (m_menuSounds != null)
        {
            m_menuSounds.Select();
        }
    }

    private void SelectNext()
    {
        // Wraps forward. With 4 bodies, index 3 goes to 0.
        SelectBody((selectedBodyIdx + 1) % availableBodies.Length);
    }

    private void SelectPrevious()
    {
        int idx = selectedBodyIdx - 1;
        // Wraps backward. With 4 bodies, index 0 goes to 3.
        if (idx < 0)
        {
            idx = availableBodies.Length - 1;
        }

        SelectBody(idx);
    }

    private void Joined(Transform newPlayer)
    {
        this.img.color = this.playerColor;
        SetAlpha(0.21f);

        // Motion is turned off so the player stays on the slot while choosing. PrepareForGame
        // turns it back on.
        newPlayer.GetComponent<Motion>().enabled = false;
        newPlayer.transform.position = new Vector3(rectTransform.position.x, rectTransform.position.y, 0);

        Destroy(newPlayer.Find("Body").gameObject);

        foreach (var body in availableBodies)
        {
            body.transform.parent = newPlayer;
            body.transform.localPosition = Vector3.zero;
            body.GetComponent<SpriteRenderer>().color = playerColor;
        }
        // Index 2 is the default body, so at least three prefabs are needed or this indexes past
        // the array.
        SelectBody(2);

        leftArrow.color = Color.white;
        rightArrow.color = Color.white;

        Controls controls = newPlayer.GetComponent<Controls>();
        // Storing the device here is what starts input handling in Update.
        device = controls.device;
        inputSettings = controls.controllerInput;
        player = newPlayer;

        joinInstruction.SetActive(false);
        readyInstruction.SetActive(true);
        readyState = 1;
    }

    private Vector3 gameStartPosition
    {
        get
        {
            // Each characterIdx maps to a viewport corner, inset 0.1 vertically. For example,
            // index 3 gives viewport (1, 0.9), near the top-right corner. Any index outside 0 to 3
            // throws.
            Vector3 pos = Vector3.zero;
            float offset = 0.1f;

            switch (characterIdx)
            {
                case 0:
                    pos.x = 0;
                    pos.y = 0 + offset;
                    break;

                case 1:
                    pos.x = 1;
                    pos.y = 0 + offset;
                    break;

                case 2:
                    pos.x = 0;
                    pos.y = 1 - offset;
                    break;

                case 3:
                    pos.x = 1;
                    pos.y = 1 - offset;
                    break;

                default:
                    throw new UnityException("Weird character idx " + characterIdx);
            }

            return Camera.main.ViewportToWorldPoint(pos);
        }
    }

    private void PrepareForGame()
    {
        foreach (var body in availableBodies)
        {
            // Only inactive copies are destroyed, so the selected body stays parented under the
            // player. The null test skips copies that are already destroyed.
            if (body != null && !body.activeSelf)
            {
                Destroy(body);
            }
        }

        if (player != null)
        {
            player.GetComponent<Motion>().enabled = true;
            player.transform.position = gameStartPosition;
        }
    }

    private void SetAlpha(float alpha)
    {
        Color c = this.img.color;
        c.a = alpha;
        this.img.color = c;
    }

    // Update is called once per frame
    void Update () {
        if (device != null)
        {
            float xAxisValue = device.GetControl(inputSettings.moveX).Value;
            // With the default dead zone of 0.3, a stick value of 0.5 steps right, and 0.2 falls
            // through to the reset branch below.
            if (xAxisValue > selectionDeadZone)
            {
                if (timeTillRight == float.MaxValue)
                {
                    SelectNext();
                    timeTillRight = bodyChangeRate;
                }
                else
                {
                    // While the stick is held, the countdown repeats the step. With bodyChangeRate
                    // 0.3, the selection advances once immediately and then roughly every 0.3
                    // seconds.
                    timeTillRight -= Time.deltaTime;
                    if (timeTillRight < 0)
                    {
                        SelectNext();
                        timeTillRight = bodyChangeRate;
                    }
                }
            }
            else if (xAxisValue < -selectionDeadZone)
            {
                if (timeTillLeft == float.MaxValue)
                {
                    SelectPrevious();
                    timeTillLeft = bodyChangeRate;
                }
                else
                {
                    timeTillLeft -= Time.deltaTime;
                    if (timeTillLeft < 0)
                    {
                        SelectPrevious();
                        timeTillLeft = bodyChangeRate;
                    }
                }
            }
            else
            {
                // Returning inside the dead zone re-arms both sentinels, so the next push selects
                // immediately again.
                timeTillLeft = float.MaxValue;
                timeTillRight = float.MaxValue;
            }

            // ready is overwritten every frame with WasPressed, so it is true only on the frame of
            // the press.
            ready = device.GetControl(inputSettings.join).WasPressed;

            if (ready)
            {
                if (readyState <= 1)
                {
                    readyState = 2;
                } 
                else
                {
                    // The second press swaps the blinking prompt for static enlarged text and
                    // hides the image and both arrows.
                    readyInstruction.GetComponentInChildren<BlinkingText>().enabled = false;
                    readyInstruction.GetComponentInChildren<Text>().enabled = true;

                    readyInstruction.GetComponentInChildren<Image>().enabled = false;
                    readyInstruction.GetComponentInChildren<Text>().fontSize = 48;
                    leftArrow.enabled = false;
                    rightArrow.enabled = false;

                    if (m_menuSounds != null)
                    {
                        m_menuSounds.Confirm();
                    }
                }
            }
        }
	}
}
