/// <summary>
/// Event name that MoleModel dispatches, with the new state as payload, whenever its state is set.
/// </summary>
public static class MoleEvent
{
    public const string MOLE_STATE_CHANGED = "MOLE_STATE_CHANGED";
}
