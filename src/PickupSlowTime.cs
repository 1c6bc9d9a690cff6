/*
 * Slows the game while a slow-time pickup is active. Picking it up broadcasts START_SLOWTIME.
 * Update then eases Time.timeScale from 1 down to 0.5 over the first fadeTime seconds, and back
 * toward 1 over the last fadeTime seconds. The time-out restores scale 1 and audio pitch 1 and
 * broadcasts STOP_SLOWTIME. Only the instance that PickupSpawner records as the most recent pickup
 * of this name fades or restores time, so overlapping slow-time pickups do not fight over the
 * scale.
 */
using System;

public class PickupSlowTime : Pickup
{
    private static int lastPickupId;
    
    private float effectDurationMax;
    public float timeScale = 0.5f;
    private float fadeTime = 0.3f;

    protected override void OnPickup(UnityEngine.GameObject receiver)
    {
        lastPickupId = gameObject.GetInstanceID();
        // Keeps effectDuration's value at pickup time; both fade windows below are measured
        // against it.
        effectDurationMax = effectDuration;
        sdk.messaging.MessagingSystem.Instance.SendMsg(
            sdk.messaging.MessageType.START_SLOWTIME.ToString(), 
            new sdk.messaging.messages.GenericMsg(String.Empty));
    }

    protected override void OnTimeOut(UnityEngine.GameObject receiver)
    {
        if (PickupSpawner.Instance.IsMostRecentGlobalPickup(gameObject))
        {
            UnityEngine.Time.timeScale = 1;
            MasterAudio.Instance.SetPitch(1);
            sdk.messaging.MessagingSystem.Instance.SendMsg(
                sdk.messaging.MessageType.STOP_SLOWTIME.ToString(), 
                new sdk.messaging.messages.GenericMsg(String.Empty));
        }
    }

    public override void Update()
    {
        base.Update();
        if (Activated && PickupSpawner.Instance.IsMostRecentGlobalPickup(gameObject))
        {
            UpdateTimeFading();
        }
    }

    private void UpdateTimeFading()
    {
        float progress = 0;
        // Example with effectDurationMax 5 and fadeTime 0.3: effectDuration 4.85 gives progress
        // 0.5 and a target scale of 0.75. In the second branch, effectDuration 0.15 also gives
        // progress 0.5 and 0.75.
        if (effectDuration > effectDurationMax - fadeTime)
        {
            progress = (effectDurationMax - effectDuration) / fadeTime;
            SetTimeScaleFading(progress, true);
        }

        if (effectDuration < fadeTime)
        {
            progress = effectDuration / fadeTime;
            SetTimeScaleFading(progress, false);
        }
    }

    private void SetTimeScaleFading(float progress, bool slowing)
    {
        float targetTimeScale = UnityEngine.Mathf.Lerp(1, 0.5f, progress);

        // Mathf.Lerp clamps progress to 0..1. While slowing, the scale only moves down, and
        // otherwise only up, so a target in the other direction is ignored.
        bool changeTimeScale =
            (slowing && targetTimeScale < UnityEngine.Time.timeScale)
            || (!slowing && targetTimeScale > UnityEngine.Time.timeScale);
        
        if (changeTimeScale)
        {
            UnityEngine.Time.timeScale = targetTimeScale;
            MasterAudio.Instance.SetPitchByFunction(UnityEngine.Time.timeScale);
        }
    }
}
