/*
 * A window panel with seven button click handlers. Each one calls GameWindower.ShowTip and ignores
 * the returned window, and none uses the NIButton it receives.
 */
using Norribex;
using UnityEngine;

public class WinActionPanel : NIWindow
{

    protected void OnButton_SDClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void OnButton_ATTClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void OnButton_SAClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void OnButton_SBClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void OnButton_SCClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void OnButton_AAClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }

    protected void Onep_controlBtnClick(NIButton _sender)
    {
        GameWindower.ShowTip();
    }
}
