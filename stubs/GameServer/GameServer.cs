// Stand-in for the game's HTTP server: answers the client's requests on 127.0.0.1 from state kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;

/// <summary>
/// Serves the paths under GlobalClass.ServerURLHeader (".../WebRoot"; the prefix is optional).
/// NetWorkManager posts the form field "str" holding a JSON request with "id" = the uid;
/// NNNetWork posts plain form fields. One request is answered at a time.
/// </summary>
public class GameServer
{
    /// <summary>Server times are UTC in this form, which DateTime.TryParse reads in any culture.</summary>
    public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// LoginInfo reports this as saveTime for an account whose Info is still null. Once the account
    /// has uploaded, saveTime is its last upload time in Unix seconds.
    /// </summary>
    public const long NewAccountSaveTime = 10000000000L;

    // msgId replies: -1 done, -2 no such account, -3 refused, -4 not enough diamonds.
    const int MsgOk = -1;
    const int MsgNoAccount = -2;
    const int MsgRefused = -3;
    /// <summary>
    /// This has the same number as MsgBadLogin below, so a -4 reply can only be told apart by which
    /// request was made.
    /// </summary>
    const int MsgNoDiamond = -4;
    // LoginInfo's refusal; the client looks for ":-4" in the reply.
    const int MsgBadLogin = -4;

    // NetResponseData.errorCode values the client knows.
    const int ErrNoAccount = 10012;
    /// <summary>
    /// These are sent as errorCode in NetResponse replies. SaveAccount and DownloadArchives send
    /// errorCode 0 on success.
    /// </summary>
    const int ErrMissing = 10014;
    const int ErrIdMismatch = 10015;
    const int ErrIncomplete = 10016;

    public readonly int Port;
    public string Notice = "欢迎来到游戏！";
    /// <summary>
    /// Requests read and change these objects only inside Answer, which Serve calls under m_Lock.
    /// Everything is kept in memory only.
    /// </summary>
    public Accounts Accounts = new Accounts();
    public List<JsonData> Feedback = new List<JsonData>();

    /// <summary>The sign-in calendar and the shop lists (SignData, ShopDataDiamond, ShopDataRMB rows).</summary>
    public JsonData SignList;
    public JsonData DiamondShop;
    public JsonData RmbShop;

    HttpListener m_Listener;
    Thread m_Thread;
    object m_Lock = new object();
    /// <summary>
    /// Battle ids count up from 1 across all accounts for as long as this object lives.
    /// </summary>
    int m_NextBattleId = 1;

    /// <summary>
    /// The constructor only builds the catalogue. Nothing listens until Start is called.
    /// </summary>
    public GameServer(int port)
    {
        Port = port;
        SignList = MakeSignList();
        DiamondShop = MakeDiamondShop();
        RmbShop = MakeRmbShop();
    }

    public string Url
    {
        // HttpListener requires every prefix to end in '/'. Requests must also be addressed to
        // host 127.0.0.1.
        get { return "http://127.0.0.1:" + Port + "/"; }
    }

    /// <summary>
    /// The listener opens on the calling thread, so a port that is taken throws here. After that,
    /// requests are served on a background thread, which does not keep the process alive.
    /// </summary>
    public void Start()
    {
        m_Listener = new HttpListener();
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        m_Thread = new Thread(Run);
        m_Thread.IsBackground = true;
        m_Thread.Start();
    }

    public void Stop()
    {
        // Calling Stop before Start, or a second time, does nothing.
        if (m_Listener == null)
        {
            return;
        }
        // Closing the listener makes the blocked GetContext in Run throw, which ends its loop. The
        // join waits at most two seconds, so a request still being served can finish after Stop
        // returns.
        m_Listener.Close();
        m_Listener = null;
        m_Thread.Join(2000);
        m_Thread = null;
    }

    void Run()
    {
        // Run keeps its own copy of the listener because Stop sets m_Listener to null while this
        // loop may still be running.
        HttpListener listener = m_Listener;
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // This blocks until a request arrives, so requests are served one after another on
                // this thread.
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                // Each of these exceptions is what GetContext throws once the listener is closed
                // or fails, and each one ends the serving thread.
                break;
            }
            catch (ObjectDisposedException)
            {
                break;
            }
            catch (InvalidOperationException)
            {
                break;
            }
            try
            {
                Serve(context);
            }
            catch (Exception e)
            {
                // A failure inside one request is only logged, so the next request is still
                // accepted.
                Console.WriteLine("GameServer: " + e);
            }
        }
    }

    void Serve(HttpListenerContext _Context)
    {
        HttpListenerRequest request = _Context.Request;
        string raw = request.RawUrl;
        int mark = raw.IndexOf('?');
        string path = mark < 0 ? raw : raw.Substring(0, mark);
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (mark >= 0)
        {
            // Query fields are read first and body fields second. A body field therefore
            // overwrites a query field of the same name.
            ReadFields(raw.Substring(mark + 1), fields);
        }
        if (request.HasEntityBody)
        {
            // The body is always read as UTF-8, whatever charset the request declares.
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                ReadFields(reader.ReadToEnd(), fields);
            }
        }

        // The path is decoded and its slashes are trimmed before the optional prefix is removed.
        // So "/WebRoot/Sign", "webroot/Sign" and "/Sign" all give "Sign".
        path = WebUtility.UrlDecode(path).Trim('/');
        if (path.StartsWith("WebRoot", StringComparison.OrdinalIgnoreCase))
        {
            path = path.Substring("WebRoot".Length).Trim('/');
        }

        string reply;
        // _Now is read once, so every time written into one reply agrees.
        lock (m_Lock)
        {
            reply = Answer(path, fields, DateTime.UtcNow);
        }

        HttpListenerResponse response = _Context.Response;
        // Only unknown paths get status 404. Every other reply, refusals included, goes out with
        // the default status 200.
        if (reply == null)
        {
            response.StatusCode = 404;
            reply = "Not Found";
        }
        Console.WriteLine("GameServer: " + request.HttpMethod + " /" + path + " -> " + Shorten(reply));
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        response.ContentType = "text/plain; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.OutputStream.Close();
    }

    /// <summary>
    /// Reads "a=1&amp;b=2" (a query or a urlencoded form) into _Fields. Only the first '=' splits,
    /// so an unencoded {"id"="5"} survives as the value.
    /// </summary>
    static void ReadFields(string _Text, Dictionary<string, string> _Fields)
    {
        // Each part is decoded after splitting, so an encoded '&' or '=' stays inside its value,
        // and '+' decodes to a space. A part without '=' becomes a key with an empty value, and a
        // repeated key keeps its last value.
        foreach (string part in _Text.Split('&'))
        {
            if (part.Length == 0)
            {
                continue;
            }
            int eq = part.IndexOf('=');
            string key = eq < 0 ? part : part.Substring(0, eq);
            string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
            _Fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
        }
    }

    static string Shorten(string _Text)
    {
        // This is used only for the console log: text longer than 200 characters is cut to its
        // first 200, followed by "...".
        return _Text.Length > 200 ? _Text.Substring(0, 200) + "..." : _Text;
    }

    /// <summary>
    /// The reply to one request, or null for an unknown path.
    /// </summary>
    string Answer(string _Path, Dictionary<string, string> _Fields, DateTime _Now)
    {
        string str;
        // NNNetWork's plain form requests have no str field. For them json is null and ReadId
        // gives an empty string, so no account is found; their handlers read _Fields instead.
        _Fields.TryGetValue("str", out str);
        JsonData json = ParseJson(str);
        Account account = Accounts.FindByUid(ReadId(json, str));
        // For LoginInfo the id is a login name, not a uid, so any account matched here would just
        // be one whose uid happens to equal that name. LoginInfo updates LastSeen itself, after
        // copying it.
        if (account != null && _Path != "LoginInfo")
        {
            // The next login copies LastSeen into LeaveTime. So every request from an account
            // moves the time it is reported offline from.
            account.LastSeen = _Now;
        }

        // These case labels are case sensitive, unlike the WebRoot prefix.
        switch (_Path)
        {
            case "LoginInfo":
                return LoginInfo(json, _Now);
            case "GetNoticeInfo":
                return GetNoticeInfo(json);
            case "AccountInfo":
                return AccountInfo(account, json, _Now);
            case "GetAccountInfo":
                return GetAccountInfo(account);
            case "FeedBackInfo":
                return FeedBackInfo(json);
            case "GetSignget":
                return GetSignget(account, _Now);
            case "Sign":
                return Sign(account, _Now);
            case "GetShop":
                return GetShop();
            case "Buy":
                return Buy(account, json);
            case "AttackerData":
                return AttackerData(account, json);
            case "GetSkyTowerData":
                return GetSkyTowerData(account);
            case "BattleData":
                return BattleData(account, json, _Now);
            case "GetBattleData":
                return GetBattleData(account, json);
            case "GetServiceTime":
                // This is UTC, not server local time.
                return _Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
            case "GetOffLineTime":
                return GetOffLineTime(account, _Now);
            case "NetWorkReady":
                return MsgOk.ToString();
            case "account/saveAccount":
                return SaveAccount(_Fields);
            case "account/DownloadArchives":
                return DownloadArchives(_Fields);
            case "account/getLastReceiveOfflineIncometime":
                return _Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }
        return null;
    }

    #region Requests

    /// <summary>
    /// The first login of a name registers it. saveTime stays 10000000000 until the account has
    /// uploaded its AccountInfo; a wrong password answers msgId -4, which the client reads as ":-4".
    /// </summary>
    string LoginInfo(JsonData _Json, DateTime _Now)
    {
        // Read gives an empty string when json is null or the key is missing, so a request with no
        // str falls into the refusal below.
        string name = Read(_Json, "id");
        string password = Read(_Json, "password");
        JsonData reply = new JsonData();
        if (name.Length == 0 || password.Length == 0)
        {
            reply["msgId"] = MsgBadLogin;
            reply["saveTime"] = 0L;
            return reply.ToJson();
        }
        Account account = Accounts.Find(name);
        if (account == null)
        {
            // A name not seen before is registered with whatever password comes with it. The first
            // login of a name therefore fixes its password.
            account = Accounts.Create(name, password, _Now);
        }
        else if (account.Password != password)
        {
            reply["msgId"] = MsgBadLogin;
            reply["saveTime"] = 0L;
            return reply.ToJson();
        }
        int serverId;
        // serverid is optional. If it is missing or not a number, the stored ServerId is left
        // unchanged.
        if (int.TryParse(Read(_Json, "serverid"), out serverId))
        {
            account.ServerId = serverId;
        }
        // The order matters: LeaveTime takes the previous LastSeen before LastSeen becomes now. A
        // new account had both set to _Now by Create, so its LeaveTime is now.
        account.LeaveTime = account.LastSeen;
        account.LastSeen = _Now;
        // On success msgId is the uid itself (10001 and up), which later requests send back as id.
        // Refusals are negative.
        reply["msgId"] = account.Uid;
        reply["saveTime"] = account.Info == null ? NewAccountSaveTime : account.SaveTime;
        return reply.ToJson();
    }

    string GetNoticeInfo(JsonData _Json)
    {
        JsonData reply = new JsonData();
        reply["Content"] = Notice;
        // The request's id is echoed back; it is empty when no json was sent.
        reply["id"] = Read(_Json, "id");
        reply["ClassName"] = "NoticeInfo";
        return reply.ToJson();
    }

    /// <summary>
    /// These are the fields AccountInfo stores and GetAccountInfo sends back, in the same order.
    /// </summary>
    static readonly string[] InfoFields =
    {
        "account", "roleName", "savingTime", "atSceneID", "atSceneX", "atSceneY", "lastAtSceneID",
        "atSceneSymbol", "lastAtSceneSymbol", "changeSceneState", "userMaxLevel", "diamond"
    };

    /// <summary>
    /// Keeps the uploaded strings. The diamond count the client reports becomes the account's count.
    /// </summary>
    string AccountInfo(Account _Account, JsonData _Json, DateTime _Now)
    {
        if (_Account == null || _Json == null)
        {
            return MsgReply(MsgNoAccount);
        }
        Dictionary<string, string> info = new Dictionary<string, string>();
        foreach (string key in InfoFields)
        {
            // Each value is stored as the ToString text of its JsonData. A missing field or a JSON
            // null is stored as null.
            info[key] = Has(_Json, key) && _Json[key] != null ? _Json[key].ToString() : null;
        }
        int diamond;
        // int.TryParse fails on null or non-numeric text. In that case the account's diamond count
        // stays as it was.
        if (int.TryParse(info["diamond"], out diamond))
        {
            _Account.Diamond = diamond;
        }
        _Account.Info = info;
        // This is Unix seconds from the UTC _Now, truncated: a time 90.7 s after the epoch gives
        // 90.
        _Account.SaveTime = (long)(_Now - new DateTime(1970, 1, 1)).TotalSeconds;
        return MsgReply(MsgOk);
    }

    /// <summary>
    /// An account that never uploaded its info gets an empty reply, which the client skips.
    /// </summary>
    string GetAccountInfo(Account _Account)
    {
        if (_Account == null || _Account.Info == null)
        {
            return string.Empty;
        }
        JsonData reply = new JsonData();
        reply["id"] = _Account.Uid.ToString();
        reply["className"] = "AccountInfo";
        foreach (string key in InfoFields)
        {
            reply[key] = _Account.Info[key];
        }
        // The upload's diamond value is overwritten with the current count, which Sign and Buy may
        // have changed since the upload.
        reply["diamond"] = _Account.Diamond.ToString();
        return reply.ToJson();
    }

    string FeedBackInfo(JsonData _Json)
    {
        // The whole request object is kept as the feedback entry.
        if (_Json == null || Read(_Json, "content").Length == 0)
        {
            return MsgReply(MsgRefused);
        }
        Feedback.Add(_Json);
        return MsgReply(MsgOk);
    }

    /// <summary>
    /// days counts from one and is today's place in the calendar; isSign is 1 once today is signed.
    /// After the last day the calendar starts again.
    /// </summary>
    string GetSignget(Account _Account, DateTime _Now)
    {
        JsonData reply = new JsonData();
        if (_Account == null)
        {
            reply["days"] = 0;
            reply["isSign"] = 1;
            reply["msgId"] = MsgNoAccount;
        }
        else if (_Account.LastSignDate == _Now.Date)
        {
            // Today is already signed, so days is the day just signed, for example 3 after the
            // third sign-in.
            reply["days"] = _Account.SignDays;
            reply["isSign"] = 1;
            reply["msgId"] = MsgOk;
        }
        else
        {
            // Today is not signed yet, so this is the day Sign would give, using the same formula.
            // With 7 rows, SignDays 7 gives 7 % 7 + 1 = 1. Skipped days do not reset the count.
            reply["days"] = _Account.SignDays % SignList.Count + 1;
            reply["isSign"] = 0;
            reply["msgId"] = MsgOk;
        }
        reply["list"] = SignList;
        return reply.ToJson();
    }

    /// <summary>
    /// Signs today once. A diamond reward of that day is added to the account's diamonds, as the
    /// client adds it to its own.
    /// </summary>
    string Sign(Account _Account, DateTime _Now)
    {
        if (_Account == null)
        {
            return MsgReply(MsgNoAccount);
        }
        if (_Account.LastSignDate == _Now.Date)
        {
            return MsgReply(MsgRefused);
        }
        // SignDays 0 becomes 1, 6 becomes 7, and 7 wraps back to 1. This matches the day
        // GetSignget announced.
        _Account.SignDays = _Account.SignDays % SignList.Count + 1;
        _Account.LastSignDate = _Now.Date;
        // SignDays is now 1 to 7, so SignDays - 1 indexes the row. With MakeSignList's rows, only
        // day 7 adds diamonds (10); gold rewards are not tracked here.
        string reward = Read(SignList[_Account.SignDays - 1], "signreward");
        _Account.Diamond += CountOf(reward, "diamond");
        return MsgReply(MsgOk);
    }

    string GetShop()
    {
        JsonData reply = new JsonData();
        reply["srlist"] = RmbShop;
        // srlist carries RmbShop and sdlist carries DiamondShop.
        reply["sdlist"] = DiamondShop;
        return reply.ToJson();
    }

    /// <summary>
    /// Buys a diamond-shop item (type 1) at its actual price; the reply carries the diamonds left.
    /// </summary>
    string Buy(Account _Account, JsonData _Json)
    {
        if (_Account == null)
        {
            return MsgReply(MsgNoAccount);
        }
        JsonData reply = new JsonData();
        JsonData item = null;
        // Read compares text, so a type or itemid sent as a number or as a string matches alike.
        // Any other type, or an id not in DiamondShop, is refused with -3.
        if (Read(_Json, "type") == "1")
        {
            string itemId = Read(_Json, "itemid");
            for (int i = 0; i < DiamondShop.Count; i++)
            {
                if (Read(DiamondShop[i], "id") == itemId)
                {
                    item = DiamondShop[i];
                }
            }
        }
        if (item == null)
        {
            reply["msgId"] = MsgRefused;
        }
        else
        {
            // Only actualprice is charged: item 2 costs 50, not the listed 60.
            int price = (int)item["actualprice"];
            // A purchase that would take the count below zero is refused with -4, and nothing is
            // taken.
            if (_Account.Diamond < price)
            {
                reply["msgId"] = MsgNoDiamond;
            }
            else
            {
                _Account.Diamond -= price;
                reply["msgId"] = MsgOk;
            }
        }
        // The current count is sent in every reply, refusals included.
        reply["diamond"] = _Account.Diamond;
        return reply.ToJson();
    }

    /// <summary>
    /// Keeps the account's PVP formation as its ladder entry, under its uid and login name.
    /// </summary>
    string AttackerData(Account _Account, JsonData _Json)
    {
        if (_Account == null || _Json == null)
        {
            return MsgReply(MsgNoAccount);
        }
        // The uploaded object itself is stored and changed in place. Its id and attackerID are
        // forced to the uid whatever the client sent, and a new upload replaces the old entry.
        _Json["id"] = _Account.Uid.ToString();
        _Json["attackerID"] = _Account.Uid.ToString();
        if (Read(_Json, "attackerShowName").Length == 0)
        {
            _Json["attackerShowName"] = _Account.Name;
        }
        _Account.Formation = _Json;
        return MsgReply(MsgOk);
    }

    /// <summary>
    /// skyTowerDataList is every uploaded formation ranked by mark, highest first;
    /// battleDataList is the asking account's uploaded battles.
    /// </summary>
    string GetSkyTowerData(Account _Account)
    {
        List<JsonData> ladder = new List<JsonData>();
        foreach (Account account in Accounts.All)
        {
            if (account.Formation != null)
            {
                ladder.Add(account.Formation);
            }
        }
        // Comparing b to a puts the highest mark first. A missing or non-numeric mark counts as 0.
        // List.Sort is not stable, so equal marks may come in any order.
        ladder.Sort(delegate(JsonData a, JsonData b)
        {
            return Mark(b).CompareTo(Mark(a));
        });
        JsonData list = NewArray();
        for (int i = 0; i < ladder.Count; i++)
        {
            // The rank is written into the stored formation objects themselves, so each keeps the
            // last rank assigned until the next ladder request.
            ladder[i]["attackerRanking"] = i + 1;
            list.Add(ladder[i]);
        }
        JsonData battles = NewArray();
        // An unknown account still gets the ladder, with an empty battle list.
        if (_Account != null)
        {
            foreach (JsonData battle in _Account.Battles)
            {
                battles.Add(battle);
            }
        }
        JsonData reply = new JsonData();
        reply["skyTowerDataList"] = list;
        reply["battleDataList"] = battles;
        return reply.ToJson();
    }

    /// <summary>
    /// Records a battle (newest MaxBattles kept) with a server battle id and time. The attacker's
    /// mark after the battle becomes the mark of its ladder entry.
    /// </summary>
    string BattleData(Account _Account, JsonData _Json, DateTime _Now)
    {
        if (_Account == null || _Json == null)
        {
            return MsgReply(MsgNoAccount);
        }
        _Json["id"] = _Account.Uid.ToString();
        // Battle ids are stored as strings and count up across all accounts, not per account.
        _Json["battleID"] = (m_NextBattleId++).ToString();
        // A timestamp sent by the client is kept as sent. Only a missing or empty one is filled
        // with the server's UTC time.
        if (Read(_Json, "battleTimeStamp").Length == 0)
        {
            _Json["battleTimeStamp"] = _Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }
        _Account.Battles.Add(_Json);
        // The battle is added first and the oldest removed after, so at most MaxBattles are kept:
        // the 11th upload drops the first.
        if (_Account.Battles.Count > Accounts.MaxBattles)
        {
            _Account.Battles.RemoveAt(0);
        }
        // An account with no uploaded formation has no ladder entry to update. A battle without a
        // readable mark in attackerPlayerData sets the mark to 0.
        if (_Account.Formation != null && Has(_Json, "attackerPlayerData"))
        {
            _Account.Formation["attackerMark"] = Mark(_Json["attackerPlayerData"]);
        }
        return MsgReply(MsgOk);
    }

    /// <summary>
    /// The asking account's newest battle against DefenserID (any defender when it is empty), or
    /// an empty BattleData when there is none.
    /// </summary>
    string GetBattleData(Account _Account, JsonData _Json)
    {
        // The request key is DefenserID, while stored battles use defenserID. A missing key or a
        // null json reads as empty, which matches any battle.
        string defenser = Read(_Json, "DefenserID");
        if (_Account != null)
        {
            // The search runs from the newest battle back, so the latest matching battle is
            // returned.
            for (int i = _Account.Battles.Count - 1; i >= 0; i--)
            {
                JsonData battle = _Account.Battles[i];
                // A battle matches on its own defenserID or on the attackerID inside its
                // defenserPlayerData.
                if (defenser.Length == 0 || Read(battle, "defenserID") == defenser
                    || (Has(battle, "defenserPlayerData") && Read(battle["defenserPlayerData"], "attackerID") == defenser))
                {
                    return battle.ToJson();
                }
            }
        }
        // When nothing matches, the reply keeps the BattleData field names with empty strings.
        JsonData empty = new JsonData();
        empty["className"] = "BattleData";
        empty["id"] = string.Empty;
        empty["defenserID"] = string.Empty;
        empty["battleID"] = string.Empty;
        empty["battleTimeStamp"] = string.Empty;
        return empty.ToJson();
    }

    /// <summary>
    /// "x,serverTime,leaveTime": x is -1, or -2 for an unknown account (then leaveTime is now);
    /// leaveTime is the account's last request before its current login.
    /// </summary>
    string GetOffLineTime(Account _Account, DateTime _Now)
    {
        DateTime leave = _Account == null ? _Now : _Account.LeaveTime;
        // The three parts are joined by commas with no spaces. Both times are UTC in TimeFormat,
        // so an unknown account shows a zero gap.
        return (_Account == null ? MsgNoAccount : MsgOk) + ","
            + _Now.ToString(TimeFormat, CultureInfo.InvariantCulture) + ","
            + leave.ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Form fields id (the archive id the client holds, may be empty), GamecenterId and data
    /// (base64). Replies NetResponseData {id, errorCode, data}.
    /// </summary>
    string SaveAccount(Dictionary<string, string> _Fields)
    {
        string id = Field(_Fields, "id");
        string gamecenterId = Field(_Fields, "GamecenterId");
        string data = Field(_Fields, "data");
        // Missing form fields read as empty strings, so a request lacking either field gets
        // ErrMissing.
        if (gamecenterId.Length == 0 || data.Length == 0)
        {
            return NetResponse(0, ErrMissing, string.Empty);
        }
        try
        {
            // The decoded bytes are discarded. This only checks that data is valid base64; the
            // text itself is stored as sent.
            Convert.FromBase64String(data);
        }
        catch (FormatException)
        {
            return NetResponse(0, ErrIncomplete, string.Empty);
        }
        int archiveId;
        // An empty or non-numeric id skips this check, as does an id that names no archive. Only
        // an id naming another GamecenterId's archive is refused.
        if (int.TryParse(id, out archiveId))
        {
            Archive held = Accounts.FindArchive(archiveId);
            if (held != null && held.GamecenterId != gamecenterId)
            {
                return NetResponse(archiveId, ErrIdMismatch, string.Empty);
            }
        }
        // Archives are keyed by GamecenterId, so a save replaces that player's data but keeps its
        // Id, and the reply carries that Id.
        Archive archive = Accounts.SaveArchive(gamecenterId, data);
        return NetResponse(archive.Id, 0, string.Empty);
    }

    string DownloadArchives(Dictionary<string, string> _Fields)
    {
        string gamecenterId = Field(_Fields, "GamecenterId");
        if (gamecenterId.Length == 0)
        {
            return NetResponse(0, ErrMissing, string.Empty);
        }
        Archive archive;
        // An unknown GamecenterId gets ErrNoAccount. On success, data is the stored base64 text.
        if (!Accounts.Archives.TryGetValue(gamecenterId, out archive))
        {
            return NetResponse(0, ErrNoAccount, string.Empty);
        }
        return NetResponse(archive.Id, 0, archive.Data);
    }

    #endregion

    #region Catalogue

    /// <summary>Seven days of sign-in rewards in the client's "[item=x;num=n]" form.</summary>
    static JsonData MakeSignList()
    {
        JsonData list = NewArray();
        for (int day = 1; day <= 7; day++)
        {
            JsonData row = new JsonData();
            row["id"] = day;
            row["type"] = "sign";
            // Day 7 gives 10 diamonds; the other days give 100 gold times the day, so day 3 gives
            // 300. The 7 rows set the calendar length that Sign and GetSignget wrap on.
            row["signreward"] = day == 7 ? "[item=diamond;num=10]" : "[item=gold;num=" + (day * 100) + "]";
            list.Add(row);
        }
        return list;
    }

    static JsonData MakeDiamondShop()
    {
        JsonData list = NewArray();
        // These two rows are all that Buy can sell.
        list.Add(ShopItem(1, "gold", "shop_gold", 10, 10, "[item=gold;num=1000]", "gold"));
        list.Add(ShopItem(2, "gold", "shop_gold_big", 60, 50, "[item=gold;num=6000]", "gold"));
        return list;
    }

    static JsonData ShopItem(int _Id, string _Type, string _TypeName, int _Original, int _Actual, string _Reward, string _Icon)
    {
        JsonData row = new JsonData();
        row["id"] = _Id;
        row["type"] = _Type;
        row["typename"] = _TypeName;
        row["originalprice"] = _Original;
        row["actualprice"] = _Actual;
        row["reward"] = _Reward;
        row["changeProp"] = string.Empty;
        row["showCond"] = string.Empty;
        row["hideCond"] = string.Empty;
        row["icon"] = _Icon;
        return row;
    }

    static JsonData MakeRmbShop()
    {
        // GetShop lists this row, but Buy only looks in DiamondShop.
        JsonData list = NewArray();
        JsonData row = new JsonData();
        row["id"] = 1;
        row["type"] = "diamond";
        row["typename"] = "shop_diamond";
        row["originalprice"] = 6;
        row["actualprice"] = 6;
        row["reward"] = "[item=diamond;num=60]";
        row["showCond"] = string.Empty;
        row["hideCond"] = string.Empty;
        row["salelimit"] = 0;
        row["timelimit"] = 0;
        row["icon"] = "diamond";
        row["isroll"] = 0;
        row["flagicon"] = "0";
        row["falgtext"] = string.Empty;
        list.Add(row);
        return list;
    }

    #endregion

    #region Helpers

    static JsonData ParseJson(string _Text)
    {
        if (string.IsNullOrEmpty(_Text))
        {
            return null;
        }
        try
        {
            JsonData json = JsonMapper.ToObject(_Text);
            // Anything that is not a JSON object gives null, including empty, malformed, array and
            // scalar text. So the {"id"="uid"} form goes on to ReadId's pattern.
            return json.IsObject ? json : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// This captures the text after "id" and '=' or ':', skipping an optional opening quote, up to
    /// the next quote, comma or '}'. Both {"id"="10001"} and {"id":10001} give 10001.
    /// </summary>
    static readonly Regex IdPattern = new Regex("\"id\"\\s*[=:]\\s*\"?([^\",}]*)");

    /// <summary>The request's "id"; Heartbeat and NAccount send {"id"="uid"}, which is not JSON.</summary>
    static string ReadId(JsonData _Json, string _Text)
    {
        if (_Json != null)
        {
            // Text that parsed as a JSON object is read only as JSON; the pattern is tried only on
            // text that did not.
            return Read(_Json, "id");
        }
        if (_Text != null)
        {
            Match match = IdPattern.Match(_Text);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
        }
        return string.Empty;
    }

    static bool Has(JsonData _Json, string _Key)
    {
        // IsObject is checked first, so the dictionary view is used only on objects; arrays and
        // scalars give false.
        return _Json != null && _Json.IsObject && ((System.Collections.IDictionary)_Json).Contains(_Key);
    }

    static string Read(JsonData _Json, string _Key)
    {
        // A null json, a non-object, a missing key or a JSON null all read as the empty string, so
        // callers can test Length without null checks.
        if (!Has(_Json, _Key) || _Json[_Key] == null)
        {
            return string.Empty;
        }
        return _Json[_Key].ToString();
    }

    static int Mark(JsonData _Json)
    {
        int mark;
        // TryParse leaves 0 on failure, so a missing or non-numeric mark counts as 0.
        int.TryParse(Read(_Json, "attackerMark"), out mark);
        return mark;
    }

    static string Field(Dictionary<string, string> _Fields, string _Key)
    {
        string value;
        // A missing field and a null value both read as empty.
        return _Fields.TryGetValue(_Key, out value) && value != null ? value : string.Empty;
    }

    /// <summary>Number of _Symbol in a reward "[item=gold;num=100][item=diamond;num=5]".</summary>
    static int CountOf(string _Reward, string _Symbol)
    {
        int count = 0;
        // Each bracketed group is split on ';' into key=value pairs, and a group adds its num only
        // when its symbol matches. So "[item=gold;num=100][item=diamond;num=5]" with "diamond"
        // gives 5.
        foreach (Match group in Regex.Matches(_Reward, "\\[([^\\]]*)\\]"))
        {
            string symbol = string.Empty;
            int num = 0;
            foreach (string pair in group.Groups[1].Value.Split(';'))
            {
                string[] kv = pair.Split('=');
                if (kv.Length != 2)
                {
                    // Pairs without exactly one '=' are skipped.
                    continue;
                }
                if (kv[0].Trim() == "num")
                {
                    // A num that is not a number leaves 0 for that group.
                    int.TryParse(kv[1].Trim(), out num);
                }
                else
                {
                    // Any key other than num sets the symbol, not only item, and the last such
                    // pair in a group wins.
                    symbol = kv[1].Trim();
                }
            }
            if (symbol == _Symbol)
            {
                count += num;
            }
        }
        return count;
    }

    static JsonData NewArray()
    {
        JsonData array = new JsonData();
        // Setting the type first makes a list with no rows serialize as [] and lets Add append to
        // it.
        array.SetJsonType(JsonType.Array);
        return array;
    }

    static string MsgReply(int _MsgId)
    {
        // A msgId-only reply, for example {"msgId":-1}.
        JsonData reply = new JsonData();
        reply["msgId"] = _MsgId;
        return reply.ToJson();
    }

    static string NetResponse(int _Id, int _ErrorCode, string _Data)
    {
        JsonData reply = new JsonData();
        // errorCode 0 means success, and data is empty except in DownloadArchives replies.
        reply["id"] = _Id;
        reply["errorCode"] = _ErrorCode;
        reply["data"] = _Data;
        return reply.ToJson();
    }

    #endregion
}
