// Mole state as the server sends it: at home, away, back with a reward.
public enum State : uint
{
    NONE = 0,
    GO_HOME = 1,
    FINISH = 2,
}
