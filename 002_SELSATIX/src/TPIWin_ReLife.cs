/*
 * Shows a window that lists dead heroes as cards, one card per save ID, built from the account
 * role's death-hero dictionary each time the window is enabled. Cards are made from a prefab and
 * added to a grid layout. If a card for a save ID already exists, only its count is refreshed, so
 * reopening the window does not duplicate cards. Each card calls back into the window to open the
 * shared revive/bury dialog, and to be unregistered once its count reaches zero. Closing hides the
 * dialog and this window and opens the main city window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPIWin_ReLife : TPUIWindow
{
    public TP_DeadHeroCardInfo DeadHeroPrefab;

    /// <summary>
    /// Keyed by the hero's save ID, which is also the card's CurSymbol; RemoveCardInfo relies on
    /// that match to drop the entry.
    /// </summary>
    private Dictionary<string, TP_DeadHeroCardInfo> CardInfo;

    public NIGridLayoutManager LayoutManager;

    public TPI_ReLifeHeroDialogControl DialogControl;

    /// <summary>
    /// Adds no handling of its own and returns whatever the base reports.
    /// </summary>
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    /// <summary>
    /// The dictionary survives disable and enable, so cards built on an earlier opening are reused;
    /// entries missing from the role's dictionary are not touched here and leave only through
    /// RemoveCardInfo.
    /// </summary>
    public void OnEnable()
    {
        if (CardInfo == null)
        {
            CardInfo = new Dictionary<string, TP_DeadHeroCardInfo>();
        }
        if ((NFrame.Account != null) && (NFrame.Account.Role != null) && (NFrame.Account.Role.m_DeathHeroDic != null))
        {
            foreach (NSaveInfoData item in NFrame.Account.Role.m_DeathHeroDic.Values)
            {
                if (CardInfo.ContainsKey(item.SaveID))
                {
                    // Example: an existing card whose save ID now has Num 3 just shows 3; its
                    // icon, name and colour are not rebuilt.
                    CardInfo[item.SaveID].ResetCardInfo(item.Num);
                }
                else
                {
                    if (DeadHeroPrefab != null)
                    {
                        TP_DeadHeroCardInfo temp = Instantiate(DeadHeroPrefab) as TP_DeadHeroCardInfo;
                        if (temp != null)
                        {
                            LayoutElement element = temp.GetComponent<LayoutElement>();
                            LayoutManager.AddLayoutElement(element);
                        }
                        // Passing this window lets the card later call OpenRelifeHeroDialog and
                        // RemoveCardInfo.
                        temp.InitCardInfo(item.SaveID, item.Num, this);
                        CardInfo.Add(item.SaveID, temp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The dialog is activated before it is filled; SetDialogInfo reads the card's HeroData to
    /// build its text.
    /// </summary>
    public void OpenRelifeHeroDialog(TP_DeadHeroCardInfo HeroInfo)
    {
        DialogControl.gameObject.SetActive(true);
        DialogControl.SetDialogInfo(HeroInfo);
    }

    /// <summary>
    /// Unregisters the card from the dictionary and the layout manager; this method itself destroys
    /// no object.
    /// </summary>
    public void RemoveCardInfo(TP_DeadHeroCardInfo HeroInfo)
    {
        if (HeroInfo != null)
        {
            CardInfo.Remove(HeroInfo.CurSymbol);
            LayoutElement element = HeroInfo.GetComponent<LayoutElement>();
            if (LayoutManager != null)
            {
                LayoutManager.RemoveLayoutElement(element);
            }
        }
    }

    public void OnBtn_CloseClick()
    {
        if (DialogControl.gameObject.activeInHierarchy)
        {
            DialogControl.gameObject.SetActive(false);
        }
        // The main city window is opened before this one is hidden.
        UIManager.OpenWindow("MainCity");
        this.gameObject.SetActive(false);
    }

}
