/*
 * Subclass of NMNagivate that adds and overrides nothing, so it behaves exactly as its base.
 */
using UnityEngine;

public class NMNagivate_Astart : NMNagivate
{
}
