/*
 * Holds one property type and its related types, registered by AttributeRelationShipTable.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteTia;

/// <summary>
/// 属性克制表
/// </summary>
public class AttrubuteRelationShipNode : MonoBehaviour {

    public TP_CPropType CurrentTpye;
    public List<TP_CPropType> RelationList;

}
