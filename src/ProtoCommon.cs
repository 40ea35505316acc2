using ProtoBuf;

namespace commonproto
{
    [ProtoContract]
    public class MoleRewardItem
    {
        [ProtoMember(1)] public uint itemid;
        [ProtoMember(2)] public uint count;
    }

    // picid: uniqueid of a picture pushed with SCAddPictuer_0x3136
    [ProtoContract]
    public class MoleRewardPicture
    {
        [ProtoMember(1)] public uint picid;
    }
}
