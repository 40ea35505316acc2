/*
 * Wire contracts exchanged with the game server, serialized with protobuf-net through
 * SocketProtobufManager. Each class's hex suffix is the command id it travels under in ProtoCMD.
 * CS classes go to the server, while SC and SYNC classes come back, and some ids carry both a
 * request and a reply. ProtoMember numbers are the wire tags, so changing one breaks decoding with
 * the peer, while renaming a field does not.
 */
using System.Collections.Generic;
using ProtoBuf;

// Messages of the game server (town/battle side); field types follow what the client reads and writes.
namespace BattleClientProto
{
    /// <summary>
    /// Carried as the uint ret of SCShop_0x3143, so it is compared only after a cast.
    /// </summary>
    public enum ERR_SHOPPING : uint
    {
        ERR_NONE = 0,
        ERR_GOLD_NOT_ENOUGH = 1,
    }

    [ProtoContract]
    public class CSLogin_0x3000
    {
        [ProtoMember(1)] public string username;
    }

    [ProtoContract]
    public class SCLogin_0x3000
    {
        // 0 = ok
        [ProtoMember(1)] public uint flag;
        [ProtoMember(2)] public uint userid;
        [ProtoMember(3)] public uint gold;
        [ProtoMember(4)] public uint score;
    }

    [ProtoContract]
    public class SCSyncUserInfo_0x3001
    {
        [ProtoMember(1)] public uint gold;
        [ProtoMember(2)] public uint score;
    }

    [ProtoContract]
    public class SCSyncMoleState_0x3002
    {
        /// <summary>
        /// Holds a value of the State enum, sent as uint.
        /// </summary>
        [ProtoMember(1)] public uint state;
    }

    [ProtoContract]
    public class iteminfo
    {
        [ProtoMember(1)] public uint itemid;
        [ProtoMember(2)] public uint count;
    }

    [ProtoContract]
    public class CSGetAllItems_0x3132
    {
        [ProtoMember(1)] public uint userid;
    }

    [ProtoContract]
    public class SCGetAllItems_0x3132
    {
        /// <summary>
        /// Initialized so that a reply with no entries still gives an empty list, not null.
        /// </summary>
        [ProtoMember(1)] public List<iteminfo> items = new List<iteminfo>();
    }

    [ProtoContract]
    public class SCSyncItemCount_0x3133
    {
        [ProtoMember(1)] public uint itemid;
        [ProtoMember(2)] public uint count;
    }

    [ProtoContract]
    public class pictureinfo
    {
        [ProtoMember(1)] public uint uniqueid;
        [ProtoMember(2)] public uint type;
        // nonzero = finished
        [ProtoMember(3)] public uint state;
    }

    [ProtoContract]
    public class CSGetAllPicture_0x3135
    {
        [ProtoMember(1)] public uint userid;
    }

    [ProtoContract]
    public class SCGetAllPicture_0x3135
    {
        [ProtoMember(1)] public List<pictureinfo> pictures = new List<pictureinfo>();
    }

    /// <summary>
    /// Carries the same three fields as one pictureinfo, for a single new picture.
    /// </summary>
    [ProtoContract]
    public class SCAddPictuer_0x3136
    {
        [ProtoMember(1)] public uint uniqueid;
        [ProtoMember(2)] public uint type;
        [ProtoMember(3)] public uint state;
    }

    [ProtoContract]
    public class CSFinishPicture_0x3138
    {
        [ProtoMember(1)] public uint uniqueid;
    }

    /// <summary>
    /// Has no fields, so the command id is the whole request; the reply is SYNCBag_0x3141 on the
    /// same id.
    /// </summary>
    [ProtoContract]
    public class CSGetBag_0x3141
    {
    }

    // Suitcase slots: food, blessing, left prop, right prop (0 = empty)
    [ProtoContract]
    public class SYNCBag_0x3141
    {
        /// <summary>
        /// SuitcaseData.Reset reads these as Food, Blessing, LeftProp and RightProp, in this order.
        /// </summary>
        [ProtoMember(1)] public uint food1;
        [ProtoMember(2)] public uint litem;
        [ProtoMember(3)] public uint nitem1;
        [ProtoMember(4)] public uint nitem2;
    }

    [ProtoContract]
    public class CSSetBag_0x3142
    {
        /// <summary>
        /// Same tags and order as SYNCBag_0x3141, so the slots map one to one.
        /// </summary>
        [ProtoMember(1)] public uint food1;
        [ProtoMember(2)] public uint litem;
        [ProtoMember(3)] public uint nitem1;
        [ProtoMember(4)] public uint nitem2;
    }

    [ProtoContract]
    public class CSShop_0x3143
    {
        [ProtoMember(1)] public uint itemid;
    }

    [ProtoContract]
    public class SCShop_0x3143
    {
        // ERR_SHOPPING
        [ProtoMember(1)] public uint ret;
    }

    [ProtoContract]
    public class CSGetAllShopInfo_0x3144
    {
    }

    [ProtoContract]
    public class shopiteminfo
    {
        [ProtoMember(1)] public uint shopid;
        // bought so far
        [ProtoMember(2)] public uint count;
    }

    [ProtoContract]
    public class SCGetAllShopInfo_0x3144
    {
        [ProtoMember(1)] public List<shopiteminfo> shopinfo = new List<shopiteminfo>();
    }

    // Request and (empty) reply of collecting the beans
    [ProtoContract]
    public class CSColletMoleDou_0x3145
    {
    }

    /// <summary>
    /// Same shape as one shopiteminfo, pushed for a single good.
    /// </summary>
    [ProtoContract]
    public class SCSyncShopCount_0x3148
    {
        [ProtoMember(1)] public uint shopid;
        [ProtoMember(2)] public uint count;
    }

    /// <summary>
    /// These three messages have no fields: the command id alone carries their meaning, and each
    /// packs to an empty payload.
    /// </summary>
    [ProtoContract]
    public class SCHelpGoHome_0x3320
    {
    }

    [ProtoContract]
    public class SCHelpGoDungoen_0x3321
    {
    }

    [ProtoContract]
    public class SCHelpGetRewardItem_0x3322
    {
    }
}
