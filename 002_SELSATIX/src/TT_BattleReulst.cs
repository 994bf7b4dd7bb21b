using UnityEngine;

public class TT_BattleReulst : MonoBehaviour
{

    public static TT_BattleReulst mInstance = null;

    /// <summary>
    /// This builds the object with new when no instance is set. WinMod_BattleReulst then stays
    /// unset on that object.
    /// </summary>
    public static TT_BattleReulst  Instance
    {
        get { 
        
            if (mInstance==null)
            {
                mInstance = new TT_BattleReulst();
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
