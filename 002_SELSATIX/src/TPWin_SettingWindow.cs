/*
 * Settings window that toggles audio, asks for confirmation before restart, save upload and save
 * download, and grants the daily share reward. OnEnable and the music button both redraw the
 * on/off icons from the audio manager's mute state, so the icons follow whatever state the manager
 * reports. Restart, upload and download each open a yes/no notice, and the callback runs the
 * action only on a yes answer. InterestAdd registers the daily share message, and HandleMessage
 * credits the diamond amount carried in that message's low parameter, reports it as a custom
 * count, shows a tip and saves.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;

public class TPWin_SettingWindow : TPUIWindow
{
    public GameObject m_MusicOn;
    public GameObject m_MusicOff;

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateAudioButton();
    }

    public void OnBtn_BackClick(NIButton Button)
    {
        UIManager.OpenWindow("");
    }

    /// <summary>
    /// Custom handling runs only when the base handler accepts the message, and the return value
    /// passes that result on, so false means the base rejected it whatever the ID.
    /// </summary>
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case (int)NMSGConst.MSG_DAILYSHAREGAME:
                    // The reward needs an account with a role; without one the message is still
                    // reported as handled, but nothing is granted or saved.
                    if (NFrame.Account != null && NFrame.Account.Role != null)
                    {
                        NFrame.Account.Role.AddSaveData("diamond", _L);
                        BunusData _Bs = new BunusData();
                        // Example: a message with _L = 10 adds 10 diamonds and sends a bonus
                        // record of type 1, amount 10 and price 0.
                        _Bs.BonusTpye = 1; _Bs.Amount = _L; _Bs.ItemName = "diamond"; _Bs.Price = 0.0d;
                        NFrame.AddMessage((int)NMSGConst.MSG_SDK_CUSTOM_COUNT,
                            "Shared",
                            IDALL, 0, 0, _Bs);
                        TipBox.AddInfo("每日分享游戏获得" + _L + "钻石");
                        // The save comes after the grant so that the new diamonds persist.
                        NSavingManager.Instance.Save();
                    }
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adding the daily share ID to the base list is what routes that message to HandleMessage.
    /// </summary>
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)NMSGConst.MSG_DAILYSHAREGAME);
    }

    public void OnBtn_RestartClick(NIButton Button)
    {
        TPUI_NormalNotice_TypeB.ShowWindow("重新开始", "确认要重新开始吗？这将删除所有的游玩进度（钻石不会被删除）", TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, RestartRes);
    }

    /// <summary>
    /// Callback for the restart notice, which does nothing on a no answer. The saves are cleared
    /// before the restart so that the restarted game begins from the cleared state.
    /// </summary>
    void RestartRes(bool _Res)
    {
        if (_Res)
        {
            NSavingManager.ClearAllSave();
            NFrame.ReStartGame();
        }
    }

    public void OnBtn_UploadClick(NIButton _btn)
    {
        TPUI_NormalNotice_TypeB.ShowWindow("上传存档", "上传存档会覆盖您服务器的存档！是否开始上传", TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, UploadSave);

    }

    /// <summary>
    /// Called by the notice with the player's choice; only a yes answer starts the upload.
    /// </summary>
    public void UploadSave(bool _Res)
    {
        if (_Res)
        {
            NSavingManager.Instance.UpLoadSaveToServer();
        }
    }

    public void OnBtn_DownloadClick(NIButton _btn)
    {
        TPUI_NormalNotice_TypeB.ShowWindow("下载存档", "下载存档会覆盖您当前进度！是否开始下载", TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, DownLoadSave);

    }

    /// <summary>
    /// Called by the notice with the player's choice; only a yes answer replaces the local save
    /// with the downloaded one.
    /// </summary>
    public void DownLoadSave(bool _Res)
    {
        if (_Res)
        {
            NSavingManager.Instance.DownLoadSaveChangeLocalSave();
        }
    }

    public void OnBtn_WechatClick(NIButton _btn)
    {

    }
    public void OnBtn_BlogClick(NIButton _btn)
    {

    }

    /// <summary>
    /// Flips between muted and maximum volume without restoring any earlier level, then redraws the
    /// icons.
    /// </summary>
    public void Onbtn_MusicClick(NIButton Button)
    {
        if (NFrame.AudioManager.IsMute())
            NFrame.AudioManager.MaxVolume();
        else
            NFrame.AudioManager.Mute();
        UpdateAudioButton();
    }

    /// <summary>
    /// Shows exactly one of the two icons, matching IsMute. Either reference may be unassigned, and
    /// it is then skipped.
    /// </summary>
    void UpdateAudioButton()
    {
        if (m_MusicOn != null)
            m_MusicOn.SetActive(!NFrame.AudioManager.IsMute());
        if (m_MusicOff != null)
            m_MusicOff.SetActive(NFrame.AudioManager.IsMute());
    }

}
