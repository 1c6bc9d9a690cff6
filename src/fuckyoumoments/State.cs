namespace fuckyoumoments
{
    /// <summary>
    /// Whether a moment is running.
    /// </summary>
    public enum State
    {
        Inactive,
        Active
    }
}
