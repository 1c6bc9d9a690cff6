namespace fuckyoumoments
{
    /// <summary>
    /// A timed disruptive event that PeriodicFuckyouMomentManager switches on and off.
    /// </summary>
    public interface IFuckyouMoment
    {
        FuckyouType Type { get; }

        void Activate();

        void Stop();
    }
}
