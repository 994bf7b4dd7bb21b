/*
 * Holds NBRoundRequest, the query a round manager broadcasts; rounds with matching Num add
 * themselves to Result.
 */
using System.Collections.Generic;
using UnityEngine;

public class NBTypes
{
}

public class NBRoundRequest
{
    public int Num;
    public List<NBRound> Result = new List<NBRound>();

    public NBRoundRequest(int _num)
    {
        Num = _num;
    }
}
