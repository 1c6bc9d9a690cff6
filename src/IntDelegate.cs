/// <summary>
/// A callback that receives one int and returns nothing to its caller.
/// </summary>
public delegate void IntDelegate(int value);
