/*
 * One team-member slot. Init binds a unit, activates the slot and sends AddTeamBattleAmont for its
 * class. Each physics step, the slot reads the unit's HP ratio. Above half, it shows the normal
 * colour. At or below half, it shows the warning colour with a blinking alpha. On death or a
 * missing owner, it shows the die colour and sends SubTeamBattleAmont. On the following step it
 * sends TeamDeatRecord with the unit once, which TPWin_TeamState turns into a death entry, then
 * disables itself.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class TPI_TeamNode : MonoBehaviour
{
    NUnit Owner;
    public Image Shower;
    public Color normalCol;
    public Color warnCol;
    public Color dieCol;

    protected BattleClassTpye CurentBattleClass;
    public float PinPangSpeed = 10f;
    bool isDead = false;
    bool isSend = false;
    float LastAlpha = 0.0f;

    public int State
    {
        set
        {
            SetState(value);
        }
    }

    void SetState(int _state)
    {
        switch (_state)
        {
            case 0:
                break;
            case 1:
                break;
        }
    }

    public void Init(NUnit _ob)
    {
        if (_ob == null)
        {
            return;
        }
        Owner = _ob;

        // The low parameter is the class and the high parameter is the amount 1.
        // TPI_TeamBattleClassNumMessage adds this to its count.
        NFrame.MessagePool.Add((int)TheGameMessageID.AddTeamBattleAmont, this.name, "NO_ALL", (int)CurentBattleClass, 1);
        this.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        // The death record is sent one step after death is detected. isSend ensures it goes out
        // once, and disabling the component stops further FixedUpdate calls.
        if (isDead)
        {
            if (!isSend)
            {
                isSend = true;
                NFrame.MessagePool.Add((int)TheGameMessageID.TeamDeatRecord, this.name, "NO_ALL", 0, 0, Owner);
                this.enabled = false;
            }
            return;
        }

        float Ratio = 0f;

        if (Owner != null && Owner.Attribute != null )
        {
            if (Owner.Attribute.LifeState == NCLifeState.lsDead)
            {
                Shower.color = dieCol;
                NFrame.MessagePool.Add((int)TheGameMessageID.SubTeamBattleAmont, this.name, "NO_ALL", (int)CurentBattleClass, 1);

                isDead = true;

                return;
            }

            // For example, 40 of 100 HP gives 0.4, which falls in the warning band below.
            Ratio =  Owner.Attribute.NowHP / Owner.Attribute.MaxHP;     
        }


        // A missing owner is treated the same as a dead unit.
        if (Owner == null)
        {
            isDead = true;
            Shower.color = dieCol;
            NFrame.MessagePool.Add((int)TheGameMessageID.SubTeamBattleAmont, this.name, "NO_ALL", (int)CurentBattleClass, 1);
            return;
        }

        // A ratio of exactly 0.5 counts as a warning. Ratios of 0 or less, or above 1, leave the
        // colour unchanged.
        if (Ratio <= 0.5f && Ratio > 0)
        {
            Shower.color = warnCol;
            Warning();
        }

        else if (Ratio > 0.5f && Ratio <= 1)
        {
            Shower.color = normalCol;
        }


      
    }

    public void Warning()
    {
        if (Shower != null)
        {

            // Alpha bounces back and forth. With speed 10 and a 0.02-second step, it moves 0.2 per
            // step, and the direction flips once it leaves the range 0 to 1, so it can overshoot
            // slightly before turning.
            LastAlpha += PinPangSpeed * Time.fixedDeltaTime;

            if (LastAlpha <= 0 || LastAlpha >= 1)
            {
                PinPangSpeed = PinPangSpeed * -1;
            }

            Color no = Shower.color;
            no.a = LastAlpha;

            Shower.color = no;
        }
    }
}
