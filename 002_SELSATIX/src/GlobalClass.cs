using UnityEngine;

/// <summary>
/// GlobalUID stays empty until a login reply sets it from msgId.
/// </summary>
public class GlobalClass
{
	
	// Set by the start (Host) from its command line; the default is the server stand-in's default port.
	public static string ServerURLHeader = "http://127.0.0.1:9080/WebRoot";
	public static string GlobalUID = string.Empty;
	public static string MI_UID = string.Empty;
	public static bool Debug_Mode = true;

}
