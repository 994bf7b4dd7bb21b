/*
 * Login request payload; serverid and type default to 1 and are overwritten on submit.
 */
using UnityEngine;

public class LoginInfo {

    public string id = "5863718798111";
    public int serverid = 1;
    public int type = 1;
    public string password;
    public string className = "LoginInfo";
}
