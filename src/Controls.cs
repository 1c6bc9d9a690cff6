/*
 * Turns one player's raw input into SendMessage calls on its own object and each direct child,
 * using names such as Move, Aim, StartReviving and MenuPause. FixedUpdate reads the keyboard when
 * no InControl device is assigned and the device otherwise. Update separately polls that device's
 * menu buttons. Move and Aim are sent as Vector2 values every fixed step, while start/stop actions
 * fire only on press and release edges. Shooting skips messaging and calls PlayerKeepsShooting on
 * a child Gun that is found on first use.
 */
using UnityEngine;
using InControl;

[System.Serializable]
public class KeyboardInputSettings
{
    public KeyCode join;
    public KeyCode shoot;

    //Move
    public KeyCode up;
    public KeyCode right;
    public KeyCode down;
    public KeyCode left;

    //Aim
    public KeyCode aimUp = UnityEngine.KeyCode.UpArrow;
    public KeyCode aimDown = UnityEngine.KeyCode.DownArrow;
    public KeyCode aimLeft = UnityEngine.KeyCode.LeftArrow;
    public KeyCode aimRight = UnityEngine.KeyCode.RightArrow;

    //Menu
    public KeyCode menuBack;
}

[System.Serializable]
public class ControllerInputSettings
{
    public InControl.InputControlType menuPause;
    public InControl.InputControlType menuBack;
    public InControl.InputControlType menuConfirm;

    public InControl.InputControlType join;
    public InControl.InputControlType shoot;
    public InControl.InputControlType shoot2;

    public InControl.InputControlType revive;

    public InControl.InputControlType moveX;
    public InControl.InputControlType moveY;
    public InControl.InputControlType aimX;
    public InControl.InputControlType aimY;
}

public class Controls : MonoBehaviour {

    /// <summary>
    /// These are the default keyboard bindings. Because the field is serialized, values set in the
    /// Inspector replace them.
    /// </summary>
    public KeyboardInputSettings keyboardInput = new KeyboardInputSettings
    {
        join = UnityEngine.KeyCode.Q,
        shoot = UnityEngine.KeyCode.Space,
        up = UnityEngine.KeyCode.W,
        right = UnityEngine.KeyCode.D,
        down = UnityEngine.KeyCode.S,
        left = UnityEngine.KeyCode.A,
        menuBack = UnityEngine.KeyCode.Escape,
        aimUp = UnityEngine.KeyCode.UpArrow,
        aimDown = UnityEngine.KeyCode.DownArrow,
        aimLeft = UnityEngine.KeyCode.LeftArrow,
        aimRight = UnityEngine.KeyCode.RightArrow,
    };

    public ControllerInputSettings controllerInput = new ControllerInputSettings
    {
        menuPause = InputControlType.Start,
        menuBack = InputControlType.Action2,
        menuConfirm = InputControlType.Action3,

        join = InputControlType.Start,
        shoot = InputControlType.RightTrigger,
        shoot2 = InputControlType.RightBumper,

        revive = InputControlType.Action1,

        moveX = InputControlType.LeftStickX,
        moveY = InputControlType.LeftStickY,
        aimX = InputControlType.RightStickX,
        aimY = InputControlType.RightStickY
    };

    /// <summary>
    /// When this is null, the object runs in keyboard mode. AssignController sets it from a
    /// connected device.
    /// </summary>
    public InControl.InputDevice device;

    private void SendControlMessage(string message)
    {
        // DontRequireReceiver lets the message pass silently when an object has no method by that
        // name.
        SendMessage(message, SendMessageOptions.DontRequireReceiver);

        // Enumerating a Transform visits only its immediate children, so grandchildren get no
        // message.
        foreach (Transform body in transform)
        {
            body.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SendControlMessage(string message, Vector2 param)
    {
        SendMessage(message, param, SendMessageOptions.DontRequireReceiver);

        foreach (Transform body in transform)
        {
            body.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void CheckKeyboardMove()
    {
        Vector2 direction = new Vector2
        {
            x = (Input.GetKey(keyboardInput.left) ? -1 : 0) + (Input.GetKey(keyboardInput.right) ? 1 : 0),
            y = (Input.GetKey(keyboardInput.down) ? -1 : 0) + (Input.GetKey(keyboardInput.up) ? 1 : 0)
        };
        // Opposite keys cancel out, for example A and D together give x = 0. W and D give (1, 1),
        // which becomes about (0.707, 0.707), so diagonal movement is not faster.
        direction.Normalize();

        // Aim is not normalized, so a diagonal aim vector has length about 1.41.
        Vector2 aimDirection = new Vector2
        {
            x = (Input.GetKey(keyboardInput.aimLeft) ? -1 : 0) + (Input.GetKey(keyboardInput.aimRight) ? 1 : 0),
            y = (Input.GetKey(keyboardInput.aimUp) ? 1 : 0) + (Input.GetKey(keyboardInput.aimDown) ? -1 : 0)
        };

        SendControlMessage("Move", direction);
        SendControlMessage("Aim", aimDirection);
    }

    private void CheckKeyboardStartStopAction(string action, KeyCode key)
    {
        // The shoot key goes to KeyboardShooting, so this path sends no StartShooting or
        // StopShooting message for it.
        if (key == keyboardInput.shoot)
        {
            KeyboardShooting();
        }
        else
        {
            if (Input.GetKeyDown(key))
            {
                SendControlMessage("Start" + action);
            }
            else if (Input.GetKeyUp(key))
            {
                SendControlMessage("Stop" + action);
            }
        }
    }

    Gun gun;
    private void KeyboardShooting()
    {
        // Holding any aim arrow also fires, so aiming with the arrows shoots as well.
        if (Input.GetKey(keyboardInput.shoot) || Input.GetKey(keyboardInput.aimUp) ||
            Input.GetKey(keyboardInput.aimDown) || Input.GetKey(keyboardInput.aimLeft) ||
            Input.GetKey(keyboardInput.aimRight))
        {
            if (gun == null)
            {
                // The frame that finds the Gun does not call PlayerKeepsShooting. Firing starts on
                // the next fixed step that still has a key held.
                gun = GetComponentInChildren<Gun>();
            }
            else
            {
                gun.PlayerKeepsShooting();
            }
        }
    }

    private void CheckKeyboardActions()
    {
        CheckKeyboardStartStopAction("Shooting", keyboardInput.shoot);
    }

    private void CheckKeyboardInput()
    {
        CheckKeyboardMove();
        CheckKeyboardActions();
    }

    private void CheckControllerInput()
    {
        CheckControllerDirections();
        CheckControllerActions();
    }

    private void CheckControllerDirections()
    {
        CheckControllerDirection("Move", controllerInput.moveX, controllerInput.moveY);
        CheckControllerDirection("Aim", controllerInput.aimX, controllerInput.aimY);
    }

    private void CheckControllerActions()
    {

        // The shoot2 test relies on InputControl's conversion to bool, so either trigger keeps the
        // gun firing.
        if (device.GetControl(controllerInput.shoot).IsPressed ||
            device.GetControl(controllerInput.shoot2))
        {
            if (gun == null)
            {
                gun = GetComponentInChildren<Gun>();
            }
            else
            {
                gun.PlayerKeepsShooting();
            }
        }

        CheckControllerStartStopAction("Reviving", controllerInput.revive);
    }

    private void CheckControllerMenuActions(string action, InControl.InputControlType controlType)
    {
        if (device == null)
        {
            return;
        }

        InputControl control = device.GetControl(controlType);
        // WasPressed is true only on the frame the button goes down, which is why this is polled
        // from Update.
        if (control.WasPressed)
        {
            SendControlMessage("Menu" + action);
        }
    }

    private void CheckControllerDirection(string action, InControl.InputControlType xAxisControlType, InControl.InputControlType yAxisControlType)
    {
        InputControl xAxis = device.GetControl(xAxisControlType);
        InputControl yAxis = device.GetControl(yAxisControlType);
        Vector2 direction = new Vector2(xAxis.Value, yAxis.Value);
        // Only vectors longer than 1 are scaled down. Stick (0.9, 0.9) has sqrMagnitude 1.62 and
        // becomes about (0.707, 0.707), while (0.5, 0) keeps its partial tilt.
        if (direction.sqrMagnitude > 1)
        {
            direction.Normalize();
        }

        SendControlMessage(action, direction);
    }

    private void CheckControllerStartStopAction(string action, InControl.InputControlType controlType)
    {
        // The controller helpers call GetControl without a null check, so they rely on
        // FixedUpdate's device test.
        InputControl control = device.GetControl(controlType);
        if (control.WasPressed)
        {
            SendControlMessage("Start" + action);
        }
        else if (control.WasReleased)
        {
            SendControlMessage("Stop" + action);
        }
    }

    private void CheckDebugInput()
    {
        // While LeftAlt is held, Alt+1 grows the boss by 1 and Alt+2 arms the first player's
        // shield with 1000. Both repeat on every fixed step the keys stay down.
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetKey(KeyCode.Alpha1))
            {
                FindObjectOfType<Boss>().Grow(1);
            }
            if (Input.GetKey(KeyCode.Alpha2))
            {
                PlayerManager.Instance.players[0].GetComponent<Shield>().ArmShield(1000);
            }
        }
    }

    /// <summary>
    /// Menu input is read in Update, once per frame, so each press sends one message.
    /// </summary>
    void Update()
    {
        // The names become MenuPause, MenuUnPause and MenuQuitGame, which match the handler names
        // in MenuController.
        CheckControllerMenuActions("Pause", controllerInput.menuPause);
        CheckControllerMenuActions("UnPause", controllerInput.menuBack);
        CheckControllerMenuActions("QuitGame", controllerInput.menuConfirm);
    }

	// Update is called once per frame
	void FixedUpdate () {
        if (device == null)
        {
            CheckKeyboardInput();
        } 
        else
        {
            CheckControllerInput();
        }

        CheckDebugInput();
	}
}
