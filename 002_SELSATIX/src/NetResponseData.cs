/// <summary>
/// Field names must match the server JSON keys.
/// </summary>
public class NetResponseData
{ 
    //id:响应ID
    public int id;
    //错误码
    public int errorCode;
    //返回的数据
    public string data;
}
