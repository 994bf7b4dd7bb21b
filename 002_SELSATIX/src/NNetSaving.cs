/*
 * Uploads and downloads the game's PlayerPrefs save as one text blob through the network service.
 * An upload picks a key list, wraps each key and its stored value as {<key>value}, appends "@#@#"
 * and the hash of that text, then encodes the result with Encoding.Default and Base64. A download
 * reverses the encoding, and ParseLocalData splits the entries and records the hashed text, the
 * hash and whether one was present. ReadingResult uses those fields to decide whether to write the
 * entries back to PlayerPrefs and restart. The server ID returned by either request is stored
 * through NGameCenterSaving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using SELSATIX.U3D.Frame;

public class NNetSaving : MonoBehaviour
{
    /// <summary>
    /// Supplies the key list that is uploaded when it has at least as many keys as
    /// UploadSavePrefabKeyList; while it is null NetSaving sends nothing.
    /// </summary>
    public NSavingManager Manager;


    private static NNetSaving Instance;
    /// <summary>
    /// Filled by UploadSavePrefabKeyListUpdate with each fixed PlayerPrefs key that currently holds
    /// data, and joined by GetUploadSavekeyData for the key-list entry.
    /// </summary>
    public List<string> UploadSavePrefabKeyList;


    /// <summary>
    /// Set by ParseLocalData: m_Data is the downloaded text up to and including the last '}', and
    /// m_DataHash is the text after the four-character separator that follows it.
    /// </summary>
    public string m_Data;
    public string m_DataHash;
    /// <summary>
    /// Tells ReadingResult whether the parsed blob carried a hash to check; ParseLocalData
    /// overwrites it on every parse.
    /// </summary>
    public bool HasHash=true;
    public void Awake()
    {

    }

    private void Start()
    {
    }
    private void Update()
    {

    }

    /// <summary>
    /// Appends to UploadSavePrefabKeyList every key from a fixed set (save slots, twenty chapter
    /// maps, achievements, times, shop and other saver entries) whose stored string is non-empty. A
    /// key that was never written reads as the empty default and is skipped.
    /// </summary>
    public void UploadSavePrefabKeyListUpdate()
    {

        string data = PlayerPrefs.GetString("Saving_Default_11_22", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_11_22");
       data = PlayerPrefs.GetString("Saving_Default_11GeniusSkills", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_11GeniusSkills");
data = PlayerPrefs.GetString("Saving_Default_22_RoleData", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_22_RoleData");

data = PlayerPrefs.GetString("Saving_Default_chapter1_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter1_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter2_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter2_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter3_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter3_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter4_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter4_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter5_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter5_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter6_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter6_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter7_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter7_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter8_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter8_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter9_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter9_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter10_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter10_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter11_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter11_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter12_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter12_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter13_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter13_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter14_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter14_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter15_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter15_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter16_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter16_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter17_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter17_Map2D");

data = PlayerPrefs.GetString("Saving_Default_chapter18_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter18_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter19_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter19_Map2D");
data = PlayerPrefs.GetString("Saving_Default_chapter20_Map2D", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("Saving_Default_chapter20_Map2D");
        data = PlayerPrefs.GetString("11_Visitor", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("11_Visitor");
        data = PlayerPrefs.GetString("AchievementSave_22", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("AchievementSave_22");
        data = PlayerPrefs.GetString("AchieveSavePath22", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("AchieveSavePath22");
        data = PlayerPrefs.GetString("AchieveSavePath22_LogEvent", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("AchieveSavePath22_LogEvent");
        data = PlayerPrefs.GetString("AudioVolume", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("AudioVolume");
        data = PlayerPrefs.GetString("FirstTime", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("FirstTime");
        data = PlayerPrefs.GetString("HeroBattleRes", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("HeroBattleRes");
        data = PlayerPrefs.GetString("LeaveTime", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("LeaveTime");

        // This key holds an int, so it is read with GetInt and counts as present only when
        // non-zero; a stored zero is not added.
        int intdata = PlayerPrefs.GetInt("New_GameTotalRealTime", 0);
        if (intdata != 0)
            UploadSavePrefabKeyList.Add("New_GameTotalRealTime");

        data = PlayerPrefs.GetString("New_LeaveTime", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("New_LeaveTime");
        data = PlayerPrefs.GetString("New_LoginTime", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("New_LoginTime");

        data = PlayerPrefs.GetString("ChapterGoalData", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("ChapterGoalData");

        data = PlayerPrefs.GetString("ServerID", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("ServerID");

        data = PlayerPrefs.GetString("NewdataSavershop", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSavershop");
        data = PlayerPrefs.GetString("NewdataSaverBulid", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSaverBulid");
        data = PlayerPrefs.GetString("NewdataSaverWork", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSaverWork");
        data = PlayerPrefs.GetString("NewdataSaverHandCraft", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSaverHandCraft");
        data = PlayerPrefs.GetString("NewdataSaverTraning", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSaverTraning");
        data = PlayerPrefs.GetString("NewdataSaverBack", string.Empty);
        if (data.Length > 0)
            UploadSavePrefabKeyList.Add("NewdataSaverBack");
    }

    /// <summary>
    /// Joins the upload keys with a ';' after each, e.g. [A, B] gives "A;B;", the same layout the
    /// manager's GetSavekeyData produces and its ReadKeyList splits. A null list gives an empty
    /// string.
    /// </summary>
    public string GetUploadSavekeyData()
    {
        string savekeydata = string.Empty;

        if (UploadSavePrefabKeyList != null)
        {

            foreach (var k in UploadSavePrefabKeyList)
            {
                savekeydata += k + ";";
            }

        }

        return savekeydata;
    }

    /// <summary>
    /// Requires Game Center sign-in and a non-empty Game Center ID, then builds and sends the blob.
    /// The first entry is stored under SavePlistKey and holds the joined key list. It is followed
    /// by one {&lt;key&gt;value} entry per key and then "@#@#" plus the hash of everything before
    /// it.
    /// </summary>
    public void NetSaving()
    {

        if (!GameCenterManager.GetInstance().GetLocalUserAuthentState)
        {

            TipBox.AddInfo("请登录您Gamecenter，否则无法使用此功能");
            return;
        }

        string gameCenterKey = NGameCenterSaving.GetGameCenterID;
        // The stored server ID, which SavingResult and ReadingResult update from each response, is
        // sent along with the request.
        string serverid = NGameCenterSaving.GetSavingServerID();

        if (string.IsNullOrEmpty(gameCenterKey))
            return;
        if (NFrame.NetWork !=null)
        {
            string netdata = string.Empty;
            if (Manager != null)
            {
                string keylistKey = NSavingManager.SavePlistKey;
                UploadSavePrefabKeyListUpdate();
                // The fixed list is used only when it holds strictly more keys than the manager's
                // list; on a tie the manager's list wins. In both branches the key-list entry is
                // built from the same list whose entries follow it.
                if (Manager.SavePrefabKeyList.Count < UploadSavePrefabKeyList.Count)
                {
                    netdata  +=  ComposeNetData(keylistKey, GetUploadSavekeyData());
                    print("Road11111111111111");
                    foreach (var k in UploadSavePrefabKeyList)
                    {
                        string data = ReadLocalData(k);
                        netdata   +=  ComposeNetData(k, data);
                    }

                    // The hash covers every composed entry. ParseLocalData later cuts the blob
                    // after the last '}', so CompareSaveDataHash rehashes exactly this text.
                    // Example: "{<A>1}" becomes "{<A>1}@#@#" followed by the decimal hash code of
                    // "{<A>1}".
                    string hash = netdata.GetHashCode().ToString();
                    netdata  += "@#@#" + hash;

                    Debug.LogError("Now Save Data is " + netdata);
                    // The text is encoded with Encoding.Default and then Base64; ReadingResult
                    // undoes both steps in the opposite order.
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(netdata);
                    string encodedText = System.Convert.ToBase64String(bytes);
                    NFrame.NetWork.SendRequestData(serverid, gameCenterKey, encodedText, SavingResult);
                }
                else
                {
                    netdata += ComposeNetData(keylistKey, Manager.GetSavekeyData());
                    print("Road222222222222222");
                    foreach (var k in Manager.SavePrefabKeyList)
                    {
                        string data = ReadLocalData(k);
                        netdata += ComposeNetData(k, data);
                    }
                    string hash = netdata.GetHashCode().ToString();
                    netdata += "@#@#" + hash;

                    Debug.LogError("Now Save Data is "+ netdata);
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(netdata);
                    string encodedText = System.Convert.ToBase64String(bytes);
                    NFrame.NetWork.SendRequestData(serverid, gameCenterKey, encodedText, SavingResult);
                }
            }

        }
    }


    /// <summary>
    /// Wraps one entry as {&lt;key&gt;data}, e.g. key "AudioVolume" and data "0.5" give
    /// "{&lt;AudioVolume&gt;0.5}". A null or empty key yields an empty string, so that entry is
    /// left out of the blob.
    /// </summary>
    public string ComposeNetData(string _SaveKey,string _Data)
    {
        if (string.IsNullOrEmpty(_SaveKey))
            return string.Empty;

        string keyData = "<" + _SaveKey + ">";
        string newData = "{" + keyData + _Data + "}";
        return newData;
    }


    /// <summary>
    /// Stores the record ID returned by the server so the next NetSaving call sends it.
    /// </summary>
    public void SavingResult(NetResponseData _data)
    {
        NGameCenterSaving.SetSavingServerID(_data.id.ToString());
    }


    /// <summary>
    /// Requests the blob stored for the Game Center ID, with ReadingResult handling the reply.
    /// Nothing is requested when that ID is empty.
    /// </summary>
    public void LoadServerData()
    {
        string gameCenterKey = NGameCenterSaving.GetGameCenterID;
        string serverid = NGameCenterSaving.GetSavingServerID();

        if (string.IsNullOrEmpty(gameCenterKey))
            return;
        NFrame.NetWork.DownloadData(gameCenterKey, ReadingResult);
    }

    /// <summary>
    /// Decodes the reply from Base64 and Encoding.Default and parses it into entries. When a hash
    /// was found, the entries are written back only if rehashing m_Data matches m_DataHash. On
    /// success each entry is restored to PlayerPrefs, the server ID is stored and the game restarts
    /// so the restored data is read. On a mismatch only a tip is shown and local data is untouched.
    /// </summary>
    public void ReadingResult(NetResponseData _data)
    {

        byte[] bytes = System.Convert.FromBase64String(_data.data);
        string tempdata = System.Text.Encoding.Default.GetString(bytes);
        print(tempdata);
        List<LocalData> LD =  ParseLocalData(tempdata);
        if (HasHash)
        {
            // ParseLocalData must run before this check, because it sets m_Data, m_DataHash and
            // HasHash from the blob just received.
            if (CompareSaveDataHash(m_Data, m_DataHash) && HasHash)
            {
                Debug.LogError("Hash Succeed");
                foreach (var d in LD)
                {
                    RestoreLocalData(d);
                }
                NGameCenterSaving.SetSavingServerID(_data.id.ToString());
                NFrame.ReStartGame();
            }
            else
            {
                Debug.LogError("Hash Fail");
                TipBox.AddInfo("下载存档失败");
            }
        }
        else
        {
            // A blob without a hash is restored without any check.
            Debug.LogError("No Hash");
            foreach (var d in LD)
            {
                RestoreLocalData(d);
            }
            NGameCenterSaving.SetSavingServerID(_data.id.ToString());
            NFrame.ReStartGame();
        }
    }

    // The play time is stored as an int; every other key as a string.
    private string ReadLocalData(string k)
    {
        return k == "New_GameTotalRealTime" ? PlayerPrefs.GetInt(k, 0).ToString() : PlayerPrefs.GetString(k, string.Empty);
    }

    /// <summary>
    /// Mirrors ReadLocalData: the play-time key is written back as an int and skipped if its text
    /// is not a valid int, and every other key is written as a string.
    /// </summary>
    private void RestoreLocalData(LocalData d)
    {
        if (d.LocalKey == "New_GameTotalRealTime")
        {
            int value;
            if (int.TryParse(d.Data, out value))
                PlayerPrefs.SetInt(d.LocalKey, value);
            return;
        }
        PlayerPrefs.SetString(d.LocalKey, d.Data);
    }

    /// <summary>
    /// Scans left to right, collecting the text between each '{' and the next '}', and treats
    /// anything more than four characters past the last '}' as the hash. Each entry is split on
    /// '&gt;' and kept only when it yields exactly two parts, with the leading '&lt;' removed from
    /// the key. Example: "{&lt;A&gt;1}{&lt;B&gt;2}@#@#123" gives A=1 and B=2, m_Data
    /// "{&lt;A&gt;1}{&lt;B&gt;2}" and m_DataHash "123".
    /// </summary>
    public List<LocalData> ParseLocalData(string Data)
    {
        List<LocalData> SaveKeyDataList = new List<LocalData>();
        SaveKeyDataList.Clear();
        int index = 0;
        int maxindex = 0;
        List<string> SaveKeyDatas = new List<string>();
        while (index<Data.Length)
        {
            int firstIndex = Data.IndexOf('{', index);
            int lastIndex = Data.IndexOf('}', index);
            if (lastIndex > maxindex)
                maxindex = lastIndex;

            if ( lastIndex>firstIndex)
            {
                SaveKeyDatas.Add(Data.Substring(firstIndex + 1, lastIndex - firstIndex - 1));
            }
            index = lastIndex + 1;
            // When either brace is not found the scan stops; without this check the -1 from
            // IndexOf would reset index to 0 and the scan would start over.
            if (firstIndex < 0 || lastIndex < 0)
                break;
        }
        maxindex+=1;

        // The four characters skipped are the "@#@#" separator. If nothing follows it, HasHash
        // becomes false and the blob will be restored unchecked.
        if (maxindex + 4 < Data.Length)
        {
            string Hash = Data.Substring(maxindex + 4, Data.Length-maxindex-4);
            string PreData = Data.Substring(0, maxindex);
            m_Data = PreData;
            m_DataHash = Hash;
            HasHash = true;
        }
        else
        {
            HasHash = false;
        }


        foreach (var kdata in SaveKeyDatas)
        {
            string[] temp = kdata.Split('>');
            // A value that itself contains '>' splits into more than two parts and is not
            // restored.
            if (temp.Length == 2)
            {
                temp[0] = temp[0].Remove(0, 1);
                LocalData locatdata = new LocalData(temp[0], temp[1]);
                SaveKeyDataList.Add(locatdata);
            }
        }
        return SaveKeyDataList;
    }

    /// <summary>
    /// Compares the decimal string of Data's hash code with DataHash, the same format NetSaving
    /// appends after the separator.
    /// </summary>
    public  bool CompareSaveDataHash(string Data,string DataHash)
    {

        string temp = Data.GetHashCode().ToString();
        if(temp == DataHash)
        {
            return true;
        }
        return false;
    }
   /// <summary>
   /// One key and its raw text value as parsed from the downloaded blob.
   /// </summary>
   public class LocalData
    {
        public string LocalKey;
        public string Data;
        public LocalData(string Key,string _Data) { LocalKey = Key;Data = _Data; }
    }
}
