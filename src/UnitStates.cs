/// <summary>
/// The states a unit can be in; only IDLE, value 0, is named.
/// </summary>
public enum UNITSTATE
{
    IDLE
}
