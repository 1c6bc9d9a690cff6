/*
 * Runs the game's sequence of boss cycles. Each BeginNextCycle grows the boss, resets time scale
 * and pitch, subscribes to the Health of every boss shape, and raises FuckYouActive and
 * CycleStarted. Each shape death triggers a short rage and lowers the health bar. When no shapes
 * remain, the state turns to BetweenCycle, slow motion and effects play, CycleEnded and
 * TurretsActive are raised, and the camera may zoom out. Update then waits TIME_BETWEEN_CYCLES
 * before starting the next cycle. The three int arrays list the cycle numbers in which each
 * feature is on, checked by membership.
 */
using System;
using UnityEngine;

public class CycleMaster : MonoBehaviour
{
    private enum State
    {
        Cycle,
        BetweenCycle
    }
    public static event IntDelegate CycleEnded;
    public static event IntDelegate CycleStarted;
    public static event BoolDelegate TurretsActive;
    public static event BoolDelegate FuckYouActive;

    /// <summary>
    /// Number of the running cycle once BeginNextCycle has incremented it; serialized, so the
    /// inspector can set the start value.
    /// </summary>
    [SerializeField]
    private int currentCycle = 1;
    private IBoss boss;
    private State state = State.BetweenCycle;
    private int numShapesAlive;
    private int totalShapes;
    /// <summary>
    /// Time scale and audio pitch during the pause after the boss is cleared; both are reset to 1
    /// at the next cycle.
    /// </summary>
    private float timeScaleOnDeath = 0.51f;
    private float elapsed;

    private const float TIME_BETWEEN_CYCLES = 2;

    private int[] zoomOutCycles = { 6, 7, 9, 11, 12, 13, 15, 17, 19, 20, 21, 22, 23, 24, 25, 27, 29 };
    private int[] fuckYouCycles = { 2, 3, 5, 7, 9, 11, 13, 17, 18, 19, 21, 22, 23, 24, 25, 26, 27, 28, 29 };
    private int[] turretCycles = { 4, 8, 9, 12, 13, 15, 16, 19, 21, 22, 23, 24, 25, 26, 28, 29 };

    private AudioSource creepyLaughter;

    private bool prevRM;
    private bool debug;

    void Awake()
    {
        this.boss = FindObjectOfType<Boss>();
        this.creepyLaughter = GetComponent<AudioSource>();
    }

    void Start()
    {
        PickupSpawner.Instance.ActivateSpawner();

        // The first cycle grows the boss by two orbits; the rule in Update gives later cycles one
        // or two.
        this.BeginNextCycle(2);

        if(FindObjectOfType<MenuSounds>() != null)
        {
            Destroy(FindObjectOfType<MenuSounds>().gameObject);
        }
    }

    private void BeginNextCycle(int numAdditionalOrbits = 1)
    {
        Time.timeScale = 1.0f;
        MasterAudio.Instance.SetPitch(1.0f);
        this.state = State.Cycle;

        boss.Grow(numAdditionalOrbits);
        boss.EnterNormalState();

        // Runs after Grow, so shapes added by the growth are counted and subscribed.
        this.RegisterHealthEvents();

        sdk.messaging.MessagingSystem.Instance.SendMsg(sdk.messaging.MessageType.NEXT_WAVE.ToString(), new sdk.messaging.messages.GenericMsg(string.Empty));

        if (FuckYouActive != null)
        {
            // Checked before currentCycle is incremented, so it uses the number of the cycle just
            // finished: from 1 this looks up 1 (off) and cycle 2 starts; the next call looks up 2
            // (on) for cycle 3.
            FuckYouActive(Array.IndexOf<int>(this.fuckYouCycles, this.currentCycle) > -1);
        }

        this.currentCycle++;
        if (CycleStarted != null)
            CycleStarted(this.currentCycle);
    }

    private void RegisterHealthEvents()
    {
        this.numShapesAlive = 0;
        this.totalShapes = 0;

        foreach (var x in boss.ExoShape.Shapes)
        {
            x.GetComponent<Health>().OnHit += this.OnHit;
            x.GetComponent<Health>().OnDeath += this.OnDeath;
            this.numShapesAlive++;
            this.totalShapes++;
        }
    }

    private void OnHit(Health sender, float dmg)
    {
    }

    private void OnDeath(Health sender)
    {
        // Unsubscribing makes each shape count once, even if its Health raises OnDeath again.
        sender.OnHit -= this.OnHit;
        sender.OnDeath -= this.OnDeath;

        boss.BeginRage(0.3f);
        // Invoke runs on scaled time, so under the death slow motion the delay is longer in real
        // time.
        Invoke("StopRage", 1.5f);

        this.numShapesAlive--;

        // The float cast avoids integer division; 3 of 4 shapes left gives 75.
        var health = ((float)this.numShapesAlive / this.totalShapes) * 100;
        HealthbarScript.Instance.setHealth(health);

        if (this.numShapesAlive <= 0)
        {
            GameObject boss = (this.boss as MonoBehaviour).gameObject;

            state = State.BetweenCycle;

            // Centres the viewport position on the screen middle and negates it, so a boss at
            // viewport x 0.7 gives -0.2.
            Vector3 viewPos = (Camera.main.WorldToViewportPoint(boss.transform.position) - new Vector3(0.5f, 0.5f, 0.0f)) * -1.0f;
            ShockWave.Instance.InitiateBigShockWave(viewPos);
            ParticleManager.Instance().CycleEnd(boss.transform.position);
            this.creepyLaughter.Play();

            Time.timeScale = timeScaleOnDeath;
            MasterAudio.Instance.SetPitchByFunction(timeScaleOnDeath);

            EndOfCycle();
            ZoomOut();
            boss.GetComponent<Levitate>().ResetMovement();
        }
    }

    private void EndOfCycle()
    {
        if (CycleEnded != null)
        {
            CycleEnded(this.currentCycle);
        }

        if (TurretsActive != null)
        {
            TurretsActive(Array.IndexOf<int>(this.turretCycles, this.currentCycle) > -1);
        }
    }

    private void ZoomOut()
    {
        if (Array.IndexOf<int>(this.zoomOutCycles, this.currentCycle) > -1)
        {
            // Each zoom adds two units to the view height; AsteroidRain recomputes its row at the
            // next CycleStarted.
            Camera.main.orthographicSize++;
            GameObject.Find("AutoReviver").transform.Translate(-1, 0, 0);
        }


    }

    private void StopRage()
    {
        boss.StopRage();
        boss.EnterNormalState();
    }

    void Update()
    {
        if (debug)
        {
            // Acts when the right button is released, by comparing with the previous frame's
            // state.
            bool rm = Input.GetMouseButton(1);
            if (prevRM == true && rm == false)
            {
                foreach (var x in boss.ExoShape.Shapes)
                {
                    x.GetComponent<Health>().Hit(100000, null);
                }
            }
            prevRM = rm;
        }

        if (this.state == State.BetweenCycle)
        {
            // Counts scaled time while the pause runs at timeScaleOnDeath, so at 0.51 the 2
            // seconds take about 3.9 real seconds.
            this.elapsed += Time.deltaTime;

            if (this.elapsed > TIME_BETWEEN_CYCLES)
            {
                this.elapsed = 0;

                // currentCycle here is the number of the cycle just ended; after these cycles the
                // boss grows by two orbits.
                if (this.currentCycle == 10 || this.currentCycle == 12 || this.currentCycle == 14 || this.currentCycle == 16 || this.currentCycle == 19)
                    this.BeginNextCycle(2);
                else
                    this.BeginNextCycle();
            }
        }
    }
}
