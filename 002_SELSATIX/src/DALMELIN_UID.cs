/*
 * Holds one string id, set by its constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class DALMELIN_UID
{
    public string id;
    public DALMELIN_UID(string sid)  
    {
        id = sid;
    }
}
