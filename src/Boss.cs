/*
 * Runs the boss's attack pattern as a graph of states, and manages its rings of weapons. During
 * Awake the BossStateConfigurator builds the attack states and passes them to
 * SetAllPossibleStates, which attaches each one under a root Wait node. While status is Default,
 * Update steps the current state. When that state finishes, Update picks a random follow-up or
 * falls back to the root. ForbidState and AllowAllStates detach and reattach branches of the root,
 * and branches that lead into SpawnTurret stay detached unless CycleMaster reports that turrets
 * are active. Grow and BeginRage pause the state machine until EnterNormalState restarts it from
 * the root.
 */
using System;
using System.Collections.Generic;
using sdk.messaging.messages;
using UnityEngine;

public class Boss : MonoBehaviour, IBoss
{
	private bool prevRMouse;

	public List<GameObject> weaponPrefabs;
	public GameObject turretPrefab;
    private IExoShape exoShape;

    /// <summary>
    /// Set to null by StopCurrentState, and used only while status is Default, so the null never
    /// reaches UpdateStates.
    /// </summary>
    private IState curState;
    /// <summary>
    /// The root node: its follow-up list is the pool of top-level states that can currently be
    /// picked, and ForbidState and AllowAllStates edit that list directly.
    /// </summary>
    private IState godState;

    public GameObject orbitPrefab;

    public const float DEFAULT_ROT_SPEED = 5;
    private Rotate rotation;
    private BossStateConfigurator stateConfigurator;
    private Status status;

    private enum Status
    {
		Setup,
        Default,
		Rage,
		Grow
	}

    private List<IOrbit> orbits = new List<IOrbit>();

    /// <summary>
    /// Every registered state, whether forbidden or not, so OnTurretsActive can scan all of them
    /// again.
    /// </summary>
    private List<IState> allStates = new List<IState>(); 
    /// <summary>
    /// States currently detached from the root, kept so that AllowAllStates can reattach them.
    /// </summary>
    private List<IState> forbiddenStates = new List<IState>(); 

    public float angleOffset = 90f;


    public IExoShape ExoShape
    {
        get { return exoShape; }
    }


    private int NumOrbits
    {
        get { return orbits.Count; }
    }

    public List<IOrbit> Orbits
    {
        get { return orbits; }
    }


    void Awake()
    {
        exoShape = transform.FindChild("Mi").GetComponent<IExoShape>();
        rotation = GetComponent<Rotate>();
        this.status = Status.Setup;

        // The constructor calls back into SetAllPossibleStates, so godState and allStates are
        // already filled before Start or any TurretsActive event uses them.
        this.stateConfigurator = new BossStateConfigurator(this);

        // A static event, so the handler is removed in OnDestroy to stop a destroyed boss from
        // receiving calls.
        CycleMaster.TurretsActive += OnTurretsActive;
    }

    void Start()
    {
        this.stateConfigurator.RegisterMsgListeners();

        var players = FindObjectsOfType<Revivor>();
        foreach (var player in players)
        {
            PlayerManager.Instance.RegisterPlayer(player.GetComponent<Health>());
        }
        AutoReviver.Instance.Initialize(players.Length);

        // The boss starts with turret-spawning branches forbidden until turrets are reported
        // active.
        this.OnTurretsActive(false);


    }

    void OnDestroy()
    {
        CycleMaster.TurretsActive -= OnTurretsActive;
    }

    private void OnTurretsActive(bool activate)
    {
        if (activate)
        {
            this.AllowAllStates();
        } 
        else
        {
            // All states are restored first, so each forbidden state is back under the root and
            // RemoveFollowUpState can succeed again; this keeps forbiddenStates free of stale
            // entries.
            this.AllowAllStates();

            foreach (var state in this.allStates)
            {
                // Only the first follow-up is tested, so a state that reaches SpawnTurret later in
                // its chain stays allowed.
                if (state.FollowUpStates.Count > 0 && state.FollowUpStates[0] is SpawnTurret)
                {
                    this.ForbidState(state);
                }
            }
        }
    }

    private void InitStartState()
    {
        this.curState.Prepare();
        this.curState.Enter();
    }

    private void ConfigureStates()
    {
    }

    public void SetAllPossibleStates(List<IState> states)
    {
        // Each call creates a fresh root, and curState points at it, so the first Prepare and
        // Enter run on this root.
        godState = new Wait(this, 0);
        curState = godState;

        foreach (var state in states)
        {
            godState.Next(state);
            allStates.Add(state);

        }
    }

    public void ForbidState(IState state)
    {
        // God state is the same as beginning node
        bool removed = godState.RemoveFollowUpState(state);
        // Only states that were really removed are recorded, so forbidding the same state twice
        // does not duplicate it in forbiddenStates.
        if (removed)
        {
            this.forbiddenStates.Add(state);
        }
    }

    public void AllowAllStates()
    {
        foreach (var state in this.forbiddenStates)
        {
            godState.Next(state);
        }

        this.forbiddenStates.Clear();
    }

    void Update()
    {
        bool rMouse = Input.GetMouseButton(1);

        prevRMouse = rMouse;

        // Setup, Grow and Rage leave the state machine paused; EnterNormalState is the only place
        // that sets Default.
        if (status == Status.Default)
        {
            UpdateStates();
        }
        else if (status == Status.Grow)
        {

        } 
        else if (status == Status.Rage)
        {
        }
        
    }

    private void UpdateStates()
    {
        curState.Update(Time.deltaTime);

        if (curState.IsFinished)
        {
            curState.Exit();
            // Rotation is stopped between states, so rotation started by one state does not carry
            // into the next.
            this.StopRotating();

            List<IState> followUps = curState.FollowUpStates;

            // Revert back to God state if we have no follow up states
            if (followUps.Count == 0)
            {
                curState = godState;
            }
            else
            {
                // The integer Range excludes its maximum, so with 3 follow-ups the index is 0, 1
                // or 2, each equally likely.
                curState = followUps[UnityEngine.Random.Range(0, followUps.Count)];
            }

            // Prepare is called before Enter, matching InitStartState.
            curState.Prepare();
            curState.Enter();

        }
    }

    public void AddNewOrbit()
    {

		// Orbit 
		GameObject orbitInstance = Instantiate(orbitPrefab);
		orbitInstance.transform.parent = transform;
		// The orbit is centred on the boss so that its rotation circles the body.
		orbitInstance.transform.localPosition = new Vector3(0, 0, 0);
		Orbit orbit = orbitInstance.GetComponent<Orbit>();
        this.orbits.Add(orbit);

		// Owner must be set before AddWeapon, because Orbit.AddWeapon reads Owner.gameObject.
		orbit.Owner = this;

		// Select a weapon type
		GameObject weaponType = weaponPrefabs[UnityEngine.Random.Range(0, weaponPrefabs.Count)];

		// The radius is computed after the orbit is added to the list. The first orbit therefore
		// gets 0.3 + 0.61 = 0.91 and the second gets 1.52.
		orbit.Radius = 0.3f + (orbits.Count * 0.61f);

        // Two copies of the same randomly chosen weapon are placed on opposite sides of the ring.
        orbit.AddWeapon(weaponType, 0);
        orbit.AddWeapon(weaponType, 180);

        // Also extend core for weapons to fit
        var orbitSprite = orbitInstance.transform.Find("OrbitSprite");
        orbitSprite.localScale = new Vector3(orbit.Radius, orbit.Radius, 1);
    }

    #region GIZMO_DEBUG


    void OnDrawGizmos()
    {
    }
    #endregion

    #region Wrapper Functions

    public void StartRotating(float speed)
    {
        this.rotation.StartRotating(speed);
    }

    public void StartRotating(float speed, Rotate.RotDirection direction)
    {
        this.rotation.StartRotating(speed, direction);
    }

    private void StopRotating()
    {
        this.rotation.StopRotating();
    }

	public void StartRotatingAllOrbitsWithDifferentSpeeds(float minSpeed = 90.0f, float maxSpeed = 360.0f)
	{
		foreach (IOrbit item in Orbits)
		{
			// Each orbit draws its own speed within [minSpeed, maxSpeed] and its own direction.
			item.StartRotating(UnityEngine.Random.Range(minSpeed, maxSpeed), Helpers.RandomRotDirection());
		}
    }

	public void StopRotatingAllOrbits()
	{
		foreach (IOrbit item in Orbits)
		{
			item.StopRotating();
		}
    }
    #endregion

	private void StopCurrentState()
	{
		// The null check lets BeginRage, Grow and EnterNormalState follow one another without
		// calling Exit twice on the same state.
		if (curState != null)
		{
			curState.Exit();
			curState = null;
		}
	}

	public void BeginRage(float intensity)
	{
		status = Status.Rage;
		StopCurrentState();

		exoShape.startRage(intensity);


    }

    public void StopRage()
    {
        // Status is unchanged here and stays Rage until Grow or EnterNormalState sets another
        // value.
        exoShape.stopRage();
    }

    #region Grow
    // Grow exoShape and add orbit
    public void Grow(int numAdditionalOrbits = 1)
	{
		status = Status.Grow;
		StopCurrentState();

		// With one extra orbit the body radius grows by 0.5 + 0.135 = 0.635; with two it grows by
		// 0.77.
		float growSize = numAdditionalOrbits * 0.135f;
		exoShape.BodyRadius += 0.5f + growSize;
		// Initialize rebuilds the shape ring to match the new radius.
		exoShape.Initialize();

		for (int i = 0; i < numAdditionalOrbits; i++)
		{
			AddNewOrbit();
		}
	}

	public void EnterNormalState()
	{
		status = Status.Default;

		// The state machine always restarts from the root rather than resuming the state that was
		// stopped.
		curState = godState;

		InitStartState();
	}
	#endregion

}

/// <summary>
/// Builds the boss's full list of attack states when constructed, and hooks the boss into the
/// messaging system.
/// </summary>
public class BossStateConfigurator
{
    private IBoss boss;

    public BossStateConfigurator(IBoss boss)
    {
        this.boss = boss;
        this.SetAllStates();
    }

    public void RegisterMsgListeners()
    {
        // The listener is keyed by the message type's name, and the handler checks the concrete
        // type before casting.
        sdk.messaging.MessagingSystem.Instance.Register(sdk.messaging.MessageType.FUCK_YOU_MOMENT_BEGIN.ToString(),
            m =>
            {
                if (m is sdk.messaging.messages.FuckYouMomentMsg)
                {
                    FuckYouMomentMsg msg = (FuckYouMomentMsg) m;
                    this.ForbidStatesForFuckYouMoment(msg.FuckyouType);
                }
            });
    }

    private void SetAllStates()
    {
        List<IState> allStates = new List<IState>();

        allStates.Add(SequenceFactory.CreateSpiralSequence(boss));
		allStates.Add(SequenceFactory.CreateRandomShotsSequence(boss));
		allStates.Add(SequenceFactory.CreateShootOnceWithAll(boss));
        allStates.Add(SequenceFactory.CreateChaoticSequence(boss));
        allStates.Add(SequenceFactory.CreateStartStopSequence(boss));
        allStates.Add(SequenceFactory.CreateLeftRightSequence(boss));
        allStates.Add(SequenceFactory.CreateRotateBody(boss));
        // RotateBody is added twice, so the list holds two separate instances of it.
        allStates.Add(SequenceFactory.CreateRotateBody(boss));
        allStates.Add(SequenceFactory.CreateTurretSpawnState(boss, 2));

        boss.SetAllPossibleStates(allStates);
    }

    private void ForbidStatesForFuckYouMoment(fuckyoumoments.FuckyouType momentType)
    {
        switch (momentType)
        {
                case fuckyoumoments.FuckyouType.TurretSpawn:
                    // No need to forbid states for turret spawns
                    break;
        }
    }

}
