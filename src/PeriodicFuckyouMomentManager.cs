/*
 * Schedules the child IFuckyouMoment components. A three-state machine leaves Off for Charging
 * when CycleMaster raises FuckYouActive(true). It then counts down a random charge time, activates
 * the next moment from the provider, keeps it for momentDuration seconds, stops it and charges
 * again. FuckYouActive(false) and every CycleEnded stop everything, and CycleEnded also narrows
 * the charge range at certain cycles. Each activation and stop sends a begin or end message with
 * the moment's Type.
 */
using fuckyoumoments;
using sdk.messaging;
using sdk.messaging.messages;
using Sdk.Misc;
using UnityEngine;

public class PeriodicFuckyouMomentManager : MonoBehaviour
{
    private enum State
    {
        Charging,
        MomentActive,
        Off
    }

    private RandomAlternatingProvider<IFuckyouMoment> momentProvider;
    private State state = State.Off;
    private IFuckyouMoment currentMoment;
    /// <summary>
    /// Charge bounds in seconds; both start at 5, so early waits are fixed until OnCycleEnded
    /// changes them.
    /// </summary>
    public float minChargeTime = 5;
    public float maxChargeTime = 5;
    public float momentDuration = 10;

    private float timeUntillNextMoment;
    private float momentElapsed;

    void Awake()
    {
        this.momentProvider = new RandomAlternatingProvider<IFuckyouMoment>(this.gameObject.GetComponentsInChildren<IFuckyouMoment>());

        this.timeUntillNextMoment = Random.Range(this.minChargeTime, this.maxChargeTime);
    }

    void Start()
    {
        CycleMaster.FuckYouActive += this.OnFuckYouActive;
        CycleMaster.CycleEnded += this.OnCycleEnded;
    }

    void OnDestroy()
    {
        CycleMaster.FuckYouActive -= this.OnFuckYouActive;
        CycleMaster.CycleEnded -= this.OnCycleEnded;
    }

    private void OnCycleEnded(int cycle)
    {
        // Ends any moment at cycle end; FuckYouActive at the next BeginNextCycle decides whether
        // charging resumes.
        this.Stop();

        // Ranges persist: after cycle 2 ends charges take 20 to 45 seconds, after 4 they take 13
        // to 37, after 7 they take 11 to 29, and from 17 on 7 to 23.
        if (cycle == 2)
        {
            this.minChargeTime = 20;
            this.maxChargeTime = 45;
        }
        else if (cycle == 4)
        {
            this.minChargeTime = 13;
            this.maxChargeTime = 37;
        }
        else if (cycle == 7)
        {
            this.minChargeTime = 11;
            this.maxChargeTime = 29;
        }
        else if (cycle >= 17)
        {
            this.minChargeTime = 7;
            this.maxChargeTime = 23;
        }
    }

    private void OnFuckYouActive(bool activate)
    {
        if (activate)
        {
            this.Activate();
        }
        else
        {
            this.Stop();
        }
    }

    void Update()
    {
        switch (this.state)
        {
            case State.Charging:
                this.timeUntillNextMoment -= Time.deltaTime;
                if (this.timeUntillNextMoment <= 0)
                {
                    this.ActivateRandomMoment();
                }
                break;

            case State.MomentActive:
                this.momentElapsed += Time.deltaTime;
                // After momentDuration, 10 seconds by default, the moment stops and a new random
                // charge begins.
                if (this.momentElapsed >= this.momentDuration)
                {
                    this.StopCurrentlyActivatedMoment();
                    this.StartCharging();
                }
                break;

            case State.Off:
                break;
        }
    }

    private void ActivateRandomMoment()
    {
        if (this.currentMoment != null)
        {
            Debug.LogWarning("Trying to activate a fuckyou-moment while another one is still activated - shouldn't happen.");
        }

        this.currentMoment = this.momentProvider.Next;
        this.currentMoment.Activate();

        MessagingSystem.Instance.SendMsg(MessageType.FUCK_YOU_MOMENT_BEGIN.ToString(), new FuckYouMomentMsg(this.currentMoment.Type));

        this.state = State.MomentActive;
        this.momentElapsed = 0;
    }

    private void StopCurrentlyActivatedMoment()
    {
        if (this.currentMoment != null)
        {
            this.currentMoment.Stop();
            MessagingSystem.Instance.SendMsg(MessageType.FUCK_YOU_MOMENT_END.ToString(), new FuckYouMomentMsg(this.currentMoment.Type));
            // Clearing currentMoment makes a second Stop do nothing and avoids the warning in
            // ActivateRandomMoment.
            this.currentMoment = null;
        }
    }

    private void StartCharging()
    {
        this.state = State.Charging;

        this.timeUntillNextMoment = Random.Range(this.minChargeTime, this.maxChargeTime);
    }

    public void Activate()
    {
        // Restarts the countdown with a fresh random time on every call.
        this.StartCharging();
    }

    public void Stop()
    {
        this.state = State.Off;
        this.StopCurrentlyActivatedMoment();
    }
}
