// Stand-in for the game's HTTP server: the accounts and cloud saves it keeps in memory.
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One player account. Name is the id typed at login; Uid is the number the server hands back.
/// </summary>
public class Account
{
    public string Name;
    public string Password;
    public long Uid;
    public int ServerId;
    public int Diamond;

    /// <summary>Days signed in the current calendar round, and the day of the last sign-in.</summary>
    public int SignDays;
    public DateTime LastSignDate = DateTime.MinValue;

    /// <summary>The AccountInfo strings last uploaded; null until the first upload.</summary>
    public Dictionary<string, string> Info;
    /// <summary>Unix seconds of the last AccountInfo upload.</summary>
    public long SaveTime;

    /// <summary>Last request seen from this account, and the one before the current login.</summary>
    public DateTime LastSeen;
    public DateTime LeaveTime;

    /// <summary>PVP: the uploaded formation (an AttackerData) and the uploaded battles, newest last.</summary>
    public JsonData Formation;
    public List<JsonData> Battles = new List<JsonData>();
}

/// <summary>
/// A cloud save, kept per GamecenterId.
/// </summary>
public class Archive
{
    public int Id;
    public string GamecenterId;
    public string Data;
}

public class Accounts
{
    public const int MaxBattles = 10;

    Dictionary<string, Account> m_ByName = new Dictionary<string, Account>();
    Dictionary<long, Account> m_ByUid = new Dictionary<long, Account>();
    long m_NextUid = 10001;

    public Dictionary<string, Archive> Archives = new Dictionary<string, Archive>();
    int m_NextArchiveId = 1;

    public IEnumerable<Account> All
    {
        get { return m_ByUid.Values; }
    }

    public Account Find(string _Name)
    {
        Account account;
        if (_Name != null && m_ByName.TryGetValue(_Name, out account))
        {
            return account;
        }
        return null;
    }

    public Account FindByUid(string _Uid)
    {
        long uid;
        Account account;
        if (long.TryParse(_Uid, out uid) && m_ByUid.TryGetValue(uid, out account))
        {
            return account;
        }
        return null;
    }

    public Account Create(string _Name, string _Password, DateTime _Now)
    {
        Account account = new Account();
        account.Name = _Name;
        account.Password = _Password;
        account.Uid = m_NextUid++;
        account.LastSeen = _Now;
        account.LeaveTime = _Now;
        m_ByName.Add(_Name, account);
        m_ByUid.Add(account.Uid, account);
        return account;
    }

    public Archive SaveArchive(string _GamecenterId, string _Data)
    {
        Archive archive;
        if (!Archives.TryGetValue(_GamecenterId, out archive))
        {
            archive = new Archive();
            archive.Id = m_NextArchiveId++;
            archive.GamecenterId = _GamecenterId;
            Archives.Add(_GamecenterId, archive);
        }
        archive.Data = _Data;
        return archive;
    }

    public Archive FindArchive(int _Id)
    {
        foreach (Archive archive in Archives.Values)
        {
            if (archive.Id == _Id)
            {
                return archive;
            }
        }
        return null;
    }
}
