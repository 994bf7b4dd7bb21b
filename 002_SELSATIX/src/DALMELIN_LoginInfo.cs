/*
 * Holds the outgoing login request and the last parsed server reply, both converted with LitJson;
 * the submit button fills loginInfo, sends ToJson, then stores the reply through ToObjectReturn.
 */
using UnityEngine;

/* 登录信息类 */
public class DALMELIN_LoginInfo : MonoBehaviour
{

    public LoginInfo loginInfo = new LoginInfo();
    public LoginInfoReturn loginInfoReturn = new LoginInfoReturn();

    //扩展ToJson函数
    public string ToJson()
    {
        return LitJson.JsonMapper.ToJson(loginInfo);
    }
    //扩展ToObject
    public LoginInfo ToObject(string json)
    {

        return LitJson.JsonMapper.ToObject<LoginInfo>(json);
    }

    public void ToObjectReturn(string json)
    {
        loginInfoReturn = LitJson.JsonMapper.ToObject<LoginInfoReturn>(json);
    }

}
