/*
 * Keeps a static map from property type to its relation node, shared by every instance and kept
 * across scene loads. Awake prunes dead entries, then registers each child node, inactive ones
 * included; GetAttrubutRelation reads the map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 属性关系记录表
/// </summary>
public class AttributeRelationShipTable : MonoBehaviour
{
    public static Dictionary<ObteTia.TP_CPropType, AttrubuteRelationShipNode> RelationDic;


    #region 组件
    public void Awake()
    {

        if (RelationDic == null)
        {
            RelationDic = new Dictionary<ObteTia.TP_CPropType, AttrubuteRelationShipNode>();
        }
        else
        {
            // Drop entries whose nodes were destroyed with an unloaded scene.
            foreach (var key in new List<ObteTia.TP_CPropType>(RelationDic.Keys))
            {
                if (RelationDic[key] == null)
                {
                    RelationDic.Remove(key);
                }
            }
        }
       AttrubuteRelationShipNode[]  nodeChild = GetComponentsInChildren<AttrubuteRelationShipNode>(true);
       foreach (var child in nodeChild)
       {
           // Add throws on a type already present, so two children with the same CurrentTpye, or a
           // second live table, stop the loop there.
           RelationDic.Add(child.CurrentTpye,child);
       }
    }
#endregion

    public static AttrubuteRelationShipNode GetAttrubutRelation (ObteTia.TP_CPropType Tpye )
    {
        if(RelationDic!=null&& RelationDic.ContainsKey(Tpye))
        {
            return RelationDic[Tpye];
        }

        // Returns null before any table has woken, or for an unregistered type.
        return null ;
    }


}
