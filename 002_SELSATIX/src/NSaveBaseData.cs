/*
 * Base component for objects whose state the saving manager stores: subclasses override the key,
 * serialize and restore hooks, and destruction removes the object from the manager's save list.
 */
using UnityEngine;

public class NSaveBaseData : MonoBehaviour
{

    /// <summary>
    /// 储存数据
    /// </summary>
	 
    public virtual SELSATIX.NLTable  SaveDataToTable()
    {
        return null;
    }

    /// <summary>
    /// 储存的关键字
    /// </summary>
	 
    public virtual string SaveKey() { return string.Empty; }

    /// <summary>
    /// 接受数据
    /// </summary>
	 
    public virtual void ReadDataToTable(SELSATIX.NLTable _Data)
    {
    
    }

    public virtual void OnDestroy()
    {
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.UnResgisterSaveInterface(this);
        }

    }

}
