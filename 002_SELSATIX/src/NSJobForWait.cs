/*
 * Job that only runs NSJob's default work: waiting Duration seconds.
 */
using SELSATIX.U3D;
using UnityEngine;

public class NSJobForWait : NSJob
{
}
