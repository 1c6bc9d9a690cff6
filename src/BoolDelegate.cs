/// <summary>
/// A callback that receives one bool and returns nothing to its caller.
/// </summary>
public delegate void BoolDelegate(bool value);
