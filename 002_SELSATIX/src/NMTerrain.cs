/*
 * Empty map subsystem that only inherits NMSub's parent-map lookup.
 */
using UnityEngine;

public class NMTerrain : NMSub
{

}
