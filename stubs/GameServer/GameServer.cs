// Stand-in of the game server: one player in memory, answering the client's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BattleClientProto;
using ClientProto;
using commonproto;

namespace GameServerStub
{
    public class GameServer
    {
        public const uint ERR_INVALID = 171, ERR_NO_SCORE = 172, ERR_SOLD_OUT = 173, ERR_NOT_HELD = 174, ERR_MOLE_STATE = 175;

        static readonly Dictionary<ushort, Type> Requests = new Dictionary<ushort, Type>
        {
            { ProtoCMD.CLIENT_LOGIN, typeof(CSLogin_0x3000) },
            { ProtoCMD.CLIENT_GET_ALL_ITEMS, typeof(CSGetAllItems_0x3132) },
            { ProtoCMD.CLIENT_GET_ALL_PICTURE, typeof(CSGetAllPicture_0x3135) },
            { ProtoCMD.CLIENT_FINISH_PICTURE, typeof(CSFinishPicture_0x3138) },
            { ProtoCMD.CLIENT_GET_BAG_INFO, typeof(CSGetBag_0x3141) },
            { ProtoCMD.CLIENT_SET_BAG_INFO, typeof(CSSetBag_0x3142) },
            { ProtoCMD.CLINET_SHOP_CMD, typeof(CSShop_0x3143) },
            { ProtoCMD.CLIENT_GET_SHOP_INFO_CMD, typeof(CSGetAllShopInfo_0x3144) },
            { ProtoCMD.CLIENT_COLLECT_MOLE_DOU_CMD, typeof(CSColletMoleDou_0x3145) },
            { ProtoCMD.CLIENT_HELP_GO_HOME, typeof(SCHelpGoHome_0x3320) },
            { ProtoCMD.CLIENT_HELP_GO_DUNGEON, typeof(SCHelpGoDungoen_0x3321) },
            { ProtoCMD.CLIENT_HELP_REWARD_ITEM, typeof(SCHelpGetRewardItem_0x3322) },
        };

        readonly string _playerFile;
        readonly object _lock = new object();
        TcpListener _listener;
        TcpClient _client;
        Stream _out;

        uint _userId, _gold, _score, _mole, _nextPicId;
        SortedDictionary<uint, uint> _items = new SortedDictionary<uint, uint>();
        Dictionary<uint, uint> _bought = new Dictionary<uint, uint>();
        List<pictureinfo> _pictures = new List<pictureinfo>();
        SYNCBag_0x3141 _bag = new SYNCBag_0x3141();
        int _rewardTurn;

        public GameServer(string playerFile = null)
        {
            _playerFile = playerFile ?? Path.Combine(AppContext.BaseDirectory, "player.txt");
        }

        /// <summary>
        /// Loads the player and listens on a loopback host (default 127.0.0.1); port 0 = any free
        /// port. Returns the bound port.
        /// </summary>
        public int Start(int port, string host = null)
        {
            Load();
            // tables read once here, before any connection thread uses them
            ItemConfig.GetDefList();
            ShopConfig.GetDefList();
            PictureConfig.GetAllTypeIDs();
            var address = string.IsNullOrEmpty(host) || host == "localhost" ? IPAddress.Loopback : IPAddress.Parse(host);
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("loopback only: " + host);
            }
            _listener = new TcpListener(address, port);
            _listener.Start();
            int bound = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            Log("listening on " + address + ":" + bound);
            return bound;
        }

        public void Stop()
        {
            _listener?.Stop();
            lock (_lock)
            {
                _client?.Close();
                _client = null;
            }
        }

        void Load()
        {
            foreach (var line in File.ReadAllLines(_playerFile))
            {
                var t = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length < 2 || t[0].StartsWith("#"))
                {
                    continue;
                }
                var v = t.Skip(1).Select(uint.Parse).ToArray();
                switch (t[0])
                {
                    case "userid": _userId = v[0]; break;
                    case "gold": _gold = v[0]; break;
                    case "score": _score = v[0]; break;
                    case "mole": _mole = v[0]; break;
                    case "item": _items[v[0]] = v[1]; break;
                    case "picture": _pictures.Add(new pictureinfo { uniqueid = v[0], type = v[1], state = v[2] }); break;
                    case "suitcase": _bag = new SYNCBag_0x3141 { food1 = v[0], litem = v[1], nitem1 = v[2], nitem2 = v[3] }; break;
                }
            }
            _nextPicId = Math.Max(101, _pictures.Count == 0 ? 0 : _pictures.Max(p => p.uniqueid) + 1);
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_lock)
                {
                    _client?.Close();
                    _client = client;
                }
                Log("client connected");
                var thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                ushort cmd;
                byte[] payload;
                while (SocketProtobufManager.ReadFrame(stream, out cmd, out payload))
                {
                    lock (_lock)
                    {
                        if (_client != client)
                        {
                            break;
                        }
                        _out = stream;
                        Handle(cmd, payload);
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is ObjectDisposedException))
                {
                    Log("error " + e);
                }
            }
            Log("client gone");
        }

        void Handle(ushort cmd, byte[] payload)
        {
            Type type;
            if (!Requests.TryGetValue(cmd, out type))
            {
                Log("recv 0x" + cmd.ToString("X4") + " unknown");
                Error(cmd, ERR_INVALID);
                return;
            }
            var request = ProtoBuf.Serializer.NonGeneric.Deserialize(type, new MemoryStream(payload));
            Log("recv " + Describe(request));
            switch (cmd)
            {
                case ProtoCMD.CLIENT_LOGIN:
                    Send(cmd, new SCLogin_0x3000 { flag = 0, userid = _userId, gold = _gold, score = _score });
                    Send(ProtoCMD.CLIENT_SYNC_MOLE_STATE, new SCSyncMoleState_0x3002 { state = _mole });
                    break;
                case ProtoCMD.CLIENT_GET_ALL_ITEMS:
                    var all = new SCGetAllItems_0x3132();
                    all.items.AddRange(_items.Where(p => p.Value > 0).Select(p => new iteminfo { itemid = p.Key, count = p.Value }));
                    Send(cmd, all);
                    break;
                case ProtoCMD.CLIENT_GET_ALL_PICTURE:
                    var pictures = new SCGetAllPicture_0x3135();
                    pictures.pictures.AddRange(_pictures);
                    Send(cmd, pictures);
                    break;
                case ProtoCMD.CLIENT_FINISH_PICTURE:
                    var picture = _pictures.Find(p => p.uniqueid == ((CSFinishPicture_0x3138)request).uniqueid);
                    if (picture == null)
                    {
                        Error(cmd, ERR_INVALID);
                    }
                    else
                    {
                        picture.state = 1;
                        Log("picture " + picture.uniqueid + " finished");
                    }
                    break;
                case ProtoCMD.CLIENT_GET_BAG_INFO:
                    Send(cmd, _bag);
                    break;
                case ProtoCMD.CLIENT_SET_BAG_INFO:
                    SetBag((CSSetBag_0x3142)request);
                    break;
                case ProtoCMD.CLINET_SHOP_CMD:
                    Shop(((CSShop_0x3143)request).itemid);
                    break;
                case ProtoCMD.CLIENT_GET_SHOP_INFO_CMD:
                    var info = new SCGetAllShopInfo_0x3144();
                    foreach (var def in ShopConfig.GetDefList().OrderBy(d => d.ID))
                    {
                        info.shopinfo.Add(new shopiteminfo { shopid = (uint)def.ID, count = Bought((uint)def.ID) });
                    }
                    Send(cmd, info);
                    break;
                case ProtoCMD.CLIENT_COLLECT_MOLE_DOU_CMD:
                    if (_score == 0)
                    {
                        Error(cmd, ERR_NO_SCORE);
                        break;
                    }
                    _gold += _score;
                    _score = 0;
                    SyncUser();
                    Send(cmd, new CSColletMoleDou_0x3145());
                    Reward(true);
                    break;
                case ProtoCMD.CLIENT_HELP_GO_DUNGEON:
                    MoveMole(cmd, State.NONE, State.GO_HOME);
                    break;
                case ProtoCMD.CLIENT_HELP_GO_HOME:
                    MoveMole(cmd, State.GO_HOME, State.FINISH);
                    break;
                case ProtoCMD.CLIENT_HELP_REWARD_ITEM:
                    if (MoveMole(cmd, State.FINISH, State.NONE))
                    {
                        Reward(false);
                    }
                    break;
            }
        }

        void SetBag(CSSetBag_0x3142 msg)
        {
            uint[] ids = { msg.food1, msg.litem, msg.nitem1, msg.nitem2 };
            ItemType[] kinds = { ItemType.Food, ItemType.Blessing, ItemType.Prop, ItemType.Prop };
            uint error = _mole != (uint)State.NONE ? ERR_MOLE_STATE : 0;
            for (int i = 0; i < 4 && error == 0; i++)
            {
                var def = ItemConfig.GetDef((int)ids[i]);
                if (ids[i] != 0 && (def == null || def.Type != kinds[i]))
                {
                    error = ERR_INVALID;
                }
                else if (ids[i] != 0 && Count(ids[i]) == 0)
                {
                    error = ERR_NOT_HELD;
                }
            }
            if (error != 0)
            {
                Error(ProtoCMD.CLIENT_SET_BAG_INFO, error);
            }
            else
            {
                _bag = new SYNCBag_0x3141 { food1 = ids[0], litem = ids[1], nitem1 = ids[2], nitem2 = ids[3] };
            }
            // the slots as they are now, also after a refusal
            Send(ProtoCMD.CLIENT_GET_BAG_INFO, _bag);
        }

        void Shop(uint id)
        {
            var def = ShopConfig.GetDef((int)id);
            if (def == null)
            {
                Error(ProtoCMD.CLINET_SHOP_CMD, ERR_INVALID);
                return;
            }
            if (def.Limited != 0 && Bought(id) >= def.Limited)
            {
                Error(ProtoCMD.CLINET_SHOP_CMD, ERR_SOLD_OUT);
                return;
            }
            if (_gold < def.Cost)
            {
                Send(ProtoCMD.CLINET_SHOP_CMD, new SCShop_0x3143 { ret = (uint)ERR_SHOPPING.ERR_GOLD_NOT_ENOUGH });
                return;
            }
            _gold -= (uint)def.Cost;
            _bought[id] = Bought(id) + 1;
            AddItem(id, 1);
            SyncUser();
            // gold and bag first: the client reads both when the shop count arrives
            Send(ProtoCMD.CLIENT_SYCN_SHOP_CMD, new SCSyncShopCount_0x3148 { shopid = id, count = _bought[id] });
            Send(ProtoCMD.CLINET_SHOP_CMD, new SCShop_0x3143 { ret = (uint)ERR_SHOPPING.ERR_NONE });
        }

        bool MoveMole(ushort cmd, State from, State to)
        {
            if (_mole != (uint)from)
            {
                Error(cmd, ERR_MOLE_STATE);
                return false;
            }
            _mole = (uint)to;
            Send(ProtoCMD.CLIENT_SYNC_MOLE_STATE, new SCSyncMoleState_0x3002 { state = _mole });
            return true;
        }

        /// <summary>
        /// Two items (a specialty and, in turn, a food, blessing or prop), each pushed as a count
        /// change, and maybe a new picture pushed before the reward names it.
        /// </summary>
        void Reward(bool withPicture)
        {
            var reward = new SCNotifyRewardItem_0x3310();
            ItemType[] others = { ItemType.Food, ItemType.Blessing, ItemType.Prop };
            foreach (var kind in new[] { ItemType.Specialty, others[_rewardTurn % others.Length] })
            {
                var defs = ItemConfig.GetDefList().Where(d => d.Type == kind).OrderBy(d => d.ID).ToList();
                var id = (uint)defs[_rewardTurn % defs.Count].ID;
                AddItem(id, 1);
                reward.items.Add(new MoleRewardItem { itemid = id, count = 1 });
            }
            if (withPicture)
            {
                var types = PictureConfig.GetAllTypeIDs();
                var picture = new pictureinfo { uniqueid = _nextPicId++, type = (uint)types[_rewardTurn % types.Count], state = 0 };
                _pictures.Add(picture);
                Send(ProtoCMD.CLIENT_ADD_PICTURE, new SCAddPictuer_0x3136 { uniqueid = picture.uniqueid, type = picture.type, state = 0 });
                reward.pictures.Add(new MoleRewardPicture { picid = picture.uniqueid });
            }
            _rewardTurn++;
            Send(ProtoCMD.CLIENT_NOTIFY_REWARD_INFO, reward);
        }

        uint Count(uint id)
        {
            uint count;
            return _items.TryGetValue(id, out count) ? count : 0;
        }

        uint Bought(uint id)
        {
            uint count;
            return _bought.TryGetValue(id, out count) ? count : 0;
        }

        void AddItem(uint id, uint add)
        {
            _items[id] = Count(id) + add;
            Send(ProtoCMD.CLIENT_UPDATE_ITEM, new SCSyncItemCount_0x3133 { itemid = id, count = _items[id] });
        }

        void SyncUser()
        {
            Send(ProtoCMD.CLIENT_SYNC_USER_INFO, new SCSyncUserInfo_0x3001 { gold = _gold, score = _score });
        }

        void Error(ushort cmd, uint code)
        {
            Send(ProtoCMD.CLIENT_ERROR_NOTIFY_CMD, new SCErrorNotify_0x0001 { cmd = cmd, dwErrorCode = code });
        }

        void Send(ushort cmd, object msg)
        {
            var bytes = SocketProtobufManager.Pack(cmd, msg);
            _out.Write(bytes, 0, bytes.Length);
            Log("send " + Describe(msg));
        }

        static string Describe(object obj, bool named = true)
        {
            var parts = obj.GetType().GetFields().Select(f =>
            {
                var value = f.GetValue(obj);
                var text = value is IList list ? "[" + string.Join(",", list.Cast<object>().Select(e => Describe(e, false))) + "]" : Convert.ToString(value);
                return named ? f.Name + "=" + text : text;
            });
            return (named ? obj.GetType().Name : "") + "{" + string.Join(",", parts) + "}";
        }

        static void Log(string text)
        {
            Console.WriteLine("[server] " + text);
        }
    }
}
