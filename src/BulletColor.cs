/// <summary>
/// NULL is no player colour; 1 to 4 are the player colours ColorMatcher maps to col1 to col4.
/// </summary>
public enum BulletColor
{
    NULL = 0,
    violet = 1,
    cyan = 2,
    orange = 3,
    green = 4
}
