using BattleClientProto;

/// <summary>
/// The player's id, gold and bean score (the pile in Town).
/// </summary>
public class UserModel : SingletonBase<UserModel>
{
    public uint userId { get; private set; }
    public int gold { get; private set; }
    public int score { get; private set; }

    public void Init()
    {
        SocketProtobufManager.AddCmdListener<SCSyncUserInfo_0x3001>(ProtoCMD.CLIENT_SYNC_USER_INFO, OnSyncUserInfo);
    }

    /// <summary>
    /// Dispatches USER_GOLDCHANGED / USER_MOLEORECHANGED for the values that changed.
    /// </summary>
    public void SetInfo(uint id, int newGold, int newScore)
    {
        userId = id;
        bool goldChanged = gold != newGold;
        bool scoreChanged = score != newScore;
        gold = newGold;
        score = newScore;
        if (goldChanged)
        {
            DispatchEvent(UserEvent.USER_GOLDCHANGED, gold);
        }
        if (scoreChanged)
        {
            DispatchEvent(UserEvent.USER_MOLEORECHANGED, score);
        }
    }

    private void OnSyncUserInfo(object obj)
    {
        var response = obj as SCSyncUserInfo_0x3001;
        SetInfo(userId, (int)response.gold, (int)response.score);
    }
}
