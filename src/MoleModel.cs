using BattleClientProto;

/// <summary>
/// The mole's travel state (State / MoleState values), synced by the server.
/// </summary>
public class MoleModel : SingletonBase<MoleModel>
{
    public uint state { get; private set; }

    public void Init()
    {
        SocketProtobufManager.AddCmdListener<SCSyncMoleState_0x3002>(ProtoCMD.CLIENT_SYNC_MOLE_STATE, OnSyncMoleState);
    }

    public void SetState(uint newState)
    {
        state = newState;
        DispatchEvent(MoleEvent.MOLE_STATE_CHANGED, state);
    }

    private void OnSyncMoleState(object obj)
    {
        SetState((obj as SCSyncMoleState_0x3002).state);
    }
}
