/*
 * When the component starts, it gives the connected InControl device at desiredControllerIdx to
 * the sibling Controls component and then removes itself. An index at or past the connected device
 * count throws instead.
 */
using UnityEngine;
using InControl;

public class AssignController : MonoBehaviour {

    public int desiredControllerIdx;

	// Use this for initialization
	void Start () {
        if (desiredControllerIdx >= InputManager.Devices.Count)
        {
            throw new UnityException("Cannot assign controller with idx " + desiredControllerIdx + " because no controller with that idx is connected");
        }
        InputDevice assignedDevice = InputManager.Devices[desiredControllerIdx];
        Controls controls = GetComponent<Controls>();
        controls.device = assignedDevice;

        Destroy(this);
	}
}
