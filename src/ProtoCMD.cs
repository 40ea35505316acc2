// Command ids: the hex suffix of the message names.
public static class ProtoCMD
{
    /// <summary>
    /// Paired with SCErrorNotify_0x0001, whose cmd field names the refused request's command.
    /// </summary>
    public const ushort CLIENT_ERROR_NOTIFY_CMD = 0x0001;
    public const ushort CLIENT_LOGIN = 0x3000;
    /// <summary>
    /// Pushed without a request; UserModel listens on it for gold and score.
    /// </summary>
    public const ushort CLIENT_SYNC_USER_INFO = 0x3001;
    public const ushort CLIENT_SYNC_MOLE_STATE = 0x3002;
    public const ushort CLIENT_GET_ALL_ITEMS = 0x3132;
    public const ushort CLIENT_UPDATE_ITEM = 0x3133;
    public const ushort CLIENT_GET_ALL_PICTURE = 0x3135;
    public const ushort CLIENT_ADD_PICTURE = 0x3136;
    public const ushort CLIENT_FINISH_PICTURE = 0x3138;
    /// <summary>
    /// Shared by CSGetBag_0x3141 and SYNCBag_0x3141, so the bag request and its reply travel under
    /// one id.
    /// </summary>
    public const ushort CLIENT_GET_BAG_INFO = 0x3141;
    public const ushort CLIENT_SET_BAG_INFO = 0x3142;
    public const ushort CLINET_SHOP_CMD = 0x3143;
    public const ushort CLIENT_GET_SHOP_INFO_CMD = 0x3144;
    public const ushort CLIENT_COLLECT_MOLE_DOU_CMD = 0x3145;
    public const ushort CLIENT_SYCN_SHOP_CMD = 0x3148;
    public const ushort CLIENT_NOTIFY_REWARD_INFO = 0x3310;
    public const ushort CLIENT_HELP_GO_HOME = 0x3320;
    public const ushort CLIENT_HELP_GO_DUNGEON = 0x3321;
    public const ushort CLIENT_HELP_REWARD_ITEM = 0x3322;
}
