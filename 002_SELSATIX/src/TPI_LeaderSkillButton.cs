/*
 * Adds nothing to TPI_GroupOrderColder; the separate type lets the skill window collect leader
 * buttons by type.
 */
using UnityEngine;

public class TPI_LeaderSkillButton : TPI_GroupOrderColder 
{ 

}
