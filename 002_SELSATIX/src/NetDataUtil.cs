/*
 * Parses a JSON response into NetResponseData with DeJson, and logs its error code.
 */
using UnityEngine;

public class NetDataUtil
{
    public static NetResponseData covertToNetResponseData(string response)
    {
        DeJson.Deserializer ser = new DeJson.Deserializer();
        NetResponseData tempdata = ser.Deserialize<NetResponseData>(response);
        return tempdata;
    }

    public static void ResonseLogic(NetResponseData _ResData)
    { 
        Debug.Log("_ResData返回的数据"+_ResData.errorCode);
    }
}
