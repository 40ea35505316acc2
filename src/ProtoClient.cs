/*
 * Pushes sent to the client outside any request and reply pair: a refusal that names the command,
 * and a reward's items and pictures, whose types come from commonproto.
 */
using System.Collections.Generic;
using ProtoBuf;
using commonproto;

// Client-wide notifications.
namespace ClientProto
{
    [ProtoContract]
    public class SCErrorNotify_0x0001
    {
        // the refused request's command
        [ProtoMember(1)] public uint cmd;
        // 171 and up: text UI_Error<code>
        [ProtoMember(2)] public uint dwErrorCode;
    }

    [ProtoContract]
    public class SCNotifyRewardItem_0x3310
    {
        [ProtoMember(1)] public List<MoleRewardItem> items = new List<MoleRewardItem>();
        [ProtoMember(2)] public List<MoleRewardPicture> pictures = new List<MoleRewardPicture>();
    }
}
