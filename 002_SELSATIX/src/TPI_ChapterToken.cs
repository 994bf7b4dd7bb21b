/*
 * A clickable chapter entry in the portal window. Init labels the entry and hooks up the click. A
 * click records the target chapter and the current chapter in the account data, then reloads the
 * current scene.
 */
using UnityEngine;
using UnityEngine.UI;

using SELSATIX.U3D.Utilities;
using SELSATIX.U3D.Frame;

public class TPI_ChapterToken : MonoBehaviour
{
    public Text ChapterName;
    public Button Button;

    TPIWin_PortalWindow m_Window;
    NHexagonMapData.ChapterInfo m_Info;

    public void Init(NHexagonMapData.ChapterInfo _Info, TPIWin_PortalWindow _Window)
    {
        if (ChapterName != null && _Info != null)
        {
            ChapterName.text = _Info.name.Text();
        }

        m_Window = _Window;
        m_Info = _Info;

        if (Button != null)
        {
            // Each call to Init adds another listener, so calling Init twice on one token would
            // run the portal logic twice per click.
            Button.onClick.AddListener(ProtalToOtherCharpter);

        }      
    }
    
    public void ProtalToOtherCharpter()
    {       
        // Without an account, the click does nothing.
        if (NFrame.Account != null)
        {
            // RoleChangeScene runs first, then both scene symbols are written, and only then is
            // the level reloaded, so the reload sees the new target chapter. The previous chapter
            // is taken from NHexagonMapManager's selected chapter symbol.
            NFrame.Account.RoleChangeScene((int)NFrame.SceneManager.GetCurrentScene(), 0, 0, 0);
            NFrame.Account.m_CurData.AtSceneSymbol = m_Info.chapter_symbol;
            NFrame.Account.m_CurData.LastAtSceneSymbol = NHexagonMapManager.Instance.SelectCurChapterSymbol;

            NFrame.SceneManager.ReloadCurrentLevel();
        }
      

    }

}
