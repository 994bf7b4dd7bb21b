/*
 * Stores slot positions keyed by index 0..n-1 in a dictionary, used both as local formation
 * offsets and as recorded world targets. SetPos rebuilds the map, SetPosByIndex only overwrites
 * existing slots, and the indexer returns Vector3.zero for a missing one. Static presets build a
 * new instance on every access, so callers may change theirs freely.
 */
using UnityEngine;
using System.Collections.Generic;

 /// <summary>
 /// 站位 编号方式是从上到下，从左到右
 /// </summary>
[System.Serializable]
public class NTPostion 
{
    public Dictionary<int, Vector3> Poses = new Dictionary<int, Vector3>();


    public NTPostion(params Vector3[] _poses)
    {
        SetPos(_poses);
    }

    public void SetPos(params Vector3[] _poses)
    {
        // Passing null leaves the map empty with Count 0.
        Poses.Clear();
        if (_poses == null)
        {
            return;
        }

        for (int i = 0; i < _poses.Length; i++ )
        {
            Poses.Add(i, _poses[i]);
        }

    }

    public int Count
    {
        get
        {
            return Poses.Count;
        }
    }

    public void SetPosByIndex(int _index , Vector3 _pos)
    {
        // Only indices 0 to Count-1 are updated; any other index is ignored and no key is added.
        for(int i = 0 ; i < Poses.Count ; ++i)
        {
            if(i == _index)
            {
                Poses[i] = _pos;
                return;
            }
        }
    }

    public Vector3 this[int _index]
    {
        get
        {
            if (Poses.ContainsKey(_index))
            {
                return Poses[_index];
            }
            // Example: on a five-slot map, index 5 reads as the origin.
            return Vector3.zero; 
        }
    }

    public static NTPostion Default
    {
        get
        {
            return new NTPostion(new Vector3[] {
                                 new Vector3(0,0,0),
                                 new Vector3(0,0,-1),
                                 new Vector3(0,0,-2),
                                 new Vector3(0,0,-3),
                                 new Vector3(0,0,-4),
            });
        }
    }

    public static NTPostion GetDefaultForTrans(NTPosNode[] nodes)
    {
        List<Vector3> CurrentPos = new List<Vector3>();
        CurrentPos.Clear();
        // Slot order follows the array order, not NTPosNode.Index. Each slot is the node's
        // localPosition relative to its parent.
        foreach (NTPosNode Node in nodes)
        {
            CurrentPos.Add(Node.transform.localPosition);
        }
        return new NTPostion(CurrentPos.ToArray());
    }

    public static NTPostion Default111_
    {
        get
        {
            return new NTPostion(new Vector3[] {
                                 new Vector3(0,0,0),
                                 new Vector3(1,0,0),
                                 new Vector3(2,0,0),
                                 new Vector3(3,0,0),
                                 new Vector3(4,0,0),
            });
        }
    }

    public static NTPostion Default123
    {
        get
        {
            // Six slots in rows of one, two and three: one at z=1, two at z=0 and three at z=-1.
            return new NTPostion(new Vector3[] {
                                 new Vector3(0,0,1),
                                 new Vector3(-1,0,0),
                                 new Vector3(1,0,0),
                                 new Vector3(-1,0,-1),
                                 new Vector3(0,0,-1),
                                 new Vector3(1,0,-1),
            });
        }
    }
}
