/*
 * Three static strings, shared by all code in the process, each starting null.
 */
using UnityEngine;

public class GlobalInfo : MonoBehaviour
{
    public static string NoticeInfo = null;
    public static string AccountInfo = null;
    public static string MapInfo = null;
}
