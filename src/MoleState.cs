// The same values as State, named from the suitcase's side.
public enum MoleState
{
    Idle = 0,
    Playing = 1,
    Loading = 2,
}
