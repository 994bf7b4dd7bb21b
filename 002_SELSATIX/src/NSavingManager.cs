/*
 * Coordinates saving through a static instance, a list of registered save components, and a list
 * of PlayerPrefs keys that is itself stored under SavePlistKey as a ';'-joined string. Save writes
 * that key list and then passes each registered component's table, stored under "Saving_Default_"
 * plus its key, to the local saver. Read rebuilds a table from the stored text and hands it to the
 * component. Upload and download requests go to the network saver, and SaveString records each key
 * it writes in the key list that uploads use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class NSavingManager : MonoBehaviour
{
    public const string SavePlistKey = "SaveKeyList";
    public const string SavingKey = "Saving_Default_";

    public NLocalSaving m_LocalSaving;
    public NNetSaving m_NetSaving;

    protected List<NSaveBaseData> SaveList;
    public List<string> SavePrefabKeyList;


    protected static NSavingManager m_Instance;

    public static NSavingManager Instance
    {
        get { return m_Instance; }
    }

    private void Awake()
    {
        // The last instance to wake becomes the one that SaveString and the components' OnDestroy
        // use.
        m_Instance = this;
        if (SavePrefabKeyList == null)
        {
            SavePrefabKeyList = new List<string>();
            SavePrefabKeyList.Clear();
        }

        if (m_LocalSaving == null)
        {
            m_LocalSaving = GetComponentInChildren<NLocalSaving>();
        }
        if (m_NetSaving == null)
        {
            m_NetSaving = GetComponentInChildren<NNetSaving>();

        }
    }
    /// <summary>
    /// Appends the keys stored as "A;B;" to SavePrefabKeyList, skipping the empty piece after the
    /// trailing ';'. With nothing stored, only SavePlistKey itself is added. The list is not
    /// cleared first.
    /// </summary>
    public void ReadKeyList()
    {
        string text = PlayerPrefs.GetString(SavePlistKey, string.Empty);
        if (string.IsNullOrEmpty(text))
            SavePrefabKeyList.Add(SavePlistKey);

        else
        {

            string[] temp = text.Split(';');
            foreach (var t in temp)
            {
                if (!string.IsNullOrEmpty(t))
                    SavePrefabKeyList.Add(t);
            }

        }
    }

    public string GetSavekeyData()
    {
        string savekeydata = string.Empty;

        if (SavePrefabKeyList != null)
        {

            foreach(var k in SavePrefabKeyList)
            {
                savekeydata += k + ";";
            }
           
        }

        return savekeydata;
    }
    public void SaveKeyListData()
    {
        string savekeydata = GetSavekeyData();
        PlayerPrefs.SetString(SavePlistKey, savekeydata);
    }

    /// <summary>
    /// The key list is written first. Components are saved only while a local saver is present, and
    /// null entries are skipped.
    /// </summary>
    public void Save()
    {
        SaveKeyListData();
        if (SaveList == null)
            return;
        foreach (var d in SaveList)
        {
            if (d != null && m_LocalSaving != null)
            {
                string key = SavingKey + d.SaveKey();
                string data = d.SaveDataToTable().ToString();
                m_LocalSaving.LocalSaving(key, data);
            }
        }
    }
    /// <summary>
    /// Saves on quit only when no scene change is in progress and NFrame.Account is true.
    /// </summary>
    public void OnApplicationQuit()
    {
        if (NFrame.SceneManager != null)
        {
            if(NFrame.SceneManager.m_ChangingScene == false && NFrame.Account)
            {
                Save();
            }
        }

    }
    public void Save(NSaveBaseData _Interface)
    {
        SaveKeyListData();
        if (_Interface != null && m_LocalSaving != null)
        {
            string key = SavingKey + _Interface.SaveKey();
            string data = _Interface.SaveDataToTable().ToString();

            m_LocalSaving.LocalSaving(key, data);
        }
    }

    public void Read(NSaveBaseData _Interface)
    {
        if (_Interface != null && m_LocalSaving != null)
        {
            string key = SavingKey + _Interface.SaveKey();
            string data = m_LocalSaving.LocalReading(key);
            // "KeyNone" is what the local saver returns for this key when it has no data, and the
            // component then receives null.
            if (data == "KeyNone")
            {
                _Interface.ReadDataToTable(null);
            }
            else
            {
                {
                    // NLTable.CharSplit is static, so setting ',' here also affects every table
                    // built later; '#' is passed to the constructor separately.
                    if (!SELSATIX.NLTable.CharSplit.Equals(','))
                        SELSATIX.NLTable.CharSplit = ',';
                }

                SELSATIX.NLTable t = new SELSATIX.NLTable(data, '#');
                _Interface.ReadDataToTable(t);
            }
        }
    }



    /// <summary>
    /// 将数据上传到服务器
    /// </summary>
	 
    public void UpLoadSaveToServer()
    {
        if (m_NetSaving != null)
        {
            m_NetSaving.NetSaving();
        }
    }

    /// <summary>
    /// 下载服务器数据覆盖本地数据
    /// </summary>
	 
    public void DownLoadSaveChangeLocalSave()
    {
        if (m_NetSaving != null)
        {
            m_NetSaving.LoadServerData();

        }
    }






    public IEnumerator SaveAsyn()
    {
        yield return 0;
    }

    public IEnumerator SaveAsyn(NSaveBaseData _Interface)
    {
        yield return 0;
    }

    /// <summary>
    /// The list is created on first registration, and a null component is ignored.
    /// </summary>
    public void ResgisterSaveInterface(NSaveBaseData _SaveInterface)
    {
        if (SaveList == null)
        {
            SaveList = new List<NSaveBaseData>();
        }

        if (_SaveInterface != null)
        {
            SaveList.Add(_SaveInterface);
        }
    }

    public void UnResgisterSaveInterface(NSaveBaseData _SaveInterface)
    {
        if (SaveList != null && SaveList.Contains(_SaveInterface))
        {
            SaveList.Remove(_SaveInterface);
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only those in SavePrefabKeyList.
    /// </summary>
    public static void ClearAllSave()
    {

        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Without a manager instance the value is not written at all. Otherwise the key is added once
    /// to SavePrefabKeyList, so later key-list saves and uploads include it.
    /// </summary>
    public static void SaveString(string _Key, string _Value)
    {
        if (Instance == null)
        {
            return;
        }

        if (Instance.SavePrefabKeyList == null)
        {
            Instance.SavePrefabKeyList = new List<string>();

        }
        if (!Instance.SavePrefabKeyList.Contains(_Key))
            Instance.SavePrefabKeyList.Add(_Key);

        PlayerPrefs.SetString(_Key, _Value);
    }





}
