/*
 * Keeps a name-to-sprite lookup for UI sprites in two tiers. Sprites assigned in the Inspector are
 * loaded into a static table at Awake, and other code adds sprites at run time through
 * ResisterSprites into a dynamic table. The string indexer checks the static table first, then the
 * dynamic one. Message 1301 with a low parameter of 1 empties only the dynamic table, so the
 * Inspector sprites stay available.
 */
using System.Collections.Generic;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
using UnityEngine;


public class NAtlasManager : NMessageObject {

    protected const string Path = "/UI/heroes";
    public List<Sprite> GlobalUseSprites;

    private Dictionary<string, Sprite> StaticAtlas;
    private Dictionary<string, Sprite> DynamicAtlas;

    #region Property

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged, so Atlas stays
    /// null until one instance has woken.
    /// </summary>
    private static NAtlasManager m_Instance;
    public static NAtlasManager Atlas {
        get {
            return m_Instance;
        }
    }

    #endregion

    #region IMessage

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data) {
        // The message is handled only when the base class accepts it, and the return value passes
        // that result on.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data)) {
            switch (_MessageID) {
            case 1301:
                if (_L == 1) {
                    ClearDynamicDic();
                }
                break;
            }

            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID) {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(1301);
    }
    #endregion


    public void Awake() {
        if (m_Instance == null) m_Instance = this;

        if (GlobalUseSprites != null && GlobalUseSprites.Count > 0) {
            if (StaticAtlas == null) StaticAtlas = new Dictionary<string, Sprite>();
            foreach (Sprite item in GlobalUseSprites) {
                // Null entries are skipped, and when two sprites share a name the first one in the
                // list wins.
                if (item != null && !StaticAtlas.ContainsKey(item.name)) {
                    StaticAtlas.Add(item.name, item);
                }
            }
        }

        if (DynamicAtlas == null) {
            DynamicAtlas = new Dictionary<string, Sprite>();
        }

    }

    /// <summary>
    /// Returns null for a null or empty key and for a name in neither table; a name found in both
    /// returns the static sprite.
    /// </summary>
    public Sprite this[string Key] {
        get {
            if (string.IsNullOrEmpty(Key)) return null;
            if (StaticAtlas != null && StaticAtlas.ContainsKey(Key)) {
                return StaticAtlas[Key];
            }
            if (DynamicAtlas != null && DynamicAtlas.ContainsKey(Key)) {
                return DynamicAtlas[Key];
            }
            return null;
        }
    }

    public void ResisterSprites(List<Sprite> _Sprites) {
        // Does nothing before Awake has created the dynamic table; a name already present keeps
        // its existing sprite.
        if (_Sprites != null && DynamicAtlas != null) {
            foreach (Sprite item in _Sprites) {
                if (item != null && !DynamicAtlas.ContainsKey(item.name)) {
                    DynamicAtlas.Add(item.name, item);
                }
            }
        }
    }

    private void ClearDynamicDic() {
        if (DynamicAtlas != null && DynamicAtlas.Count > 0) {
            DynamicAtlas.Clear();
        }
    }

}
