/*
 * Notice payload; the notice list displays only Content.
 */
using UnityEngine;

public class NoticeInfo {
    public string Content;
    public string id = "5863718798111";
    public string ClassName = "NoticeInfo";
}
