/*
 * Moves the player marker across the hex map one grid at a time, with the camera following, and
 * refreshes the visible map data after each step. A public Move call only builds an iterator and
 * sets Moving. Update then advances that iterator once per frame, so a yielded WaitForSeconds ends
 * only the current frame's work and is not a timed wait. Along a path, each step may use up bread
 * from the expedition team, raises the random battle ratio and records the position on the
 * account. Once the bread runs out, a few more steps are allowed before a message sends the team
 * home.
 */
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;

public class NHexagonMapHero : NMapGrid
{
    protected bool Moving;
    private IEnumerator Mover;
    public int DetectionRange;
    //移动力
    public int MovePower;

    public int HeroCurrentState = -1;
    protected float MoveSpeed = 5.0f;

    protected float CurRandomBattleRatio = 0;
    protected float MaxRandomBattleRatio = 0.2f;
    public NHexagonMapDataController DataControl;

    public float BattleRatio
    {
        get { return CurRandomBattleRatio; }
        set { CurRandomBattleRatio = value; }
    }

    public float MaxBatlleRatio
    {
        get { return MaxRandomBattleRatio; }
        set { MaxRandomBattleRatio = value; }
    }

    public bool IsMove
    {
        get { return Moving; }
    }

    public float CamSpeed = 10;

    public AudioClip MoveClip;

    public void Init(int _X, int _Y, NHexagonMapDataController _DataControl)
    {
        base.Init(_X, _Y);
        HeroCurrentState = 0;
        DataControl = _DataControl;
        // DataControl is indexed by the "X:Y" key built from the new coordinates, so base.Init
        // must run before this lookup.
        transform.position = _DataControl[Key].transform.position;
        if (NHexagonMapManager.Instance != null)
        {
            NHexagonMapManager.Instance.CamMove(transform.position);
        }
        // Unlike the move iterators, this first map refresh runs on Unity's own coroutine
        // scheduler.
        StartCoroutine(DataControl.UpMapDate(this));
    }

    public void Move(NHexagonMapData.MapNearGridTpye Tpye)
    {
        // A call made while a walk is running is ignored; Moving is cleared by Stop or when Update
        // finds the iterator finished.
        if (Moving)
            return;
        NHexagonMapGrid stayGrid = DataControl[Key];
        Moving = true;
        Mover = Move(stayGrid, Tpye);
    }

    protected IEnumerator Move(NHexagonMapGrid stayGrid, NHexagonMapData.MapNearGridTpye Tpye)
    {
        if (stayGrid != null)
        {
            // Takes exactly one step to the neighbour in the given direction, then refreshes map
            // data; X and Y change only on arrival.
            NHexagonMapGrid NextPos = DataControl[stayGrid.Datas[Tpye].Key];
            if (NextPos != null)
            {
                Vector3 dir = (NextPos.transform.position - transform.position).normalized;
                transform.rotation = Quaternion.FromToRotation(transform.up, dir);
                // Each pass moves one frame's worth of distance and stops once the grid is closer
                // than that.
                while (Vector3.Distance(transform.position, NextPos.transform.position) > MoveSpeed * Time.deltaTime)
                {
                    transform.Translate(dir * MoveSpeed * Time.deltaTime, Space.World);
                    if (NHexagonMapManager.Instance != null)
                    {
                        NHexagonMapManager.Instance.CamMove(transform.position);
                    }
                    yield return new WaitForSeconds(Time.deltaTime);
                }

                X = NextPos.X;
                Y = NextPos.Y;
            }
        }

        IEnumerator IEN = DataControl.UpMapDate(this);
        while (IEN.MoveNext())
            yield return 0;
    }

    public void Move(NMapGrid _MoveTager)
    {
        if (Moving)
            return;

        NHexagonMapGrid stayGrid = DataControl[Key];
        HeroCurrentState = 1;
        Moving = true;
        Mover = Move(stayGrid, _MoveTager);
    }

    private bool isOpenDeadStep;
    private int StepNum;

    public bool isIntoEvent;

    private float MoveCostRatio;

    private float MoveCostCount;

    protected IEnumerator Move(NHexagonMapGrid stayGrid, NMapGrid _MoveTager)
    {
        // StepNum is reset only when bread remains, so with no bread it keeps counting across
        // separate Move calls.
        if (CheckMovePower() <= 0)
        {
            isOpenDeadStep = true;
        }
        else
        {
            StepNum = 0;
            isOpenDeadStep = false;
        }

        // Before walking, the camera glides to the hero; CheckCamPos moves it one frame's worth
        // per call and returns true once it has arrived.
        while (!NHexagonMapManager.Instance.CheckCamPos(transform.position, CamSpeed))
        {
            yield return 0;
        }
        Queue<NHexagonMapGrid> Way = new Queue<NHexagonMapGrid>();
        Way.Clear();
        if (stayGrid != null && _MoveTager != null)
        {
            //获取目标点的对岸方向
            NHexagonMapData.MapNearGridTpye tmpTpye = stayGrid.GetMoveTpye(_MoveTager);
            //获取要移动到的目标位置
            NHexagonMapData.NearGridData NextData = null;
            //要移动到的目标为空则停止
            if (stayGrid.Datas.ContainsKey(tmpTpye))
            {
                NextData = stayGrid.Datas[tmpTpye];
            }
            if (NextData == null)
            {
                yield break;
            }

            NHexagonMapGrid NextGird = DataControl[NextData.Key];
            if (NextGird != null)
            {
                Way.Enqueue(NextGird);
                // Builds the path greedily: from each grid it takes the neighbour in the direction
                // GetMoveTpye picks toward the target, and stops early if that neighbour or its
                // grid is missing, so the path may end short of the target.
                while (NextGird.X != _MoveTager.X || NextGird.Y != _MoveTager.Y)
                {
                    tmpTpye = NextGird.GetMoveTpye(_MoveTager);
                    if (!NextGird.Datas.ContainsKey(tmpTpye))
                    {
                        break;
                    }
                    NextData = NextGird.Datas[tmpTpye];
                    NextGird = DataControl[NextData.Key];
                    if (NextGird == null)
                    {
                        break;
                    }
                    Way.Enqueue(NextGird);
                }
            }

            while (Way.Count > 0)
            {
                // Stop takes effect only between tiles; a tile already being walked is finished
                // first.
                if (!Moving)
                    yield break;
                if (MoveClip != null)
                {
                    NFrame.Play2DAudio(MoveClip);
                }
                NHexagonMapGrid NextPos = Way.Dequeue();

                if (NextPos != null)
                {
                    Vector3 dir = (NextPos.transform.position - transform.position).normalized;
                    float Angle = 0.0f;
                    Vector3 aix = Vector3.Cross(Vector3.up, dir.normalized);
                    // Angle between world up and the move direction, in degrees; for example, a
                    // direction of (1,0,0) gives 90.
                    Angle = Mathf.Acos(Vector3.Dot(Vector3.up, dir.normalized)) * 57.29578f;
                    if (Angle < 180)
                    {
                        // Cross(up, dir).z equals -dir.x, so its sign turns the angle clockwise
                        // for moves to the right; the (1,0,0) case becomes -90. A straight-down
                        // move gives 180 and keeps it.
                        Angle *= aix.normalized.z;
                    }
                    transform.rotation = Quaternion.Euler(0.0f, 0.0f, Angle);
                    while (Vector3.Distance(transform.position, NextPos.transform.position) > MoveSpeed * Time.deltaTime)
                    {
                        transform.Translate(dir * MoveSpeed * Time.deltaTime, Space.World);
                        if (NHexagonMapManager.Instance != null)
                        {
                            NHexagonMapManager.Instance.CamMove(transform.position);
                        }
                        yield return new WaitForSeconds(Time.deltaTime);
                    }

                    X = NextPos.X;
                    Y = NextPos.Y;
                    // Grows by 0.01 per tile, so starting from 0 the default cap of 0.2 is reached
                    // after 20 tiles.
                    if (CurRandomBattleRatio < MaxRandomBattleRatio)
                    {
                        CurRandomBattleRatio += 0.01f;
                    }

                    UpDateAccountData();
                }
                //由于路径计算是依照EP计算的....所以有误差 暂时先这样修正
                transform.position = NextPos.transform.position;
                //拉取 XY 周围视野内的区块数据
                IEnumerator IEN = DataControl.UpMapDate(this);
                while (IEN.MoveNext())
                    yield return 0;
                // A tile that entered an event is exempt from both the bread charge and the
                // dead-step count, and the flag is cleared for the next tile.
                if (!isIntoEvent)
                {
                    if (isOpenDeadStep)
                    {
                        // The power check below stops the walk after every tile while there is no
                        // bread, so each tile is a separate call: StepNum goes 0→1→2→3, and the
                        // fourth such tile sends 61008.
                        if (StepNum >= 3)
                        {
                            NFrame.MessagePool.Add(61008, "hero", "NO_ALL", 0, 0, null);
                            yield break;
                        }
                        StepNum += 1;
                    }
                    else
                    {
                        UpDateRoleData();
                    }
                }
                else
                {
                    isIntoEvent = false;
                }
                // Checked after every tile, so the walk halts as soon as the last bread is used.
                if (CheckMovePower() <= 0)
                {
                    NFrame.AddMessage(11770, "HeroTeam", "NO_ALL", 0, 0, null);
                    Stop();
                }
            }
        }
    }

    public void Stop()
    {
        Moving = false;
    }

    /// <summary>
    /// Drives Mover by hand once per frame; when the iterator ends, it clears both Mover and Moving
    /// so a new Move call is accepted.
    /// </summary>
    public void Update()
    {
        if (Mover != null)
        {
            if (!Mover.MoveNext())
            {
                Mover = null;
                Moving = false;
            }
        }
    }

    public void UpDateAccountData(int SceneID)
    {
        if (NFrame.Account != null && NFrame.SceneManager != null)
        {
            NFrame.Account.UpdataCurData(SceneID, X, Y);
        }
    }

    public void UpDateAccountData()
    {
        int scenetype = (int)(NFrame.SceneManager.GetCurrentScene());
        // Scene values of 100000 or more give s ≥ 1 and are not recorded; for example, 100002
        // gives 1.00002.
        var s = scenetype / 100000.0f;
        if (s >= 1)
            return;
        if (NFrame.Account != null && NFrame.SceneManager != null)
        {
            NFrame.Account.UpdataCurData((int) (NFrame.SceneManager.GetCurrentScene()), X, Y);
        }
    }

    public void UpDateRoleData()
    {
        // The cost builds up across tiles: a MovePower of 50 adds 0.5 per tile, so one bread is
        // removed every second tile.
        MoveCostRatio = MovePower / 100.0f;

        if (NFrame.Account != null && NFrame.Account.Role != null &&
            NFrame.Account.Role.RoleExpeditionTeamPacket != null &&
            NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.ContainsKey(NHexagonMapManager.Breadkey))
        {
            MoveCostCount += MoveCostRatio;
            if (MoveCostCount >= 1)
            {
                MoveCostCount -= 1;
                NFrame.Account.Role.RoleExpeditionTeamPacket.RemoveItemEX(NHexagonMapManager.Breadkey, (int) 1);
            }
        }
    }

    public int CheckMovePower()
    {
        if (NFrame.Account != null && NFrame.Account.Role != null &&
            NFrame.Account.Role.RoleExpeditionTeamPacket != null &&
            NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.ContainsKey(NHexagonMapManager.Breadkey))
        {
            // Move power is the team's count of the bread item; it is 0 when any link in the chain
            // is missing.
            return NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items[NHexagonMapManager.Breadkey].Count;
        }
        return 0;
    }

    public void RandomBattleBegin()
    {
        CurRandomBattleRatio = 0;
    }
}
