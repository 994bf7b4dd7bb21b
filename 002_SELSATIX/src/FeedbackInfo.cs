/*
 * Feedback payload serialized by LitJson; field names become JSON keys, and id and className carry
 * fixed defaults.
 */
using UnityEngine;

public class FeedBackInfo
{
    public string title;
    public string content;
    public string qq;
    public string mobine;
    public string email;
    public string version;
    public string updateTime;
    public int platformID;
    public string id = "5863718798111";
    public string className = "FeedBackInfo";
}
