using UnityEngine;

public class TT_BattleReulst : MonoBehaviour
{

    public static TT_BattleReulst mInstance = null;

    /// <summary>
    /// This looks up the object in the scene when no instance is set, so WinMod_BattleReulst
    /// keeps the value set on that object.
    /// </summary>
    public static TT_BattleReulst  Instance
    {
        get { 
        
            if (mInstance==null)
            {
                mInstance = FindObjectOfType<TT_BattleReulst>();
            }
            return mInstance;
        }
    }

    public Transform WinMod_BattleReulst;



    public void ShowWin()
    {

        WinMod_BattleReulst.gameObject.SetActive(true);



    }


}
