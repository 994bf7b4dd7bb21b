/*
 * Attaches a focus selector to an AI action object; the battle AI manager reads it when choosing a
 * target.
 */
using UnityEngine;



public class TPAI_ActionSelector : MonoBehaviour
{
    public TPAI_Focus.FocusSellector m_Selector;
}
