using BattleClientProto;

/// <summary>
/// Logs in after connecting; the reply fills UserModel and is dispatched as
/// "loginSuccess_TownServer" (EventObj = SCLogin_0x3000, flag 0 = ok).
/// </summary>
public class LoginModel : SingletonBase<LoginModel>
{
    public const string LOGIN_SUCCESS_TOWN_SERVER = "loginSuccess_TownServer";

    public void Init()
    {
        SocketProtobufManager.AddCmdListener<SCLogin_0x3000>(ProtoCMD.CLIENT_LOGIN, OnLogin);
    }

    public void Login()
    {
        var msg = new CSLogin_0x3000();
        msg.username = "player";
        SocketProtobufManager.Send(ProtoCMD.CLIENT_LOGIN, msg);
    }

    private void OnLogin(object obj)
    {
        var response = obj as SCLogin_0x3000;
        if (response.flag == 0)
        {
            UserModel.Ins.SetInfo(response.userid, (int)response.gold, (int)response.score);
        }
        UnityEngine.Debug.Log("login flag:" + response.flag + " userid:" + response.userid);
        DispatchEvent(LOGIN_SUCCESS_TOWN_SERVER, response);
    }
}
