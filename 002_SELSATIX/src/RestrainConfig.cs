/*
 * Restraint table of attacker and defender profession pairs. Read takes RestrainList from
 * NFrame.ResourceManager, and GetItem scans the list in order, returning the first matching pair.
 */
using SELSATIX.U3D.Frame;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
/// <summary>
/// 克制配置表
/// </summary>
public class RestrainConfig
{
    public List<RestrainObject> ConfigObjects;

    public RestrainObject GetItem(int atk_prof, int def_prof)
    {
       foreach (var item in ConfigObjects)
       {
           if(item.atk_prof == atk_prof && item.def_prof == def_prof)
           {
               return item;
           }
       }
       // Example: pair (2, 3) absent, so a warning is logged and a new object is returned with
       // restrain_rate 1. It is not added to the table, so the next lookup scans and warns again.
       Debug.LogWarning("atk_prof: " + atk_prof + " ,def_prof: " + def_prof  +" not exists in table Restrain.");
       return new RestrainObject(){ atk_prof = atk_prof, def_prof= def_prof, restrain_rate = 1};
    }

    public void Read()
    {
        if (NFrame.ResourceManager != null)
            ConfigObjects = NFrame.ResourceManager.RestrainList;
    }

    private bool IsExist(RestrainObject _obj)
    {
        foreach (var item in ConfigObjects)
        {
            if (item.atk_prof == _obj.atk_prof && item.def_prof == _obj.def_prof)
            {
                return true;
            }
        }
        return  false;
    }
}
