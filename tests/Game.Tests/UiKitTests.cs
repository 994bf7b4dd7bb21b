using System;
using System.Collections.Generic;
using System.Linq;
using SELSATIX.Message;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Job F7: the NI window kit and the shared UI pieces, built as their prefabs hold them
// (window > NIWinCanvas > controls, under the NI root).
public class UiKitTests
{
    /// <summary>Records the data of the messages of one id.</summary>
    class Listener : IMessageReceiver
    {
        /// <summary>
        /// Got keeps the _Data payload of every message handed to OnHandleMSG, in arrival order.
        /// </summary>
        readonly int m_Id;
        public readonly List<object> Got = new List<object>();

        public Listener(int _Id)
        {
            m_Id = _Id;
            // Registering in the constructor means the listener must be created before the message
            // it should record is sent.
            NFrame.MessagePool.Register(this);
        }

        public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            Got.Add(_Data);
        }

        public List<int> GetInterestMSGsID()
        {
            // The interest list holds only the one id given at construction.
            return new List<int> { m_Id };
        }
    }

    /// <summary>A window of type T under the NI root, with its canvas child.</summary>
    static T Window<T>(NI _root, string _name, out NIWinCanvas _canvas) where T : NIWindow
    {
        GameObject go = new GameObject(_name);
        go.transform.SetParent(_root.transform);
        // The window stays inactive while the caller adds its controls. Each test activates it
        // once the children are in place.
        go.SetActive(false);
        T win = go.AddComponent<T>();
        _canvas = Parts.Node<NIWinCanvas>("WinCanvas", win);
        return win;
    }

    /// <summary>
    /// Each NIButton gets a Unity Button on the same object, which HostProgram.Click then targets.
    /// </summary>
    static NIButton NewButton(string _name, Component _parent)
    {
        NIButton button = Parts.Node<NIButton>(_name, _parent);
        button.gameObject.AddComponent<Button>();
        return button;
    }

    static T Job<T>(string _name, Component _parent, float _from, float _to) where T : NIWindJob_Alpha
    {
        T job = Parts.Node<T>(_name, _parent);
        // AutoStart is off, so the fade runs only when its window starts it as a show or close
        // job. Each fade lasts 0.2 seconds.
        job.AutoStart = false;
        job.From = _from;
        job.To = _to;
        job.Duration = 0.2f;
        job.Curve = new AnimationCurve();
        return job;
    }

    [Fact]
    public void Notice_buttons_answer_through_the_window_and_lock_for_a_while_after_a_click()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            NI root = Parts.Node<NI>("UIRoot");
            NIWinCanvas canvas;
            TPUI_NormalNotice_TypeB notice = Window<TPUI_NormalNotice_TypeB>(root, "UI_NormalNotice", out canvas);
            notice.m_Title = Parts.Node<Text>("Title", canvas);
            notice.m_Desc = Parts.Node<Text>("Desc", canvas);
            NIButton ok = NewButton("Btn_OK", canvas);
            // OK resumes by itself after a lock. The other buttons keep their default resume
            // model.
            ok.ResumeModel = NIButton.ButtonResumModel.rmNormal;
            NIButton yes = NewButton("Btn_Yes", canvas);
            NIButton no = NewButton("Btn_NO", canvas);
            notice.m_OKButton = ok.gameObject;
            notice.m_YesButton = yes.gameObject;
            notice.m_NoButton = no.gameObject;
            NIButton light = NewButton("Btn_Light", canvas);
            // AutoActive makes the button show its NIActiveNode children again, and Glow is such a
            // node.
            light.CanEventActiveObjTpye = NIButton.CanEventActiveTpye.AutoActive;
            GameObject glow = Parts.Node<NIActiveNode>("Glow", light).gameObject;
            notice.gameObject.SetActive(true);
            StandIn.Step(3);
            // Once started, the notice keeps its canvas hidden until ShowWindow is called.
            Assert.False(canvas.gameObject.activeSelf);

            List<bool> answers = new List<bool>();
            Assert.True(TPUI_NormalNotice_TypeB.ShowWindow("重新开始", "确认？", TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, r => answers.Add(r)));
            // While a notice is open, a second ShowWindow is refused. The description assertion
            // below shows that the first notice's text stays.
            Assert.False(TPUI_NormalNotice_TypeB.ShowWindow("second", "refused", TPUI_NormalNotice_TypeB.ButtonType.bt_OK, r => answers.Add(r)));
            Assert.True(canvas.gameObject.activeSelf);
            Assert.Equal("确认？", notice.m_Desc.text);
            // bt_YSENO shows Yes and No and hides OK.
            Assert.True(yes.gameObject.activeSelf);
            Assert.True(no.gameObject.activeSelf);
            Assert.False(ok.gameObject.activeSelf);
            StandIn.Step(2);
            // A button that resumes at once shows its nodes again after the click.
            HostProgram.Click(light.gameObject);
            Assert.True(glow.activeSelf);
            HostProgram.Click(no.gameObject);
            // No answers false and closes the canvas.
            Assert.Equal(new[] { false }, answers);
            Assert.False(canvas.gameObject.activeSelf);

            // OK only; a second click right after the first finds the button locked.
            Assert.True(TPUI_NormalNotice_TypeB.ShowWindow("T", "D", TPUI_NormalNotice_TypeB.ButtonType.bt_OK, r => answers.Add(r)));
            // bt_OK shows only the OK button.
            Assert.False(yes.gameObject.activeSelf);
            Assert.True(ok.gameObject.activeSelf);
            StandIn.Step(2);
            HostProgram.Click(ok.gameObject);
            Assert.Equal(new[] { false, true }, answers);
            TPUI_NormalNotice_TypeB.ShowWindow("T", "D", TPUI_NormalNotice_TypeB.ButtonType.bt_OK, r => answers.Add(r));
            HostProgram.Click(ok.gameObject);
            // The click right after re-showing is swallowed, so the count stays at 2 and the
            // window stays open.
            Assert.Equal(2, answers.Count);
            Assert.True(canvas.gameObject.activeSelf);
            // After 30 frames the lock has run out, and OK answers true again.
            StandIn.Step(30);
            HostProgram.Click(ok.gameObject);
            Assert.Equal(new[] { false, true, true }, answers);

            // A button held by message stays locked until the resume message comes.
            Assert.True(TPUI_NormalNotice_TypeB.ShowWindow("T", "D", TPUI_NormalNotice_TypeB.ButtonType.bt_OK, r => answers.Add(r)));
            StandIn.Step(30);
            // The switch takes effect after this click, which still answers (4). Afterwards the
            // button waits for a message instead of a timer.
            ok.ResumeModel = NIButton.ButtonResumModel.rmByMessage;
            HostProgram.Click(ok.gameObject);
            Assert.Equal(4, answers.Count);
            TPUI_NormalNotice_TypeB.ShowWindow("T", "D", TPUI_NormalNotice_TypeB.ButtonType.bt_OK, r => answers.Add(r));
            StandIn.Step(60);
            HostProgram.Click(ok.gameObject);
            // Even 60 frames later the button stays locked, so no fifth answer arrives.
            Assert.Equal(4, answers.Count);
            // An ID_NILogicObjectActive broadcast to NObject.IDALL releases the button. After one
            // frame the click answers.
            NFrame.AddMessage((int)CommDef.Defines.MessageID.ID_NILogicObjectActive, "test", NObject.IDALL, 0, 0);
            StandIn.Step();
            HostProgram.Click(ok.gameObject);
            Assert.Equal(5, answers.Count);
        }
    }

    [Fact]
    public void Window_shows_and_closes_by_message_and_button_with_its_fades_and_controls_follow_messages()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            NI root = Parts.Node<NI>("UIRoot");
            NIWinCanvas canvas;
            NIDialog dialog = Window<NIDialog>(root, "UI_Dialog", out canvas);
            // cmDestroy makes closing destroy the object, which the final wait detects through
            // Unity's null comparison.
            dialog.CloseModel = NICloseModel.cmDestroy;
            dialog.ShowJob = Job<NIWindJob_Alpha>("ShowFade", dialog, 0f, 1f);
            dialog.CloseJob = Job<NIWindJob_Alpha>("CloseFade", dialog, 1f, 0f);
            NILabel caption = Parts.Node<NILabel>("Caption", canvas);
            // The caption's text goes to this Text child, and dialog.Caption reads it back.
            Parts.Node<Text>("Text", caption);
            dialog.LB_Caption = caption;
            NIButton okButton = NewButton("Button_OK", canvas);
            NIImage icon = Parts.Node<NIImage>("Icon", canvas);
            icon.gameObject.AddComponent<Image>();
            NIInputFiled nameField = Parts.Node<NIInputFiled>("Name", canvas);
            InputField field = nameField.gameObject.AddComponent<InputField>();
            // The field gets its Placeholder and Text children, as the input prefab has.
            Parts.Node<Text>("Placeholder", nameField);
            Parts.Node<Text>("Text", nameField);
            dialog.gameObject.SetActive(true);
            StandIn.Step(3);

            // Show by message: the fade job runs from 0 to 1.
            NFrame.AddMessage(NIMessage.IM_WindowShow, "test", dialog.NID, 0, 0);
            StandIn.Step(2);
            // Two frames after the show message the alpha is still 0. It then reaches 1 within 20
            // frames.
            Assert.Equal(0f, dialog.CavansAlpha);
            Assert.True(StandIn.RunUntil(() => dialog.CavansAlpha == 1f, 20));
            Assert.True(dialog.IsWindowShow);

            // Controls change by message or property.
            NFrame.AddMessage(NIMessage.IM_SetText, "test", caption.NID, 0, 0, "商店");
            NFrame.AddMessage(NIMessage.IM_SetSize, "test", caption.NID, 0, 0, 24);
            // An IM_SetText aimed at an image, which is not a label, goes out in the same frame.
            // The caption messages must still take effect.
            NFrame.AddMessage(NIMessage.IM_SetText, "test", icon.NID, 0, 0, "not a label");
            StandIn.Step();
            Assert.Equal("商店", dialog.Caption);
            Assert.Equal(24, caption.NSize);
            icon.NColor = Color.red;
            // NColor writes straight through to the Image behind the control.
            Assert.Equal(Color.red, icon.mUIControl.color);

            // Typing ends with the field's message carrying the text.
            Listener inputEnd = new Listener((int)CommDef.Defines.MessageID.ID_NIInputEnd);
            HostProgram.Type(field, "hero");
            StandIn.Step();
            // The listener receives the typed text as the message data.
            Assert.Equal(new object[] { "hero" }, inputEnd.Got);

            // The OK button's click reaches the dialog's OnButton_OKClick, which closes it: fade out, then destroy.
            HostProgram.Click(okButton.gameObject);
            StandIn.Step(2);
            Assert.True(dialog != null);
            // Two frames after the click the dialog still exists at full alpha, so destruction
            // waits until the close fade has run.
            Assert.Equal(1f, dialog.CavansAlpha);
            Assert.True(StandIn.RunUntil(() => dialog == null, 30));
        }
    }

    [Fact]
    public void Tip_box_shows_queued_notices_one_after_another_and_pools_its_tokens()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // Hero and item names in tips come from localization, so the test waits until its
            // table is loaded.
            Assert.True(StandIn.RunUntil(() => NLocalize.Text("ItemName_gold") == "金币", 200));
            TipBox box = UnityEngine.Object.FindObjectOfType<TipBox>();

            // Six requests are queued, but the empty text and the zero-count item add no tip, so
            // four lines are expected.
            TipBox.AddInfo("first");
            TipBox.AddInfo(string.Empty);
            TipBox.AddInfo("second");
            TipBox.ShowGetHeroMSG("h_warrior1a", "招募成功：");
            TipBox.ShowGetItemMSG("gold", 5, "获得");
            TipBox.ShowGetItemMSG("gold", 0, "获得");
            List<string> shown = new List<string>();
            Assert.True(StandIn.RunUntil(() =>
            {
                foreach (Text t in box.m_TipRoot.GetComponentsInChildren<Text>())
                {
                    if (!shown.Contains(t.text))
                    {
                        shown.Add(t.text);
                    }
                }
                // The loop ends once all four lines have been seen and the tip root is empty
                // again, meaning every token has gone back to the pool.
                return shown.Count == 4 && box.m_TipRoot.childCount == 0;
            }, 300));
            // The lines appear in queue order: prefix plus hero name, and prefix plus item name
            // plus "+count".
            Assert.Equal(new[] { "first", "second", "招募成功：战士", "获得金币+5" }, shown);
            int tokens = box.m_TipPoolRoot.childCount;
            // After use, the tokens wait under the pool root. The test accepts two or three of
            // them.
            Assert.InRange(tokens, 2, 3);

            TipBox.AddInfo("again");
            StandIn.Step(2);
            // A new tip takes one token out of the pool instead of making another.
            Assert.Equal(tokens - 1, box.m_TipPoolRoot.childCount);
            Assert.Equal("again", box.m_TipRoot.GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void Buy_many_window_counts_the_cost_answers_once_and_refuses_what_the_role_cannot_pay()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            Assert.True(StandIn.RunUntil(() => NLocalize.Text("ItemName_gold") == "金币", 200));
            // The role starts with 12 gold. Per the cost line below, material_2_1 costs 5 gold per
            // unit.
            NFrame.Account.Role.SetSaveDataValue("gold", 12);
            NFormula bread = NFormulaSystem.Instance.FindFormula("material_2_1");

            BuyMulitItemsWindow win = Parts.Node<BuyMulitItemsWindow>("BuyMulitItemsWindow");
            win.m_Title = Parts.Node<Text>("Title", win);
            win.m_CostInfo = Parts.Node<Text>("CostInfo", win);
            win.m_CountNumber = Parts.Node<Text>("Count", win);
            win.m_AllCost = Parts.Node<Text>("AllCost", win);
            StandIn.Step();
            // The window is built on its own rather than under the NI root, and after one frame it
            // has hidden itself.
            Assert.False(win.gameObject.activeSelf);

            List<KeyValuePair<NFormula, int>> answers = new List<KeyValuePair<NFormula, int>>();
            win.Show(bread, (f, n) => answers.Add(new KeyValuePair<NFormula, int>(f, n)));
            Assert.True(win.gameObject.activeSelf);
            Assert.Equal(NLocalize.Text("ItemName_material_2_1"), win.m_Title.text);
            Assert.Equal("金币  x5", win.m_CostInfo.text);
            Assert.Equal("1", win.m_CountNumber.text);
            win.OnAddCount(2);
            // Trace: a count of 1 + 2 gives 3, and 3 × 5 = 15 is more than 12, so both the count
            // and the total are wrapped in red.
            Assert.Equal("<color=#F03232>3</color>", win.m_CountNumber.text);
            Assert.Equal("<color=#F03232>金币 15</color>", win.m_AllCost.text);

            // Too dear: a tip, the window stays and nothing is answered.
            win.OnOK();
            Assert.Empty(answers);
            Assert.True(win.gameObject.activeSelf);
            StandIn.Step(2);
            TipBox box = UnityEngine.Object.FindObjectOfType<TipBox>();
            // The refusal shows up as a tip, read after two frames.
            Assert.Equal("你没有足够的金币", box.m_TipRoot.GetComponentInChildren<Text>().text);

            win.OnAddCount(-1);
            // Trace: 3 − 1 gives 2, and 2 × 5 = 10 fits within 12, so the total is plain text.
            Assert.Equal("金币 10", win.m_AllCost.text);
            win.OnOK();
            Assert.Single(answers);
            Assert.Same(bread, answers[0].Key);
            // OK answers once with the formula and the count, then hides the window.
            Assert.Equal(2, answers[0].Value);
            Assert.False(win.gameObject.activeSelf);
            // The window itself takes nothing; its owner buys with the count.
            Assert.Equal(12, NFrame.Account.Role.CheckDataInSave("gold"));

            // A new Show cancels the pending one; Cancel answers 0.
            List<int> first = new List<int>();
            win.Show(bread, (f, n) => first.Add(n));
            win.Show(bread, (f, n) => answers.Add(new KeyValuePair<NFormula, int>(f, n)));
            // The replaced request's callback gets 0.
            Assert.Equal(new[] { 0 }, first);
            win.OnCancle();
            // Cancel answers the current request with 0 and hides the window.
            Assert.Equal(0, answers.Last().Value);
            Assert.False(win.gameObject.activeSelf);

            // A formula without cost shows no cost.
            win.Show(NFormulaSystem.Instance.FindFormula("w_woodcutter"), (f, n) => answers.Add(new KeyValuePair<NFormula, int>(f, n)));
            Assert.Equal(string.Empty, win.m_CostInfo.text);
            // Without a cost, the total line is a single space rather than empty.
            Assert.Equal(" ", win.m_AllCost.text);
        }
    }

    [Fact]
    public void Popup_list_opens_on_press_picks_an_entry_and_grid_grows_with_its_elements()
    {
        StandIn.Reset();
        Parts.Node<EventSystem>("EventSystem");
        GameObject go = new GameObject("Popup");
        go.SetActive(false);
        U_UIPopupList list = go.AddComponent<U_UIPopupList>();
        // Opthions is set by field name before activation. A leading [r,g,b,a] sets the entry's
        // color and is stripped from its text, while "Green" has no color part.
        Scenes.Set(list, "Opthions", new[] { "[1,0,0,1]Red", "Green", "[0,0,1,1]Blue" });
        ((RectTransform)go.transform).sizeDelta = new Vector2(100f, 30f);
        go.SetActive(true);
        // On activation the list builds ItemShowItem, which shows the first option in its color,
        // with index 0 selected.
        Text shown = go.transform.FindChild("ItemShowItem").GetComponent<Text>();
        Assert.Equal("Red", shown.text);
        Assert.Equal(Color.red, shown.color);
        Assert.Equal(0, list.SelectItemIndex);

        List<string> changes = new List<string>();
        list.OnStateChanged.AddListener(s => changes.Add(s));
        PointerEventData press = new PointerEventData(EventSystem.current);
        // Pressing the list builds DownListNode with one Text per option, stacked at the list's
        // 30-unit height: y is 0, −30 and −60.
        ExecuteEvents.Execute(go, press, ExecuteEvents.pointerDownHandler);
        Transform downList = go.transform.FindChild("DownListNode");
        Assert.NotNull(downList);
        Text[] entries = downList.GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "Red", "Green", "Blue" }, entries.Select(t => t.text));
        Assert.Equal(-60f, entries[2].rectTransform.anchoredPosition.y);

        // The pointer moves onto "Blue" and presses it.
        GameObject blue = entries[2].gameObject;
        ExecuteEvents.Execute(blue, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(blue, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        // Entering and then pressing an entry selects it. OnStateChanged fires once with its text,
        // and the shown text and color update.
        Assert.Equal(new[] { "Blue" }, changes);
        Assert.Equal("Blue", list.SelectItem);
        Assert.Equal(2, list.SelectItemIndex);
        Assert.Equal("Blue", shown.text);
        Assert.Equal(Color.blue, shown.color);
        StandIn.Step();
        // The open list is removed by the next frame.
        Assert.Null(go.transform.FindChild("DownListNode"));

        // A second press closes an open list.
        ExecuteEvents.Execute(go, press, ExecuteEvents.pointerDownHandler);
        Assert.NotNull(go.transform.FindChild("DownListNode"));
        ExecuteEvents.Execute(go, press, ExecuteEvents.pointerDownHandler);
        StandIn.Step();
        Assert.Null(go.transform.FindChild("DownListNode"));

        // A grid in a 300 x 300 masked view with 100 x 100 cells.
        GameObject view = new GameObject("View");
        view.AddComponent<Mask>();
        ((RectTransform)view.transform).sizeDelta = new Vector2(300f, 300f);
        GameObject gridGo = new GameObject("Grid");
        // The grid stays inactive until Gird and GirdRect are assigned.
        gridGo.SetActive(false);
        NIGridLayoutManager grid = gridGo.AddComponent<NIGridLayoutManager>();
        GridLayoutGroup layout = Parts.Node<GridLayoutGroup>("Content", view.transform);
        layout.cellSize = new Vector2(100f, 100f);
        // With the vertical start axis, the content grows in width.
        layout.startAxis = GridLayoutGroup.Axis.Vertical;
        grid.Gird = layout;
        grid.GirdRect = (RectTransform)layout.transform;
        gridGo.SetActive(true);

        List<LayoutElement> cells = new List<LayoutElement>();
        for (int i = 0; i < 7; i++)
        {
            LayoutElement cell = Parts.Node<LayoutElement>("Cell" + i);
            cells.Add(cell);
            grid.AddLayoutElement(cell.transform);
        }
        Assert.Equal(7, layout.transform.childCount);
        // With seven cells, M_Length is 4 and the width becomes 4 × 100 = 400.
        Assert.Equal(4, grid.M_Length);
        Assert.Equal(400f, grid.GirdRect.sizeDelta.x);
        LayoutElement top = Parts.Node<LayoutElement>("Top");
        grid.AddLayoutElementR(top);
        // AddLayoutElementR puts the element first among the content's children.
        Assert.Same(top.transform, layout.transform.GetChild(0));
        for (int i = 0; i < 4; i++)
        {
            grid.RemoveLayoutElement(cells[i]);
        }
        StandIn.Step();
        // The count is checked after a frame: eight children minus four removed leaves four, and
        // M_Length falls to 3.
        Assert.Equal(4, layout.transform.childCount);
        Assert.Equal(3, grid.M_Length);

        layout.startAxis = GridLayoutGroup.Axis.Horizontal;
        grid.CheckScrollGridRect();
        // With the horizontal axis, CheckScrollGridRect sizes the height instead: 3 × 100 = 300.
        Assert.Equal(300f, grid.GirdRect.sizeDelta.y);
    }
}
