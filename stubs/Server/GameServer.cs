// Stand-in for the game's TCP bingo server (not available here): one room of bots per client, on loopback.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    /// <summary>
    /// Speaks the frames of src/NetConnector.cs: u16 size (the whole frame, header included) | u16 protocol |
    /// body, numbers in BitConverter (little-endian) order, body bytes XOR 0x7D (the 4-byte header is not).
    /// Strings sit in fixed slots: ASCII n bytes, or UTF-16 n characters (2n bytes), NUL padded.
    /// Each client gets its own room filled with bots that play real cards.
    /// </summary>
    public class GameServer
    {
        // Protocol numbers of src/PacketProtcol.cs (CJ_PROTOCOL).
        const ushort S2C_SESSION_READY = 0x6001, C2S_LOGIN = 0x6301, S2C_LOGIN = 0x6302, S2C_SAYNUMBER = 0x6802,
            C2S_MARKNUMBER = 0x6901, S2C_MARKNUMBER_NPC = 0x6902,
            C2S_ATTACK = 0x7001, S2C_ATTACK = 0x7002, S2C_ATTACK_USER = 0x7003,
            C2S_RESET_MARK = 0x7004, S2C_RESET_MARK_USER = 0x7005, C2S_BINGO = 0x7201, S2C_BINGO_USER = 0x7202,
            S2C_ATTACK_TARGET = 0x7303, C2S_ATTACK_RESULT = 0x7304,
            C2S_QUICK_JOIN = 0x2001, C2S_MAKE_ROOM = 0x2002, C2S_LEAVE_ROOM = 0x2004, C2S_END_WAIT_ROOM = 0x2005,
            C2S_READY_GAME = 0x2006, C2S_CHECK_CONNECTION = 0x2010,
            S2C_JOIN_USER = 0x3002, S2C_MAKE_ROOM = 0x3003, S2C_LEAVE_ROOM = 0x3004, S2C_END_WAIT_ROOM = 0x3006,
            S2C_START_GAME = 0x3007, S2C_CHECK_CONNECTION = 0x3011;

        const int RET_OK = 0, RET_DEFENDED = 2, RET_NEXT_SERVER = 32;
        const ushort TORNADO = 0, ICE = 1, SPRAY = 2;   // AtkItem

        // ---- settings (set before or while running) ----
        /// <summary>Seconds between called balls.</summary>
        public double NumberInterval = 2.0;
        /// <summary>Seconds between bot arrivals in the waiting room.</summary>
        public double BotJoinInterval = 1.0;
        /// <summary>Seconds from START_GAME to the first ball (the client opens its play view 4 s after START_GAME;
        /// balls called before that are not shown).</summary>
        public double StartDelay = 6.0;
        /// <summary>Players per room, the client included (the client has 8 slots; a VIP room, level 2, has 4).</summary>
        public int RoomSize = 8;
        /// <summary>Bots call bingo (BINGO_USER, the game ends) when one of their cards completes a line.</summary>
        public bool BotsCallBingo = true;
        /// <summary>Bots attack the client now and then (ATTACK_TARGET).</summary>
        public bool BotAttacks = true;
        /// <summary>Seconds between bot attacks on the client.</summary>
        public double BotAttackInterval = 10.0;
        /// <summary>Type of the bots' attacks on the client (AtkItem: 0 tornado, 1 ice, 2 spray; -1: random).</summary>
        public int BotAttackType = -1;
        /// <summary>Milliseconds an ice or spray attack of a bot lasts.</summary>
        public int BotAttackTime = 3000;
        /// <summary>Chance (0..1) that a bot defends against the client's attack (ATTACK answered 2).</summary>
        public double BotDefenceChance = 0.2;
        /// <summary>The client's BINGO counts only when its reported marks hold a line the client counts.</summary>
        public bool CheckClientBingo = true;
        /// <summary>So many logins are answered 32 (go to the next server, 127.0.0.1: here again).</summary>
        public int LoginRedirects = 0;
        /// <summary>Return code of the other logins (0 = accepted; anything else makes the client hang up).</summary>
        public int LoginReturnCode = 0;
        /// <summary>Each frame sent and received, as one line (null: quiet).</summary>
        public Action<string> Log;

        public int Port { get; private set; }

        TcpListener mListener;
        Thread mAcceptThread, mTickThread;
        volatile bool mRunning;
        readonly List<Session> mSessions = new List<Session>();
        readonly Stopwatch mClock = new Stopwatch();
        int mNextNetId = 1000;
        int mNextRoom = 100;

        static readonly string[] BotNames = { "Mina", "Haru", "Sora", "Yuki", "Jun", "Rin", "Leo", "Ana", "Tom", "Eva", "Kai", "Nora" };
        static readonly string[] BotNations = { "ko_KR", "ja_JP", "en_US", "fr_FR", "de_DE", "pt_BR", "zh_TW", "es_ES" };

        public GameServer(int port = 0)
        {
            Port = port;
        }

        public void Start()
        {
            mListener = new TcpListener(IPAddress.Loopback, Port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            mRunning = true;
            mClock.Start();
            mAcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            mTickThread = new Thread(TickLoop) { IsBackground = true, Name = "GameServer tick" };
            mAcceptThread.Start();
            mTickThread.Start();
        }

        public void Stop()
        {
            if (!mRunning) return;
            mRunning = false;
            try { mListener.Stop(); } catch (Exception) { }
            Session[] all;
            lock (mSessions) all = mSessions.ToArray();
            foreach (Session s in all) s.Close();
            mAcceptThread.Join(1000);
            mTickThread.Join(1000);
        }

        double Now { get { return mClock.Elapsed.TotalSeconds; } }

        uint NewNetId() { return (uint)Interlocked.Increment(ref mNextNetId); }

        void AcceptLoop()
        {
            while (mRunning)
            {
                TcpClient client;
                try { client = mListener.AcceptTcpClient(); }
                catch (Exception) { break; }
                client.NoDelay = true;
                Session s = new Session { S = this, Client = client, Stream = client.GetStream(), NetId = NewNetId() };
                lock (mSessions) mSessions.Add(s);
                lock (s) s.Send(S2C_SESSION_READY, new Body().U32(s.NetId), "net id " + s.NetId);
                new Thread(s.ReadLoop) { IsBackground = true, Name = "GameServer session " + s.NetId }.Start();
            }
        }

        void TickLoop()
        {
            while (mRunning)
            {
                Session[] all;
                lock (mSessions) all = mSessions.ToArray();
                foreach (Session s in all)
                {
                    lock (s)
                    {
                        try { if (!s.Closed) s.Tick(Now); }
                        catch (Exception e) { Log?.Invoke("tcp: tick failed: " + e.Message); s.Close(); }
                    }
                }
                Thread.Sleep(5);
            }
        }

        // ---- body writer and reader (BitConverter order, fixed string slots) ----

        class Body
        {
            public readonly List<byte> Bytes = new List<byte>();
            public Body U16(ushort v) { Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Body I32(int v) { Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Body U32(uint v) { Bytes.AddRange(BitConverter.GetBytes(v)); return this; }
            public Body Ansi(string v, int bytes)
            {
                byte[] b = Encoding.ASCII.GetBytes(v ?? "");
                for (int i = 0; i < bytes; i++) Bytes.Add(i < b.Length ? b[i] : (byte)0);
                return this;
            }
            public Body Uni(string v, int chars)
            {
                v = v ?? "";
                if (v.Length > chars) v = v.Substring(0, chars);
                byte[] b = Encoding.Unicode.GetBytes(v);
                for (int i = 0; i < chars * 2; i++) Bytes.Add(i < b.Length ? b[i] : (byte)0);
                return this;
            }
        }

        class Reader
        {
            readonly byte[] mBuf;
            int mPos = 4;
            public Reader(byte[] buf) { mBuf = buf; }
            public ushort U16() { ushort v = BitConverter.ToUInt16(mBuf, mPos); mPos += 2; return v; }
            public int I32() { int v = BitConverter.ToInt32(mBuf, mPos); mPos += 4; return v; }
            public uint U32() { uint v = BitConverter.ToUInt32(mBuf, mPos); mPos += 4; return v; }
            public string Ansi(int bytes) { string v = Encoding.ASCII.GetString(mBuf, mPos, bytes); mPos += bytes; return Cut(v); }
            public string Uni(int chars) { string v = Encoding.Unicode.GetString(mBuf, mPos, chars * 2); mPos += chars * 2; return Cut(v); }
            static string Cut(string v) { int end = v.IndexOf('\0'); return end < 0 ? v : v.Substring(0, end); }
        }

        // ---- cards ----

        /// <summary>A 5x5 card, position = row * 5 + column; columns B 1-15, I 16-30, N 31-45, G 46-60, O 61-75;
        /// the centre (12) is free and holds 0.</summary>
        static int[] NewCard()
        {
            int[] card = new int[25];
            for (int col = 0; col < 5; col++)
            {
                List<int> pool = new List<int>();
                for (int n = col * 15 + 1; n <= col * 15 + 15; n++) pool.Add(n);
                for (int row = 0; row < 5; row++)
                {
                    int pick = System.Random.Shared.Next(pool.Count);
                    card[row * 5 + col] = pool[pick];
                    pool.RemoveAt(pick);
                }
            }
            card[12] = 0;
            return card;
        }

        static bool[] NewMarks()
        {
            bool[] marks = new bool[25];
            marks[12] = true;
            return marks;
        }

        /// <summary>The lines TicketDocument.checkBingo counts: 5 rows, 5 columns, 2 diagonals, the 4 corners.</summary>
        static bool HasBingo(bool[] m)
        {
            for (int i = 0; i < 5; i++)
            {
                bool row = true, col = true;
                for (int j = 0; j < 5; j++)
                {
                    row &= m[i * 5 + j];
                    col &= m[j * 5 + i];
                }
                if (row || col) return true;
            }
            bool diag = true, anti = true;
            for (int i = 0; i < 5; i++)
            {
                diag &= m[i * 5 + i];
                anti &= m[i * 5 + 4 - i];
            }
            return diag || anti || (m[0] && m[4] && m[20] && m[24]);
        }

        class Bot { public uint NetId; public string Nick, Nation; public int Stamp; public int[][] Cards; public bool[][] Marks; public double FrozenUntil; }

        class PendingMark { public double Due; public Bot Bot; public int Number; }

        enum Phase { Lobby, Joining, Full, Playing, Over }

        /// <summary>One client connection and its room. Every member runs under lock(this).</summary>
        class Session
        {
            public GameServer S;
            public TcpClient Client;
            public NetworkStream Stream;
            public uint NetId;
            public bool Closed;

            string mNick = "", mProfile = "null", mNation = "default";

            Phase mPhase = Phase.Lobby;
            uint mRoom;
            int mMemMax, mLevel, mTickets = 1, mStamp, mIceTime, mSprayTime;
            readonly List<Bot> mBots = new List<Bot>();
            int mJoined;
            double mNextJoin, mFullAt;
            bool mEndWaitSent;
            readonly List<int> mBalls = new List<int>();
            int mCalled;
            double mNextBall, mNextAttack;
            readonly List<PendingMark> mPending = new List<PendingMark>();
            uint mAttackOutstanding = uint.MaxValue;
            readonly bool[][] mMyMarks = new bool[4][];

            public void Send(ushort protocol, Body body, string note = null)
            {
                if (Closed) return;
                int size = 4 + body.Bytes.Count;
                byte[] frame = new byte[size];
                BitConverter.GetBytes((ushort)size).CopyTo(frame, 0);
                BitConverter.GetBytes(protocol).CopyTo(frame, 2);
                for (int i = 4; i < size; i++) frame[i] = (byte)(body.Bytes[i - 4] ^ 0x7D);
                S.Log?.Invoke("tcp " + NetId + " <- 0x" + protocol.ToString("X4") + (note != null ? " " + note : ""));
                try
                {
                    Stream.Write(frame, 0, size);
                    Stream.Flush();
                }
                catch (Exception)
                {
                    Close();
                }
            }

            public void Close()
            {
                if (Closed) return;
                Closed = true;
                try { Client.Close(); } catch (Exception) { }
                lock (S.mSessions) S.mSessions.Remove(this);
            }

            public void ReadLoop()
            {
                try
                {
                    while (true)
                    {
                        byte[] head = new byte[2];
                        if (!ReadExact(head, 0, 2)) break;
                        int size = BitConverter.ToUInt16(head, 0);
                        if (size < 4) break;
                        byte[] frame = new byte[size];
                        head.CopyTo(frame, 0);
                        if (!ReadExact(frame, 2, size - 2)) break;
                        for (int i = 4; i < size; i++) frame[i] ^= 0x7D;
                        ushort protocol = BitConverter.ToUInt16(frame, 2);
                        lock (this)
                        {
                            if (Closed) break;
                            S.Log?.Invoke("tcp " + NetId + " -> 0x" + protocol.ToString("X4"));
                            Handle(protocol, new Reader(frame));
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!Closed) S.Log?.Invoke("tcp " + NetId + ": " + e.Message);
                }
                lock (this) Close();
            }

            bool ReadExact(byte[] buf, int offset, int count)
            {
                while (count > 0)
                {
                    int n = Stream.Read(buf, offset, count);
                    if (n <= 0) return false;
                    offset += n;
                    count -= n;
                }
                return true;
            }

            // ---- client requests ----

            void Handle(ushort protocol, Reader r)
            {
                switch (protocol)
                {
                    case C2S_LOGIN:
                        r.U32();    // version
                        r.Ansi(20); // user id
                        mNick = r.Uni(20);
                        mProfile = r.Ansi(256);
                        mNation = r.Ansi(8);
                        if (S.LoginRedirects > 0)
                        {
                            S.LoginRedirects--;
                            Send(S2C_LOGIN, new Body().I32(RET_NEXT_SERVER).Uni("127.0.0.1", 16), "32 next server");
                        }
                        else
                        {
                            Send(S2C_LOGIN, new Body().I32(S.LoginReturnCode).Uni("", 16), S.LoginReturnCode.ToString());
                        }
                        break;
                    case C2S_QUICK_JOIN:
                    case C2S_MAKE_ROOM:
                        {
                            int tickets = r.I32(), stamp = r.I32(), ice = r.I32(), spray = r.I32();
                            r.I32();    // defence count: the client decides its defence itself (ATTACK_RESULT)
                            int level = r.I32();
                            int memMax = level == 2 ? 4 : S.RoomSize;
                            if (protocol == C2S_MAKE_ROOM)
                            {
                                r.Ansi(6);  // password
                                memMax = r.I32();
                            }
                            MakeRoom(tickets, stamp, ice, spray, level, memMax);
                        }
                        break;
                    case C2S_END_WAIT_ROOM:
                        if (mPhase == Phase.Full) EndWait();
                        break;
                    case C2S_READY_GAME:
                        if (mPhase == Phase.Full && mEndWaitSent) StartGame();
                        break;
                    case C2S_LEAVE_ROOM:
                        ResetRoom();
                        Send(S2C_LEAVE_ROOM, new Body().I32(RET_OK), "0");
                        break;
                    case C2S_CHECK_CONNECTION:
                        Send(S2C_CHECK_CONNECTION, new Body());
                        break;
                    case C2S_MARKNUMBER:
                        {
                            int ticket = r.I32(), pos = r.I32();
                            // Relayed as MARKNUMBER_USER to the other people in the room: here there are only bots.
                            if (ticket >= 0 && ticket < mMyMarks.Length && pos >= 0 && pos < 25 && mMyMarks[ticket] != null)
                                mMyMarks[ticket][pos] = true;
                        }
                        break;
                    case C2S_RESET_MARK:
                        // A tornado gave the client new cards: these are its marks now (RESET_MARK_USER would go to
                        // the other people in the room: here there are only bots).
                        for (int t = 0; t < 2; t++)
                        {
                            bool[] marks = NewMarks();
                            for (int p = 0; p < 25; p++) marks[p] |= r.U16() != 0;
                            mMyMarks[t] = marks;
                        }
                        break;
                    case C2S_BINGO:
                        if (mPhase != Phase.Playing) break;
                        bool line = false;
                        foreach (bool[] marks in mMyMarks) line |= marks != null && HasBingo(marks);
                        if (line || !S.CheckClientBingo) Bingo(NetId);
                        else S.Log?.Invoke("tcp " + NetId + ": bingo without a line, ignored");
                        break;
                    case C2S_ATTACK:
                        {
                            uint target = r.U32();
                            ushort type = r.U16();
                            Bot bot = mBots.Find(b => b.NetId == target);
                            if (mPhase == Phase.Playing && bot != null) AttackBot(bot, type);
                        }
                        break;
                    case C2S_ATTACK_RESULT:
                        {
                            uint attacker = r.U32();
                            ushort type = r.U16();
                            int ret = r.I32();
                            if (attacker != mAttackOutstanding) break;
                            mAttackOutstanding = uint.MaxValue;
                            // 2: the client defended and has shown it; otherwise the attack lands on it.
                            if (ret != RET_DEFENDED && mPhase == Phase.Playing)
                                Send(S2C_ATTACK_USER, new Body().U32(attacker).U32(NetId).U16(type).U32((uint)(type == TORNADO ? 0 : S.BotAttackTime)), "bot " + attacker + " type " + type);
                        }
                        break;
                }
            }

            void ResetRoom()
            {
                mPhase = Phase.Lobby;
                mBots.Clear();
                mPending.Clear();
                mAttackOutstanding = uint.MaxValue;
            }

            void MakeRoom(int tickets, int stamp, int ice, int spray, int level, int memMax)
            {
                ResetRoom();
                mRoom = (uint)Interlocked.Increment(ref S.mNextRoom);
                mTickets = Math.Clamp(tickets, 1, 2);
                mStamp = stamp;
                mIceTime = ice > 0 ? ice : S.BotAttackTime;
                mSprayTime = spray > 0 ? spray : S.BotAttackTime;
                mLevel = level;
                mMemMax = Math.Clamp(memMax, 1, 8);
                List<string> names = new List<string>(BotNames);
                for (int i = 1; i < mMemMax; i++)
                {
                    int pick = System.Random.Shared.Next(names.Count);
                    Bot bot = new Bot
                    {
                        NetId = S.NewNetId(),
                        Nick = names[pick],
                        Nation = BotNations[System.Random.Shared.Next(BotNations.Length)],
                        Stamp = System.Random.Shared.Next(13),
                        Cards = new int[System.Random.Shared.Next(1, 3)][],
                    };
                    names.RemoveAt(pick);
                    mBots.Add(bot);
                }
                mJoined = 0;
                mEndWaitSent = false;
                double now = S.Now;
                mNextJoin = now + S.BotJoinInterval;
                mPhase = Phase.Joining;
                // The wait time (ms) lets the client pace its "players waiting" count.
                uint waitMs = (uint)(S.BotJoinInterval * mBots.Count * 1000);
                Send(S2C_MAKE_ROOM, new Body().U32(mRoom).I32(mMemMax).I32(mLevel).U32(waitMs).I32(RET_OK),
                    "room " + mRoom + " of " + mMemMax);
                if (mBots.Count == 0) { mPhase = Phase.Full; mFullAt = now; }
            }

            void EndWait()
            {
                if (mEndWaitSent) return;
                mEndWaitSent = true;
                Send(S2C_END_WAIT_ROOM, new Body());
            }

            Body PeerRecord(Body b, uint netId, string nick, int tickets, int stamp, string profile, string nation)
            {
                return b.U32(netId).Uni(nick, 20).I32(tickets).I32(stamp).Ansi(profile, 256).Ansi(nation, 8);
            }

            Body BotRecord(Body b, Bot bot)
            {
                return PeerRecord(b, bot.NetId, bot.Nick, bot.Cards.Length, bot.Stamp, "npc", bot.Nation);
            }

            void StartGame()
            {
                // Eight records always; unused ones carry net id uint.MaxValue.
                Body body = PeerRecord(new Body(), NetId, mNick, mTickets, mStamp, mProfile, mNation);
                foreach (Bot bot in mBots) BotRecord(body, bot);
                for (int i = mBots.Count + 1; i < 8; i++) PeerRecord(body, uint.MaxValue, "", 0, 0, "", "");

                foreach (Bot bot in mBots)
                {
                    bot.Marks = new bool[bot.Cards.Length][];
                    for (int t = 0; t < bot.Cards.Length; t++)
                    {
                        bot.Cards[t] = NewCard();
                        bot.Marks[t] = NewMarks();
                    }
                    bot.FrozenUntil = 0;
                }
                for (int t = 0; t < mMyMarks.Length; t++) mMyMarks[t] = t < mTickets ? NewMarks() : null;

                mBalls.Clear();
                for (int n = 1; n <= 75; n++) mBalls.Insert(System.Random.Shared.Next(mBalls.Count + 1), n);
                mCalled = 0;
                mPending.Clear();
                mAttackOutstanding = uint.MaxValue;
                double now = S.Now;
                mNextBall = now + S.StartDelay;
                mNextAttack = mNextBall + S.BotAttackInterval;
                mPhase = Phase.Playing;
                Send(S2C_START_GAME, body, (mBots.Count + 1) + " players");
            }

            void Bingo(uint netId)
            {
                mPhase = Phase.Over;
                mPending.Clear();
                Send(S2C_BINGO_USER, new Body().U32(netId), netId == NetId ? "client" : "bot " + netId);
            }

            void AttackBot(Bot bot, ushort type)
            {
                if (System.Random.Shared.NextDouble() < S.BotDefenceChance)
                {
                    Send(S2C_ATTACK, new Body().U32(NetId).I32(RET_DEFENDED), "2 bot " + bot.NetId + " defended");
                    return;
                }
                int time = type == ICE ? mIceTime : type == SPRAY ? mSprayTime : 0;
                Send(S2C_ATTACK, new Body().U32(NetId).I32(RET_OK), "0");
                Send(S2C_ATTACK_USER, new Body().U32(NetId).U32(bot.NetId).U16(type).U32((uint)time), "on bot " + bot.NetId + " type " + type);
                if (type == TORNADO) Tornado(bot);
                else bot.FrozenUntil = S.Now + time / 1000.0;
            }

            /// <summary>The bot gets new cards; the numbers already called stay marked on them.</summary>
            void Tornado(Bot bot)
            {
                HashSet<int> called = new HashSet<int>(mBalls.GetRange(0, mCalled));
                Body body = new Body().U32(bot.NetId);
                for (int t = 0; t < 2; t++)
                {
                    if (t < bot.Cards.Length)
                    {
                        bot.Cards[t] = NewCard();
                        bot.Marks[t] = NewMarks();
                        for (int p = 0; p < 25; p++) if (called.Contains(bot.Cards[t][p])) bot.Marks[t][p] = true;
                    }
                    for (int p = 0; p < 25; p++)
                        body.U16((ushort)(t < bot.Cards.Length && p != 12 && bot.Marks[t][p] ? 1 : 0));
                }
                Send(S2C_RESET_MARK_USER, body, "bot " + bot.NetId);
            }

            // ---- time ----

            public void Tick(double now)
            {
                while (mPhase == Phase.Joining && now >= mNextJoin)
                {
                    Bot bot = mBots[mJoined++];
                    Send(S2C_JOIN_USER, BotRecord(new Body(), bot), bot.Nick + " " + bot.NetId);
                    mNextJoin += S.BotJoinInterval;
                    if (mJoined == mBots.Count) { mPhase = Phase.Full; mFullAt = now; }
                }
                // The master client asks for the end of the wait when its room is full; if it does not, the
                // server ends it a little later, as the room's wait time runs out.
                if (mPhase == Phase.Full && !mEndWaitSent && now >= mFullAt + 2.0) EndWait();
                if (mPhase != Phase.Playing) return;

                if (now >= mNextBall && mCalled < mBalls.Count)
                {
                    int number = mBalls[mCalled++];
                    Send(S2C_SAYNUMBER, new Body().I32(number), number.ToString());
                    mNextBall = now + S.NumberInterval;
                    foreach (Bot bot in mBots)
                        mPending.Add(new PendingMark { Due = now + S.NumberInterval / 2, Bot = bot, Number = number });
                }
                MarkDue(now);
                if (mPhase != Phase.Playing) return;

                if (S.BotAttacks && mBots.Count > 0 && now >= mNextAttack)
                {
                    mNextAttack = now + S.BotAttackInterval;
                    if (mAttackOutstanding == uint.MaxValue)
                    {
                        Bot bot = mBots[System.Random.Shared.Next(mBots.Count)];
                        ushort type = (ushort)(S.BotAttackType >= 0 ? S.BotAttackType : System.Random.Shared.Next(3));
                        mAttackOutstanding = bot.NetId;
                        Send(S2C_ATTACK_TARGET, new Body().U32(bot.NetId).U16(type), "bot " + bot.NetId + " type " + type);
                    }
                }
            }

            /// <summary>Bots mark the called numbers on their cards (a frozen bot later), seven marks a message.</summary>
            void MarkDue(double now)
            {
                List<(Bot bot, int ticket, int pos)> marks = new List<(Bot, int, int)>();
                for (int i = 0; i < mPending.Count; i++)
                {
                    PendingMark pm = mPending[i];
                    if (pm.Due > now) continue;
                    if (pm.Bot.FrozenUntil > now)
                    {
                        pm.Due = pm.Bot.FrozenUntil;
                        continue;
                    }
                    mPending.RemoveAt(i--);
                    for (int t = 0; t < pm.Bot.Cards.Length; t++)
                    {
                        int pos = Array.IndexOf(pm.Bot.Cards[t], pm.Number);
                        if (pos < 0 || pm.Bot.Marks[t][pos]) continue;
                        pm.Bot.Marks[t][pos] = true;
                        marks.Add((pm.Bot, t, pos));
                    }
                }
                for (int start = 0; start < marks.Count; start += 7)
                {
                    Body body = new Body();
                    for (int i = start; i < start + 7; i++)
                    {
                        if (i < marks.Count) body.U32(marks[i].bot.NetId).I32(marks[i].ticket).I32(marks[i].pos);
                        else body.U32(uint.MaxValue).I32(-1).I32(-1);
                    }
                    Send(S2C_MARKNUMBER_NPC, body, Math.Min(7, marks.Count - start) + " marks");
                }
                if (!S.BotsCallBingo) return;
                foreach (var m in marks)
                {
                    if (HasBingo(m.bot.Marks[m.ticket]))
                    {
                        Bingo(m.bot.NetId);
                        return;
                    }
                }
            }
        }
    }
}
