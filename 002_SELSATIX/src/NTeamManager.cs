/*
 * Declares a NMessageObject subclass that adds no members.
 */
using UnityEngine;

public class NTeamManager : NMessageObject {
	

}
