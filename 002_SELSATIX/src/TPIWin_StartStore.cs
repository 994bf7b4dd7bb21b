/*
 * Steps through a list of story pages one at a time, in two modes chosen by IsEnd. With IsEnd
 * false the window shows page 0 and starts BGMClip in Awake, and finishing the last page enters
 * battle, shows BattleFly and hides the window. With IsEnd true the window hides itself in Start
 * and waits for message 11306, which hides BattleFly, shows the window, restarts the music and
 * shows page 0. Finishing the last page in that mode writes scene fields to the current account,
 * saves and loads the main city. Both OK handlers behave the same.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;

public class TPIWin_StartStore : NIWindow
{
    public List<TPI_StoreInfo> InfoList;
    public Transform BattleFly;
    /// <summary>
    /// Index of the visible page. It reaches InfoList.Count after the last page, and from then on
    /// both OK handlers do nothing until 11306 resets it.
    /// </summary>
    protected int InfoIndex = 0;

    public bool IsEnd = false;
    public AudioClip BGMClip;
    protected override void Awake()
    {
        base.Awake();
        // In end mode Awake does nothing; the pages wait for 11306.
        if (!IsEnd)
        {
            InfoIndex = 0;
            if (InfoList != null && InfoList.Count > InfoIndex)
            {
                if (!InfoList[InfoIndex].gameObject.activeInHierarchy)
                {
                    InfoList[InfoIndex].gameObject.SetActive(true);
                }
            }
            if (NFrame.AudioManager != null)
            {
                NFrame.AudioManager.PlayBGM(BGMClip, true);
            }
        }
    }


    protected override void Start()
    {
        base.Start();
        // Start runs after Awake, so an end-mode window is inactive before its first frame, and
        // only 11306 brings it back.
        if (IsEnd && gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11306:
                    // Outside end mode 11306 is ignored.
                    if (IsEnd)
                    {
                        if (BattleFly != null)
                        {
                            BattleFly.gameObject.SetActive(false);
                        }
                        gameObject.SetActive(true);
                        NFrame.AudioManager.PlayBGM(BGMClip, true);

                        InfoIndex = 0;
                        if (InfoList != null && InfoList.Count > InfoIndex)
                        {
                            if (!InfoList[InfoIndex].gameObject.activeInHierarchy)
                            {
                                InfoList[InfoIndex].gameObject.SetActive(true);
                            }
                        }
                    }
                    break;
            }

            return true;
        }

        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11306);
        
    }

    /// <summary>
    /// Each click hides the current page and advances. Example with three pages: the first two
    /// clicks show pages 1 and 2, and the third sets InfoIndex to 3, which equals the count and
    /// finishes.
    /// </summary>
    public void Onbtn_okClick()
    {
        if (InfoList != null && InfoList.Count > InfoIndex)
        {
            if (InfoList[InfoIndex].gameObject.activeInHierarchy)
            {
                InfoList[InfoIndex].gameObject.SetActive(false);
            }

            InfoIndex++;
            if (InfoIndex >= InfoList.Count)
            {
                if (IsEnd)
                {
                    // If no account is loaded, nothing finishes and InfoIndex stays at the count,
                    // so further clicks are ignored.
                    if (NFrame.Account != null)
                    {
                        NFrame.Account.m_CurData.AtSceneID = 2;
                        NFrame.Account.m_CurData.AtSceneSymbol = string.Empty;
                        NFrame.Account.m_CurData.LastAtSceneSymbol = "chapter1";
                        // Saves before loading, so the new scene fields are stored before the
                        // scene changes.
                        NSavingManager.Instance.Save();                      
                        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_MainCity);
                    }
					
                }
                else
                {
                    // Enters battle with an empty string and leaves BattleFly showing in place of
                    // this window.
                    TPWorldGameManager.EnterBattle(string.Empty);
                    if (BattleFly != null)
                    {
                        BattleFly.gameObject.SetActive(true);
                    }
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (!InfoList[InfoIndex].gameObject.activeInHierarchy)
                {
                    InfoList[InfoIndex].gameObject.SetActive(true);
                }
            }

        }
    }
    /// <summary>
    /// Identical to Onbtn_okClick and sharing InfoIndex, so either button advances the same pages.
    /// </summary>
    public void Onbtn_ok2Click()
    {
        if (InfoList != null && InfoList.Count > InfoIndex)
        {
            if (InfoList[InfoIndex].gameObject.activeInHierarchy)
            {
                InfoList[InfoIndex].gameObject.SetActive(false);
            }

            InfoIndex++;
            if (InfoIndex >= InfoList.Count)
            {
                if (IsEnd)
                {
                    if (NFrame.Account != null)
                    {
                        NFrame.Account.m_CurData.AtSceneID = 2;
                        NFrame.Account.m_CurData.AtSceneSymbol = string.Empty;
                        NFrame.Account.m_CurData.LastAtSceneSymbol = "chapter1";
                        NSavingManager.Instance.Save();                        
                        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_MainCity);
                    }
                }
                else
                {
                    TPWorldGameManager.EnterBattle(string.Empty);
                    if (BattleFly != null)
                    {
                        BattleFly.gameObject.SetActive(true);
                    }
                    gameObject.SetActive(false);
                }
            }
            else
            { 
                if (!InfoList[InfoIndex].gameObject.activeInHierarchy)
                {
                    InfoList[InfoIndex].gameObject.SetActive(true);
                }
            }

        }
    
    }
}
