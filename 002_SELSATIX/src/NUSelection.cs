/*
 * Filters and orders candidate components for skill targeting. SetTargetList picks live candidates
 * from the list by target model, relative to the owner's camp, and stores the result. The GetBy
 * methods filter that stored list by distance from a center, sort it with NUSelectinoCompare_Dist
 * and cap its length; GetEmenyAll and GetSelfAll return it whole. SetTargetList must run first,
 * since every getter reads only its stored result.
 */
using System.Collections.Generic;
using UnityEngine;


public class NUSelectinoCompare_Dist<T> : IComparer<T> where T : Component
{
    public Vector3 Center;
    /// <summary>
    /// Orders by distance from Center, nearest first. Equal distances return 0, and List.Sort may
    /// leave such ties in any order.
    /// </summary>
    public int Compare(T x, T y)
    {
        float xdist = Vector3.Distance(x.transform.position, Center);
        float ydist = Vector3.Distance(y.transform.position, Center);
        if (xdist < ydist)
        {
            return -1;
        }
        if (xdist > ydist)
        {
            return 1;
        }
        return 0;
    }
}

public class NUSelection <T> where T : Component
{
    /// <summary>
    /// Candidate pool given to the constructor; it is kept by reference, not copied.
    /// </summary>
    protected List<T> mList;
	protected NUSelectinoCompare_Dist<T> mCompare_Dist;

    /// <summary>
    /// Result of the last SetTargetList call, read by every getter.
    /// </summary>
    private List<T> mTargetList = new List<T>();

    public NUSelection(List<T> _list) 
    {
        mList = _list;
		mCompare_Dist = new NUSelectinoCompare_Dist<T>();
    }
    
	public List<T> GetALL()
    {
        return mList;
    }


    public void SetTargetList(NKCollecter.NKTargetModel _modle, GameObject _owerGo)
    {
        List<T> reslutList = new List<T>();
        if (_owerGo != null)
        {

            // The owner needs an NUnit, since its camp is the reference for friend and enemy.
            NUnit _unitSelf = _owerGo.transform.GetComponent<NUnit>();
            switch (_modle)
            {
                //己方所有的
                case NKCollecter.NKTargetModel.tmSelfAll:
                    {
                        if (mList != null)
							if(mList.Count > 0)
							{
								for (int i = 0 ;i < mList.Count ; i ++)
								{
									// Every candidate must carry NBAliving. Units with no live
									// unit or that are dead are left out.
									NBAliving _aliving = mList[i].GetComponent<NBAliving>();
									NUnit unit = _aliving.AliveUnit;
									if (unit != null && unit.m_Camp == _unitSelf.m_Camp)
									{ 
										if(unit.UnitLifeState() != NCLifeState.lsDead)
										{
											reslutList.Add(mList[i]);
										}
									}
								}
							}
								
                    }
                    break;

                //随机撞击一个对象
                case NKCollecter.NKTargetModel.tmAny:
                    {
                        // The integer Range excludes its upper bound, so the index runs from 0 to
                        // Count − 1. For an empty list Range(0, 0) returns 0, and the Count check
                        // below keeps it from being used.
                        int index = UnityEngine.Random.Range(0, mList.Count);

                        if (mList.Count > 0 && mList[index] != null)
                        {
                            NBAliving _aliving = mList[index].GetComponent<NBAliving>();
                            NUnit unit = _aliving.AliveUnit;
                            // Unlike the other models, this one does no camp check, so a unit of
                            // either side can be picked.
                            if (unit.UnitLifeState() != NCLifeState.lsDead)
                            { 
                                reslutList.Add(mList[index]);
                            }
                        }
                    }
                    break;
                //最近的敌方
                case NKCollecter.NKTargetModel.tmNearestEmeny:
          
                //最远的敌方
                case NKCollecter.NKTargetModel.tmFarestEmeny:
          
                //敌方所有的
                case NKCollecter.NKTargetModel.tmEmenyAll:
                    {
                        // The nearest and farthest enemy models fall through to this branch. Their
                        // ordering is done later by GetByNearestDistance or GetByFarestDistance.
                        if (mList != null)
							if(mList.Count > 0)
							{
								for (int i = 0 ;i < mList.Count ; i ++)
								{
									NBAliving _aliving = mList[i].GetComponent<NBAliving>();
									NUnit unit = _aliving.AliveUnit;
									if (unit != null)
									{
										// An enemy here is any unit whose camp differs from the
										// owner's.
										if(unit.m_Camp != _unitSelf.m_Camp)
										{
											if(unit.UnitLifeState() != NCLifeState.lsDead)
											{
												reslutList.Add(mList[i]);
											}
										}
									}
								}
							}
								
                    }
                    break;
            }
            
        }
        // A null owner or a model not handled above stores an empty list.
        mTargetList.Clear();
        mTargetList = reslutList;
    }

    public T[] GetByNearestDistance(Vector3 _center,float _dist,int _count)
	{  
        List<T> reslutList = new List<T>();
        if (mTargetList != null)
			if(mTargetList.Count > 0)
			{
				for (int i = 0 ;i < mTargetList.Count ; i ++)
				{
					// The radius is inclusive: a target at exactly _dist is kept.
					float dist = Vector3.Distance(_center, mTargetList[i].transform.position); 
					if(dist <= _dist)
					{
						reslutList.Add(mTargetList[i]);
					}
				}
				mCompare_Dist.Center = _center;
				reslutList.Sort(mCompare_Dist);
			}

        // Example: distances 5, 2 and 8 with _dist 6 give [2, 5]; _count 1 leaves [2]. A _count of
        // 0 or less means no cap.
        if ( _count >0 && reslutList.Count > _count)
        {
            reslutList.RemoveRange(_count, reslutList.Count - _count);
        }
		return  reslutList.ToArray();
    }

	public T[] GetByFarestDistance(Vector3 _center,float _dist,int _count)
	{  
        List<T> reslutList = new List<T>();
        if (mTargetList != null)
			if(mTargetList.Count > 0)
			{
				for (int i = 0 ;i < mTargetList.Count ; i ++)
				{
					float dist = Vector3.Distance(_center, mTargetList[i].transform.position); 
					if(dist <= _dist)
					{
						reslutList.Add(mTargetList[i]);
					}
				}
				mCompare_Dist.Center = _center;
				reslutList.Sort(mCompare_Dist);
				// Reversed so the farthest comes first. In the same example this gives [5, 2], and
				// _count 1 leaves [5].
				reslutList.Reverse();
			}

        if (_count > 0 && reslutList.Count > _count)
        {
            reslutList.RemoveRange(_count, reslutList.Count - _count);
        }
		return  reslutList.ToArray();
    }

    public T[] GetEmenyAll()
    {
        // Returns null rather than an empty array when nothing is stored.
        if (mTargetList.Count < 1)
            return null;
        return mTargetList.ToArray();
    }

    public T[] GetSelfAll()
    {
        if (mTargetList.Count < 1)
            return null;
        return mTargetList.ToArray();
    }

}
