/*
 * Parsed login reply: msgId becomes the global UID, and saveTime selects the new-account path.
 */
using UnityEngine;

public class LoginInfoReturn
{
    public long msgId;
    public long saveTime;
}
