/*
 * Holds one FeedBackInfo that the feedback window fills, and converts it to and from JSON with
 * LitJson for the network request.
 */
using UnityEngine;

/* 反馈信息类，用于反馈玩家反馈信息 */
public class DALMELIN_FeedbackInfo : MonoBehaviour
{
    public FeedBackInfo feedBackInfo = new FeedBackInfo();  
    
    //扩展ToJson函数
    public string ToJson()
    {
        return LitJson.JsonMapper.ToJson(feedBackInfo);
    }
    //扩展ToObject
    public FeedBackInfo ToObject(string json)
    {
        return LitJson.JsonMapper.ToObject<FeedBackInfo>(json);
    }
    
}
