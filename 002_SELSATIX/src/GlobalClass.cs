using UnityEngine;

public class GlobalClass
{
	
	public static string ServerURLHeader = "http://203.0.113.10:9080/WebRoot";
	public static string GlobalUID = string.Empty;
	public static string MI_UID = string.Empty;
	public static bool Debug_Mode = true;

}
