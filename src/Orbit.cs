/*
 * A ring parented to the boss that carries weapons at fixed angles and turns through its Rotate
 * component. The boss sets Owner and Radius before adding weapons, because AddWeapon reads both of
 * them to set ownership and position. State records Active, Idle or Off as set by the state-change
 * methods, and Start begins a random-speed rotation.
 */
using System.Collections.Generic;
using sdk.messaging;
using UnityEngine;
using sdk.messaging.messages;

public class Orbit : MonoBehaviour, IOrbit
{
    public enum State
    {
        Active,
        Idle,
        Off
    }

    private float radius;
    private State state;

    private List<IWeapon> weapons = new List<IWeapon>();

	public float defaultMinRotSpeed = 5.0f;
	public float defaultMaxRotSpeed = 30.0f;

	public float idleRotSpeed = 10.0f;

    private float rageRotSpeed;

    private Rotate rotation;


    void Awake()
    {
        // Fetched in Awake so that the rotation wrappers work even when they are called before
        // Start.
        rotation = GetComponent<Rotate>();

    }

    void Start()
    {
		// The float Range draws a speed between 5 and 30 by default, and the direction is picked
		// at random.
		float rotSpeed = UnityEngine.Random.Range(defaultMinRotSpeed, defaultMaxRotSpeed);
        rotation.StartRotating(rotSpeed);

    }

    void Update()
    {
    }

    public void AddWeapon(GameObject weaponPrefab)
    {
        // The integer Range returns 0 or 1, which gives an angle of 0 or 180.
        float randomAngle = UnityEngine.Random.Range(0, 2) * 180; // 50% 0 or 180
        this.AddWeapon(weaponPrefab, randomAngle);
    }

    public void AddWeapon(GameObject weaponPrefab, float offsetInDegrees)
    {
        var weaponGM = Instantiate(weaponPrefab);

        // Fetch Component
        var weaponComp = weaponGM.GetComponent<IWeapon>();
        if (weaponComp == null)
        {
            // A prefab without an IWeapon component is only logged, and the weapon is not added to
            // the list.
            Debug.LogError("No weapon component found on: " + weaponGM.name);
            return;
        }

        // Set owner of the weapon
        weaponComp.Owner = this.Owner.gameObject;
        this.weapons.Add(weaponComp);

        // The negative angle makes positive offsets go clockwise. An offset of 90 turns (0, r)
        // into (r, 0), and 180 gives (0, -r).
        Quaternion rot = Quaternion.AngleAxis(-offsetInDegrees, new Vector3(0, 0, 1));

        Vector3 localPos = rot * new Vector3(0, this.radius, 0);
        localPos.z = 0;

        weaponGM.transform.parent = this.transform;
        weaponGM.transform.localPosition = localPos;
        // The weapon gets the same rotation as its position, so it points outward from the ring
        // centre.
        weaponGM.transform.localRotation = rot;
    }

    #region Properties


    public State CurState
    {
        get { return state; }
    }

    public float Radius
    {
        get { return radius; }
        set { radius = value; }
    }

    public List<IWeapon> Weapons
    {
        get { return weapons; }
    }

    public GameObject GameObject
    {
        get { return gameObject; }
    }


    public bool IsRotating
    {
        get { return this.rotation.IsRotating; }
    }

	public Boss Owner { get; set; }
	#endregion Properties

    #region Gizmo

    void OnDrawGizmos()
    {
    }

    #endregion Gizmo


    #region Wrapper Functions


    public void StartRotating(float speed, Rotate.RotDirection dir)
    {
        this.rotation.StartRotating(speed, dir);
    }

    public void StopRotating()
    {
        this.rotation.StopRotating();
    }


    public void AssumeAngle(float angle, float speed)
    {
        this.rotation.AssumeAngle(angle, speed);
    }
    #endregion Wrapper Functions


    #region State Change

    public void SetIdle()
    {
        this.state = State.Idle;
        // The idle speed is used with a random direction, chosen through Rotate's single-argument
        // overload.
        this.rotation.StartRotating(this.idleRotSpeed);
    }

    public void SetOff()
    {
        this.state = State.Off;
        this.StopRotating();
    }

    public void SetActive()
    {
        this.state = State.Active;
    }

    public void StartShootingAllWeapons()
    {
        // The orbit is marked Active even if it has no weapons.
        this.state = State.Active;

        foreach (var weapon in weapons)
        {
            weapon.StartShooting();
        }
    }

    public void StopShootingAllWeapons()
    {
        foreach (var weapon in this.weapons)
        {
            weapon.StopShooting();
        }
    }

    public void StartRage()
    {
        // The integer Range gives a speed from 250 to 399.
        rageRotSpeed = UnityEngine.Random.Range(250, 400);
    }

    public void StopRage()
    {
        rageRotSpeed = 0;
    }
    #endregion State Change
}
