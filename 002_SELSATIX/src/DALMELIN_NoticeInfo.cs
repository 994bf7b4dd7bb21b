/*
 * Each time this object is enabled, it parses GlobalInfo.NoticeInfo, which the notice callbacks
 * store, and hands Content to the resizing list.
 */
using UnityEngine;

public class DALMELIN_NoticeInfo : MonoBehaviour
{
    public NoticeInfo noticeInfo = new NoticeInfo();
    public DALMELIN_NoticeListSizeControll noticeList;
    void OnEnable()
    {
        string str = GlobalInfo.NoticeInfo;
        noticeInfo = ToObject(str);
        noticeList.__Init(noticeInfo.Content);
    }
    //扩展ToJson函数
    public string ToJson()
    {
        return LitJson.JsonMapper.ToJson(noticeInfo);
    }
    //扩展ToObject
    public NoticeInfo ToObject(string json)
    {
        return LitJson.JsonMapper.ToObject<NoticeInfo>(json);
    }
}
