/*
 * Runs xUnit facts over the game's framework services, data tables, localisation and developer
 * scripts. Each fact advances frames with StandIn.Step or StandIn.RunUntil and then asserts on the
 * state that results. Nine facts boot a GameBoot inside a using block. The camera, sprite and both
 * resource-manager facts call StandIn.Reset and build their objects by hand. xUnit makes a new
 * instance for every fact, so each fact gets its own m_Log, filled from the static
 * StandIn.LogReceived event. Dispose unhooks that handler and puts axes, touches and time scale
 * back to neutral.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SELSATIX.Message;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Frame.Utilities;
using SELSATIX.U3D.Sprite;
using SELSATIX.U3D.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs F1 (framework services), F2 (tables), F6 (localisation) and D1 (developer test scripts).
public class FrameworkTests : IDisposable
{
    /// <summary>Records the messages of the given ids, as a registered game receiver gets them.</summary>
    class Listener : IMessageReceiver
    {
        /// <summary>
        /// Ids returned from GetInterestMSGsID. The constructor copies the params array into a new
        /// list, so later writes to the caller's array do not change what the receiver asks for.
        /// </summary>
        readonly List<int> m_Ids;
        /// <summary>
        /// One pair per delivered message, in delivery order. The key is the message id and the
        /// value is its LParam, which the facts use as a sequence number or flag.
        /// </summary>
        public readonly List<KeyValuePair<int, int>> Got = new List<KeyValuePair<int, int>>();
        /// <summary>
        /// Time.frameCount at each delivery, parallel to Got by index. The message-pool fact groups
        /// it to count how many deliveries landed in each frame.
        /// </summary>
        public readonly List<int> Frames = new List<int>();
        /// <summary>
        /// When set, OnHandleMSG throws only after recording. Got still shows the message, so a
        /// fact can check that delivery went on after the failure.
        /// </summary>
        public bool Throws;

        public Listener(params int[] _Ids)
        {
            m_Ids = new List<int>(_Ids);
            // Registration happens in the constructor, so NFrame.MessagePool must already exist.
            // Every Listener here is created after boot.Boot().
            NFrame.MessagePool.Register(this);
        }

        public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, object _Data)
        {
            Got.Add(new KeyValuePair<int, int>(_ID, _LParam));
            Frames.Add(Time.frameCount);
            if (Throws)
            {
                throw new InvalidOperationException("receiver failed");
            }
        }

        public List<int> GetInterestMSGsID()
        {
            return m_Ids;
        }
    }

    /// <summary>The unit the player input drives (NUnit in the game).</summary>
    class Mover : MonoBehaviour, IInputControlTarget
    {
        /// <summary>
        /// Last direction handed to OnMoveDirectInput. The input fact reads it after each step to
        /// see what NFPlayerInput computed.
        /// </summary>
        public Vector3 Last;

        public void OnMoveDirectInput(Vector3 _Dir) { Last = _Dir; }
        /// <summary>
        /// Action and move-to-position inputs are ignored; only direct moves are checked.
        /// </summary>
        public void OnCtrlInput(int _ActionID) { }
        public void OnMoveToPosInput(Vector3 _Pos) { }
    }

    /// <summary>The caster a sprite turns (NUnit in the game).</summary>
    class Caster : MonoBehaviour, ISpriteOwner
    {
        /// <summary>
        /// Every mount query returns this object's own transform and GetSpriteTarget returns null.
        /// A sprite owned by a Caster therefore has only this object's position to work from.
        /// </summary>
        public GameObject GetGO() { return gameObject; }
        public GameObject GetSpriteTarget() { return null; }
        public Transform GetTargetMount(string _MontName) { return transform; }
        public Vector3 GetTargetPos() { return transform.position; }
        public Transform GetMount(string _mountname) { return transform; }
    }

    /// <summary>
    /// Lines stored as "type: message" by OnLog. The Contains and StartsWith checks in the facts
    /// match against this exact format.
    /// </summary>
    readonly List<string> m_Log = new List<string>();

    public FrameworkTests()
    {
        // The event is static, so the handler must be removed in Dispose. Otherwise later facts
        // would keep writing into this instance's list.
        StandIn.LogReceived += OnLog;
    }

    public void Dispose()
    {
        StandIn.LogReceived -= OnLog;
        // Facts set axes, touches and timeScale directly. Resetting them here stops one fact's
        // held key, finger or pause from leaking into the next, even when that fact failed part
        // way.
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        Input.SetTouches(new Touch[0]);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Joins type and message with ": ". This gives the "Exception: …" lines matched in the
    /// duplicate-rows fact and the "Log: =======item: …" lines matched for CZ_Main.
    /// </summary>
    void OnLog(string _type, string _message)
    {
        m_Log.Add(_type + ": " + _message);
    }

    static NResourceManager NewResourceManager()
    {
        // Init is only started here, not finished. Callers must step frames until IsReady before
        // reading any table, or, in the duplicate-rows fact, step a fixed number of frames.
        NResourceManager res = Scenes.TablePaths(Parts.Node<NResourceManager>("NResourceManager"));
        // NFrame steps Init the same way.
        res.StartCoroutine(res.Init());
        return res;
    }

    /// <summary>
    /// Holds the key down for one step, then up for one step. Two calls in a row therefore give two
    /// separate presses instead of one held key.
    /// </summary>
    static void Press(KeyCode _key)
    {
        Input.SetKey(_key, true);
        StandIn.Step();
        Input.SetKey(_key, false);
        StandIn.Step();
    }

    // ---- F1 framework services ----

    [Fact]
    public void Scene_change_runs_one_at_a_time_with_load_percent_masks_and_finish_events()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("scenes", "pw");
            NFSceneManager scenes = NFrame.SceneManager;
            // Listens to the four change phases plus message 1400. The asserts below expect 1400
            // between AfterProcess and ChangeEnd and leave it out of the LParam checks.
            Listener listener = new Listener(NFSceneMessage.SM_ChangeBegin, NFSceneMessage.SM_ChangePreProcess,
                NFSceneMessage.SM_ChangeAfterProcess, NFSceneMessage.SM_ChangeEnd, 1400);
            // -1 is the idle reading. It is expected before any change and again once a change has
            // finished.
            Assert.Equal(-1f, scenes.GetLoadPercent());
            NFSceneManager.SceneNameMacro before = scenes.GetCurrentScene();

            // The chapter the expedition leaves for; the second change in the same frame is ignored.
            NFrame.Account.m_CurData.AtSceneSymbol = "chapter1";
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_World);
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_BossShow);
            List<float> percents = new List<float>();
            bool maskSeen = false;
            // Each frame samples the load percent and whether the full-screen mask is showing,
            // stopping once m_ChangingScene clears. The samples feed the ordering and mask checks
            // that follow.
            Assert.True(StandIn.RunUntil(() =>
            {
                percents.Add(scenes.GetLoadPercent());
                maskSeen |= scenes.m_ScreenMask.gameObject.activeSelf;
                return !scenes.m_ChangingScene;
            }, 2000));

            Assert.Equal("sc_World", Application.loadedLevelName);
            Assert.Equal(NFSceneManager.SceneNameMacro.sc_World, scenes.GetCurrentScene());
            Assert.Equal(before, scenes.GetLastScene());
            Assert.Contains(0.1f, percents);
            Assert.Contains(1f, percents);
            // From the reset under the mask the percent only grows (before it, the last change's 1 is read).
            List<float> loading = percents.SkipWhile(p => p != 0f).TakeWhile(p => p >= 0f).ToList();
            // Worked example: samples 1, 1, 0, 0.1, 0.5, 1, -1 give loading 0, 0.1, 0.5, 1.
            // SkipWhile drops the stale 1s up to the reset, and TakeWhile stops at the closing -1.
            // That list must equal its own ascending sort, so any dip fails the fact.
            Assert.Equal(loading.OrderBy(p => p), loading);
            Assert.Equal(-1f, scenes.GetLoadPercent());
            Assert.True(maskSeen);
            Assert.False(scenes.m_ScreenMask.gameObject.activeSelf);
            // Full phase order of one load. The phase messages carry LParam 1 here, while the
            // in-level switch below expects 0 on them, so that value separates the two kinds of
            // change.
            Assert.Equal(new[] { NFSceneMessage.SM_ChangeBegin, NFSceneMessage.SM_ChangePreProcess, NFSceneMessage.SM_ChangeAfterProcess, 1400, NFSceneMessage.SM_ChangeEnd },
                listener.Got.Select(m => m.Key));
            Assert.All(listener.Got.Where(m => m.Key != 1400), m => Assert.Equal(1, m.Value));

            // A sub-scene change inside the world: no load percent, the simple mask covers it.
            Camera mapCamera = Parts.Node<Camera>("MapCamera");
            // The map camera is handed to the world map so the in-level switch can act on it. The
            // fact expects it disabled once the switch ends.
            Scenes.World.Map.m_Camera = mapCamera;
            listener.Got.Clear();
            // Level index 5 must not start a change, since m_ChangingScene is still false straight
            // after the call. Index 1 then does start one.
            NFrame.SwitchSceneInLevel(5);
            Assert.False(scenes.m_ChangingScene);
            NFrame.SwitchSceneInLevel(1);
            bool darkSeen = false;
            Assert.True(StandIn.RunUntil(() =>
            {
                // Asserting inside the loop checks every frame, not only the end. No load percent
                // may appear at any point of an in-level switch.
                Assert.Equal(-1f, scenes.GetLoadPercent());
                darkSeen |= scenes.m_SimpleDarkMask.gameObject.activeSelf;
                return !scenes.m_ChangingScene;
            }, 2000));
            Assert.Equal("sc_World", Application.loadedLevelName);
            Assert.False(mapCamera.enabled);
            Assert.True(darkSeen);
            Assert.Equal(NFSceneMessage.SM_ChangeEnd, listener.Got.Last().Key);
            Assert.All(listener.Got.Where(m => m.Key != 1400), m => Assert.Equal(0, m.Value));

            // A change asked while the game is paused still finishes.
            Time.timeScale = 0f;
            // Time scale is 0 here, and the load must still reach sc_BossShow within the same
            // bound. Dispose puts the scale back to 1 afterwards.
            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_BossShow);
            Assert.True(StandIn.RunUntil(() => !scenes.m_ChangingScene, 2000));
            Assert.Equal("sc_BossShow", Application.loadedLevelName);
        }
    }

    [Fact]
    public void Restart_loads_the_boot_scene_again_with_a_new_frame_that_keeps_the_saves()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            boot.Login("restart", "pw");
            // Kept to show the restart destroys the old frame. Unity's overloaded == makes a
            // destroyed object compare equal to null, which the check below relies on.
            NFrame old = NFrame.m_Instance;

            NFrame.ReStartGame();
            // Waits for both the boot scene and a different NFrame instance, so the fact knows the
            // new frame exists before booting again.
            Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "sc_Intro" && NFrame.m_Instance != old, 10));
            StandIn.Step(2);
            boot.Boot();
            Assert.True(old == null);
            // FirstInGame being false and the user name from Login still being in PlayerPrefs show
            // that the new frame sees data written before the restart.
            Assert.False(NFrame.FirstInGame);
            Assert.Equal("restart", PlayerPrefs.GetString("userName"));
        }
    }

    [Fact]
    public void Message_pool_delivers_posted_messages_in_later_frames_ten_at_a_time()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            Listener listener = new Listener(4242, 4243);
            // Posts LParam 0 through 24 so that order and per-frame batching can both be read from
            // Got.
            for (int i = 0; i < 25; i++)
            {
                NFrame.AddMessage(4242, "test", NObject.IDALL, i, 0);
            }
            // Id 0 is not among the listener's ids. If it were delivered, the Range check below
            // would fail on the extra entry.
            NFrame.MessagePool.Add(0, "test", NObject.IDALL);
            // Posted messages are not delivered in the frame they were posted.
            Assert.Empty(listener.Got);

            StandIn.Step(4);
            Assert.Equal(Enumerable.Range(0, 25), listener.Got.Select(m => m.Value));
            int first = listener.Frames[0];
            // Worked numbers: 25 messages at 10 per frame make groups of 10, 10 and 5 over three
            // frames in a row. The last delivery is therefore two frames after the first.
            Assert.Equal(new[] { 10, 10, 5 }, listener.Frames.GroupBy(f => f).Select(g => g.Count()));
            Assert.Equal(first + 2, listener.Frames.Last());

            // Send is handled at once; an unregistered receiver gets nothing more.
            NFrame.MessagePool.Send(4243, "test", NObject.IDALL, 7);
            Assert.Equal(7, listener.Got.Last().Value);
            NFrame.MessagePool.Unregister(listener);
            NFrame.AddMessage(4242, "test", NObject.IDALL, 99, 0);
            StandIn.Step(2);
            // 26 is the 25 posted messages plus the one Send. The post of 99 after Unregister adds
            // nothing.
            Assert.Equal(26, listener.Got.Count);

            // A receiver that throws does not stop the later posted messages.
            Listener faulty = new Listener(4244) { Throws = true };
            NFrame.AddMessage(4244, "test", NObject.IDALL, 1, 0);
            StandIn.Step(2);
            NFrame.AddMessage(4244, "test", NObject.IDALL, 2, 0);
            StandIn.Step(2);
            // Both values are recorded. The first throw, raised after recording, did not stop the
            // second message from being handled.
            Assert.Equal(new[] { 1, 2 }, faulty.Got.Select(m => m.Value));
        }
    }

    [Fact]
    public void Background_music_fades_in_switches_by_message_and_mute_lasts_into_the_next_run()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            NFAudioManager audio = NFrame.AudioManager;
            // The scene's BGM control, a town player holding the first clip, and a step element
            // holding the battle clip are created. The control is never referenced again, but must
            // exist for the step's message to switch the music.
            Parts.Node<TPBGMAudioControl>("BGMControl");
            AudioClip town = new AudioClip();
            Parts.Node<TPBGMAudioPlayer>("TownBGM").Clip = town;
            AudioClip battle = new AudioClip();
            TPBGMElement attack = Parts.Node<TPBGMElement>("AttackStep");
            attack.Clip = battle;

            AudioSource bgm = null;
            List<float> volumes = new List<float>();
            Assert.True(StandIn.RunUntil(() =>
            {
                // The BGMPlayer child and its AudioSource may not exist in the first frames, so
                // both are looked up again on every pass.
                Transform player = audio.transform.FindChild("BGMPlayer");
                bgm = player != null ? player.GetComponent<AudioSource>() : null;
                if (bgm != null && bgm.isPlaying)
                {
                    volumes.Add(bgm.volume);
                    // A request during the fade is dropped.
                    attack.Do();
                }
                // Stops once the clip plays at full volume. Together with volumes[0] < 1 below,
                // this shows the music started quieter and rose.
                return bgm != null && bgm.isPlaying && bgm.volume >= 1f;
            }, 100));
            StandIn.Step(2);
            // Still the town clip, even though attack.Do() ran on every fading frame.
            Assert.Same(town, bgm.clip);
            Assert.True(bgm.loop);
            Assert.True(volumes[0] < 1f);

            // The step's message reaches the scene's BGM control a frame later and switches at once.
            attack.Do();
            // Same frame as the request, so still town. The switch only happens after the next
            // step, when the message is delivered.
            Assert.Same(town, bgm.clip);
            StandIn.Step();
            Assert.Same(battle, bgm.clip);
            // Full volume straight away, unlike the first start.
            Assert.Equal(1f, bgm.volume);

            // The settings window's music button mutes and unmutes; the volume is saved.
            TPWin_SettingWindow settings = Parts.Node<TPWin_SettingWindow>("UI_Setting_Window");
            // The on and off indicator objects must exist before the music button toggles their
            // active state.
            settings.m_MusicOn = new GameObject("MusicOn");
            settings.m_MusicOff = new GameObject("MusicOff");
            NIButton music = Parts.Node<NIButton>("btn_Music", settings);
            music.gameObject.AddComponent<Button>();
            StandIn.Step(2);
            HostProgram.Click(music.gameObject);
            Assert.True(audio.IsMute());
            Assert.False(bgm.isPlaying);
            Assert.True(settings.m_MusicOff.activeSelf);
            Assert.False(settings.m_MusicOn.activeSelf);
            // Mute is stored as the saved volume "0". This is what carries it into the run after
            // the restart below.
            Assert.Equal("0", PlayerPrefs.GetString("AudioVolume"));
            // PlayBGM while muted must not start the source.
            audio.PlayBGM(town, true);
            Assert.False(bgm.isPlaying);

            StandIn.Step();
            HostProgram.Click(music.gameObject);
            Assert.False(audio.IsMute());
            // Unmuting brings the music back up to full volume, and the clip is still battle, not
            // the town clip passed to PlayBGM while muted.
            Assert.True(StandIn.RunUntil(() => bgm.isPlaying && bgm.volume >= 1f, 100));
            Assert.Same(battle, bgm.clip);

            // The third click mutes again. After Restart and Boot, the new AudioManager must come
            // up muted from the saved value.
            HostProgram.Click(music.gameObject);
            boot.Restart();
            boot.Boot();
            Assert.True(NFrame.AudioManager.IsMute());
        }
    }

    [Fact]
    public void Player_input_moves_the_target_by_axes_or_the_virtual_stick_and_stops_by_message()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            Camera cam = Parts.Node<Camera>("Main Camera");
            Mover hero = Parts.Node<Mover>("Hero");
            NFTouchInput stick = Parts.Node<NFTouchInput>("Stick");
            // Touch zone for the stick. The finger at (100,100) is expected to count as inside it
            // and the one at (1000,100) as outside.
            stick.m_TouchZone = new Vector4(0f, 0f, 0.5f, 0.5f);
            GameObject inputGo = new GameObject("PlayerInput");
            // Built inactive so that NFPlayerInput's Awake and OnEnable run only on
            // SetActive(true), after the camera, target, stick and pointer fields are filled.
            inputGo.SetActive(false);
            NFPlayerInput input = inputGo.AddComponent<NFPlayerInput>();
            input.m_Current = hero.transform;
            input.m_MainCamera = cam;
            input.m_VirtualStickInput = stick;
            input.m_PointerInput = inputGo.AddComponent<NFPointerWorldPosition>();
            inputGo.SetActive(true);
            StandIn.Step();

            // Keys: right stays right, up becomes forward on the ground; a small push is ignored.
            Input.SetAxis("Horizontal", 1f);
            StandIn.Step();
            Assert.Equal(new Vector3(1f, 0f, 0f), hero.Last);
            Input.SetAxis("Horizontal", 0f);
            Input.SetAxis("Vertical", 1f);
            StandIn.Step();
            // Only y and z are checked, to 4 places. A full Vertical push must come out as forward
            // movement on the ground with no height.
            Assert.Equal(0f, hero.Last.y, 4);
            Assert.Equal(1f, hero.Last.z, 4);
            // Half a push already gives a zero move, so the cut-off lies above 0.5.
            Input.SetAxis("Vertical", 0.5f);
            StandIn.Step();
            Assert.Equal(Vector3.zero, hero.Last);

            // A finger down inside the stick zone wins over the keys; one outside is not taken.
            Input.SetAxis("Vertical", 0f);
            Input.SetAxis("Horizontal", 1f);
            // Finger 3 goes down at (100,100), then moves to (140,100) one step later. The 40
            // pixel drag shows as x 40 in the move while Horizontal 1 is still held, so the stick
            // overrides the keys.
            Input.SetTouches(new[] { new Touch(3, new Vector2(100f, 100f)) });
            StandIn.Step();
            Input.SetTouches(new[] { new Touch(3, new Vector2(140f, 100f)) });
            StandIn.Step();
            Assert.True(stick.HasInput);
            Assert.Equal(40f, hero.Last.x, 3);
            Input.SetTouches(new Touch[0]);
            StandIn.Step();
            // After the first finger lifts, a new finger outside the zone is not taken. The
            // still-held Horizontal axis drives the hero again.
            Input.SetTouches(new[] { new Touch(4, new Vector2(1000f, 100f)) });
            StandIn.Step();
            Assert.False(stick.HasInput);
            Assert.Equal(new Vector3(1f, 0f, 0f), hero.Last);

            // InputStop and InputResume go through the message pool, so each needs a step before
            // the pointer component's enabled flag changes.
            NFrame.AddMessage((int)ENMessage.InputStop, "test", NObject.IDALL, 0, 0);
            StandIn.Step();
            Assert.False(input.m_PointerInput.enabled);
            NFrame.AddMessage((int)ENMessage.InputResume, "test", NObject.IDALL, 0, 0);
            StandIn.Step();
            Assert.True(input.m_PointerInput.enabled);
        }
    }

    [Fact]
    public void Cameras_follow_their_zone_change_zone_on_trigger_shake_and_slow_time()
    {
        // No GameBoot here. The fact only needs a hero, two zones, a camera rig and the manager
        // built by hand.
        StandIn.Reset();
        if (!LayerMask.UserLayerNames.ContainsValue("Hero"))
        {
            // The project's layer settings.
            LayerMask.UserLayerNames[9] = "Hero";
        }
        GameObject hero = new GameObject("Hero");
        hero.layer = LayerMask.NameToLayer("Hero");
        hero.transform.position = new Vector3(10f, 0f, 0f);
        // Collider later passed to the chase zone's OnTriggerEnter, with the hero layer set just
        // above.
        Collider heroBody = hero.AddComponent<SphereCollider>();

        NCameraZoneToken plane = Parts.Node<NCameraZoneToken>("PlaneZone");
        plane.mCameraMoveMode = NCameraManager.CameraMoveMode.ControlPlane;
        plane.mCameraMoveSpeed = 5f;
        plane.mControler = Parts.Node<NCameraPosControler>("CameraRail", plane);
        plane.mControler.transform.position = new Vector3(0f, 10f, -5f);
        plane.mControler.DectRangeX = 20f;
        plane.mControler.DectRangeZ = 20f;
        plane.mDector = Parts.Node<NCameraTargetDector>("Detector", plane);
        plane.mDector.DectRangeX = 20f;
        plane.mDector.DectRangeZ = 20f;

        GameObject rigGo = new GameObject("CameraRig");
        rigGo.tag = "MainCamera";
        Camera cam = rigGo.AddComponent<Camera>();
        NPCameraFollow follow = rigGo.AddComponent<NPCameraFollow>();
        NCameraManager manager = Parts.Node<NCameraManager>("CameraManager");
        manager.mCamera = follow;
        manager.mTarget = hero.transform;
        manager.mCurrentZone = plane;
        StandIn.Step();
        // One step puts the rig at the hero's x with the rail's height and depth: (10, 10, -5).
        Assert.Equal(new Vector3(10f, 10f, -5f), rigGo.transform.position);

        // The rail point follows the hero across the zone; the camera glides there at the zone speed.
        hero.transform.position = new Vector3(-4f, 0f, 0f);
        StandIn.Step(50);
        // Worked numbers: the hero jumps from x 10 to -4. After 50 steps at zone speed 5 the
        // camera has covered about 5 units to x 5, and the further 150 steps below finish the
        // remaining 9.
        Assert.Equal(5f, rigGo.transform.position.x, 1);
        StandIn.Step(150);
        Assert.Equal(new Vector3(-4f, 10f, -5f), rigGo.transform.position);
        // A dot product above 0.999 means the camera's forward is within about 2.6 degrees of the
        // direction to the hero.
        Assert.True(Vector3.Dot(rigGo.transform.forward, (hero.transform.position - rigGo.transform.position).normalized) > 0.999f);

        // Entering a follow zone: only the hero's layer switches it.
        NCameraZoneToken chase = Parts.Node<NCameraZoneToken>("ChaseZone");
        chase.mCameraMoveMode = NCameraManager.CameraMoveMode.FollowTarget;
        chase.mCameraMoveSpeed = 1000f;
        chase.mCameraDistance = 6f;
        chase.mFixedCameraAngle = true;
        chase.mFixedCameraLookDir = new Vector3(0f, 3f, -1f);
        chase.mControler = Parts.Node<NCameraPosControler>("ChaseRail", chase);
        chase.mDector = Parts.Node<NCameraTargetDector>("ChaseDetector", chase);
        Collider stranger = new GameObject("Stranger").AddComponent<SphereCollider>();
        // SendMessage calls the zone's OnTriggerEnter directly, and RequireReceiver turns a
        // missing handler into an error. The stranger is not on the Hero layer, so the plane zone
        // stays current.
        chase.SendMessage("OnTriggerEnter", stranger, SendMessageOptions.RequireReceiver);
        Assert.Same(plane, manager.mCurrentZone);
        chase.SendMessage("OnTriggerEnter", heroBody, SendMessageOptions.RequireReceiver);
        Assert.Same(chase, manager.mCurrentZone);
        // At speed 1000 the rig reaches the chase position within these three steps. That position
        // is the hero at (-4,0,0) plus a length-6 offset along (0,3,-6).
        StandIn.Step(3);
        Assert.Equal(NCameraManager.CameraMoveMode.FollowTarget, follow.GetCameraMode());
        // Behind the hero along the zone's direction, at the zone's distance.
        Assert.Equal(new Vector3(-4f, 0f, 0f) + new Vector3(0f, 3f, -6f).normalized * 6f, rigGo.transform.position);

        // A map event's shake: after its delay the camera moves, then comes back and calls back.
        NCameraShake shaker = Parts.Node<NCameraShake>("Shaker");
        // Follow is switched off so that only the shake moves the rig while its position is
        // compared with rest.
        follow.enabled = false;
        Vector3 rest = rigGo.transform.position;
        bool shaken = false;
        bool moved = false;
        // The fact expects no movement during the first 4 steps, then some movement, then a return
        // to within 1e-4 of rest before the callback sets shaken.
        NCameraShake.ShakeCamera(0.1f, 3, Vector3.one, Vector3.zero, 0.5f, 50f, 0.2f, false, () => shaken = true);
        StandIn.Step(4);
        Assert.Equal(rest, rigGo.transform.position);
        Assert.True(StandIn.RunUntil(() =>
        {
            moved |= rigGo.transform.position != rest;
            return shaken;
        }, 200));
        Assert.True(moved);
        Assert.True((rigGo.transform.position - rest).magnitude < 1e-4f);

        // Slow motion for a while, then back to normal.
        manager.TimeScaleEffect(0.5f, 0.2f);
        // TimeScaleEffect(0.5, 0.2) gives 0.5 after one step, and 1 again twelve steps later.
        StandIn.Step();
        Assert.Equal(0.5f, Time.timeScale);
        StandIn.Step(12);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Intro_camera_animation_gives_back_a_camera_that_has_no_focus_yet()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // The city's first entry: a camera with no target yet, the intro's driver and the UI it hides.
            NPCameraFollow follow = Parts.Node<NPCameraFollow>("CameraRig");
            Parts.Node<NCameraManager>("CameraManager").mCamera = follow;
            TT_PlayCameraFX intro = Parts.Node<TT_PlayCameraFX>("IntroFX");
            intro.m_Driver = Parts.Node<NCameraFXDriver>("IntroDriver");
            intro.m_UIRoot = new GameObject("UIRoot");
            intro.m_Delay = 0.1f;
            StandIn.Step();
            // The UI is hidden one step in, although m_Delay is 0.1. It must show again within 300
            // steps.
            Assert.False(intro.m_UIRoot.activeSelf);
            Assert.True(StandIn.RunUntil(() => intro.m_UIRoot.activeSelf, 300));
            StandIn.Step(5);
            // The camera ends in ControlPlane mode and nothing in the log mentions a
            // NullReferenceException, although the camera was given no target.
            Assert.Equal(NCameraManager.CameraMoveMode.ControlPlane, follow.GetCameraMode());
            Assert.DoesNotContain(m_Log, l => l.Contains("NullReferenceException"));
        }
    }

    [Fact]
    public void Sprites_tween_to_their_ends_call_back_and_die()
    {
        StandIn.Reset();
        // A skill's arrow (DOTween path, speed based) and a growing ring (DOTween scale).
        GameObject arrowPrefab = StandIn.NewPrefab("Arrow");
        NSDOTweenSprite_Path arrowMod = arrowPrefab.AddComponent<NSDOTweenSprite_Path>();
        // Speed and PathNodes are set through Scenes.Set instead of direct field access. The path
        // runs (10,0,0) then (10,0,10).
        Scenes.Set(arrowMod, "Speed", 10f);
        Scenes.Set(arrowMod, "PathNodes", new List<Vector3> { new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f) });
        GameObject ringPrefab = StandIn.NewPrefab("Ring");
        NSDOTweenSprite_Zoom ringMod = ringPrefab.AddComponent<NSDOTweenSprite_Zoom>();
        ringMod.ScaleInit = Vector3.one;
        ringMod.ScaleTo = new Vector3(3f, 1f, 1f);
        Scenes.Set(ringMod, "Speed", 2f);

        GameObject arrow = (GameObject)UnityEngine.Object.Instantiate(arrowPrefab);
        GameObject ring = (GameObject)UnityEngine.Object.Instantiate(ringPrefab);
        Assert.NotNull(NSprite.SPRITEROOT);
        // Worked numbers: 26 steps leave the arrow near x 5, half way to the first node at x 10.
        // They also leave the ring's x scale near 2, half way from 1 to 3.
        StandIn.Step(26);
        Assert.True((arrow.transform.position - new Vector3(5f, 0f, 0f)).magnitude < 0.1f, "arrow at " + arrow.transform.position);
        Assert.Equal(2f, ring.transform.localScale.x, 1);
        Assert.True(StandIn.RunUntil(() => !arrow.activeSelf, 100), "arrow alive");
        Assert.Equal(new Vector3(10f, 0f, 10f), arrow.transform.position);
        // Once finished the arrow is inactive, rests on its last node and no longer reports
        // isUsing. The ring rests at its target scale.
        Assert.False(arrow.GetComponent<NSprite>().isUsing);
        Assert.Equal(new Vector3(3f, 1f, 1f), ring.transform.localScale);

        // An iTween path sprite turns its caster on every update, ends on its last node and dies
        // after its loops.
        Caster caster = Parts.Node<Caster>("Caster");
        GameObject orb = new GameObject("Orb");
        orb.SetActive(false);
        NSITweenSprite_Pos orbSprite = orb.AddComponent<NSITweenSprite_Pos>();
        // Three nodes, 1 second per loop, two loops. LoopType none and a linear ease keep the
        // motion a plain pass along the path.
        orbSprite.PathNodes = new List<Vector3> { new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 5f), new Vector3(5f, 0f, 10f) };
        orbSprite.SingleLoopTime = 1f;
        orbSprite.LoopCount = 2;
        orbSprite.LoopType = iTween.LoopType.none;
        orbSprite.EaseType = iTween.EaseType.linear;
        orbSprite.m_Owner = caster;
        orb.SetActive(true);
        StandIn.Step(30);
        // A dot product above 0.99 checks that the caster's forward points at the orb part way
        // along the path.
        Vector3 toOrb = (orb.transform.position - caster.transform.position).normalized;
        Assert.True(Vector3.Dot(caster.transform.forward, toOrb) > 0.99f, "caster faces " + caster.transform.forward + " orb at " + orb.transform.position);
        StandIn.Step(30);
        Assert.Equal(new Vector3(5f, 0f, 10f), orb.transform.position);
        Assert.True(orb.activeSelf, "orb died early");
        Assert.True(StandIn.RunUntil(() => !orb.activeSelf, 60), "orb alive");

        // A mirror copies its source once and then follows the flagged axes.
        GameObject source = new GameObject("Source");
        source.transform.position = new Vector3(1f, 2f, 3f);
        // The flags as passed are true, false, false. The mirror is parented under SPRITEROOT and
        // starts on the source. It then follows the source to (4,0,0) but keeps scale one when the
        // source grows to 2.
        NSMirroredSprite mirror = NSMirroredSprite.CreateMirror(source.transform, true, false, false);
        Assert.Same(NSprite.SPRITEROOT.transform, mirror.transform.parent);
        Assert.Equal(source.transform.position, mirror.transform.position);
        source.transform.position = new Vector3(4f, 0f, 0f);
        source.transform.localScale = new Vector3(2f, 2f, 2f);
        StandIn.Step();
        Assert.Equal(new Vector3(4f, 0f, 0f), mirror.transform.position);
        Assert.Equal(Vector3.one, mirror.transform.localScale);

        // A dead creator leaves its prefab where it died; an empty child-dependent sprite removes itself.
        GameObject smoke = StandIn.NewPrefab("Smoke");
        GameObject bomb = new GameObject("Bomb");
        bomb.transform.position = new Vector3(0f, 0f, 7f);
        // The bomb is destroyed right after getting its NSDeadCreater. One step later a Smoke
        // clone, found by Unity's "(Clone)" name, must stand where the bomb was.
        bomb.AddComponent<NSDeadCreater>().Mod_CreatedWhenDead = smoke;
        UnityEngine.Object.Destroy(bomb);
        StandIn.Step();
        GameObject left = GameObject.Find("Smoke(Clone)");
        Assert.NotNull(left);
        Assert.Equal(new Vector3(0f, 0f, 7f), left.transform.position);
        NSChildDenpendSprite group = Parts.Node<NSChildDenpendSprite>("Group");
        GameObject child = new GameObject("Spark");
        child.transform.SetParent(group.transform);
        // 110 steps with a child leave the group alive. 110 steps after the child is destroyed,
        // the group is gone; destroyed objects compare equal to null.
        StandIn.Step(110);
        Assert.True(group != null, "group died early");
        UnityEngine.Object.Destroy(child);
        StandIn.Step(110);
        Assert.True(group == null, "group alive");
    }

    /// <summary>A scripted flow as a scene holds it: slide, wait for message 7001 with value 2 (a child lift starts with it), pause (then a child slide).</summary>
    static NSFlow BuildFlow(Transform _mover)
    {
        GameObject flowGo = new GameObject("Flow");
        // Kept inactive until every job and node is wired, so the flow's start-up on
        // SetActive(true) sees the finished chain.
        flowGo.SetActive(false);
        NSFlow flow = flowGo.AddComponent<NSFlow>();

        NSJob_Trans slide = Parts.Node<NSJob_Trans>("Slide", flow);
        // Each top-level job has AutoStart off, so starting them is left to the flow, one node at
        // a time.
        slide.AutoStart = false;
        slide.OwnerTrans = _mover;
        slide.To = new Vector3(5f, 0f, 0f);
        slide.Duration = 0.3f;
        slide.Curve = new AnimationCurve();
        NSFlowNode first = slide.gameObject.AddComponent<NSFlowNode>();

        NSJobForMessage signal = Parts.Node<NSJobForMessage>("Signal", flow);
        signal.AutoStart = false;
        signal.MessageID = 7001;
        signal.Param = 2;
        // With this WorkState, the child Lift starts as the signal job begins. The fact sees this
        // as Lift reaching (0,3,0) while the flow is still waiting.
        signal.WorkState = NSJob.JobWorkState.OnBeginImmediateToChildNodeBegin;
        NSJob_Trans lift = Parts.Node<NSJob_Trans>("Lift", signal);
        // Lift moves its own transform, not the mover.
        lift.OwnerTrans = lift.transform;
        lift.To = new Vector3(0f, 3f, 0f);
        lift.Curve = new AnimationCurve();
        NSFlowNode second = signal.gameObject.AddComponent<NSFlowNode>();

        NSJobForWait pause = Parts.Node<NSJobForWait>("Pause", flow);
        pause.AutoStart = false;
        pause.Duration = 0.2f;
        // With this WorkState, the child After starts when the pause ends. The fact expects the
        // mover at (0,2,0) only after the flow reports done.
        pause.WorkState = NSJob.JobWorkState.OnBeginOfEndToChildNodeBegin;
        NSJob_Trans after = Parts.Node<NSJob_Trans>("After", pause);
        after.OwnerTrans = _mover;
        after.From = new Vector3(0f, 1f, 0f);
        after.To = new Vector3(0f, 2f, 0f);
        after.Curve = new AnimationCurve();
        NSFlowNode third = pause.gameObject.AddComponent<NSFlowNode>();

        // The chain is first, second, third, linked by NextJob. third has no NextJob, and the fact
        // expects the flow done with Now null after it.
        flow.First = first;
        first.NextJob = second;
        second.NextJob = third;
        flowGo.SetActive(true);
        return flow;
    }

    [Fact]
    public void Flow_runs_its_job_steps_in_order_waits_for_a_message_and_can_be_ended()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            GameObject mover = new GameObject("Mover");
            NSFlow flow = BuildFlow(mover.transform);
            NSFlowNode first = flow.First;
            NSFlowNode second = first.NextJob;
            NSFlowNode third = second.NextJob;
            // One step after building, the flow is running its first node.
            StandIn.Step();
            Assert.Same(first, flow.Now);
            Assert.Equal(NLDoingState.jsDoing, flow.State);

            Assert.True(StandIn.RunUntil(() => flow.Now == second, 50), "slide");
            // The slide has finished on its target when the flow moves to the signal step.
            Assert.Equal(new Vector3(5f, 0f, 0f), mover.transform.localPosition);
            Transform lift = second.transform.Find("Lift");
            Assert.True(StandIn.RunUntil(() => lift.localPosition == new Vector3(0f, 3f, 0f), 10), "lift " + lift.localPosition);
            // Only the awaited message with the awaited value ends the wait.
            NFrame.AddMessage(7001, "test", NObject.IDALL, 1, 0);
            // Twenty steps after a 7001 with value 1, the flow is still on the signal step.
            StandIn.Step(20);
            Assert.Same(second, flow.Now);
            NFrame.AddMessage(7001, "test", NObject.IDALL, 2, 0);
            Assert.True(StandIn.RunUntil(() => flow.Now == third, 20), "signal");
            Assert.True(StandIn.RunUntil(() => flow.State == NLDoingState.jsDone, 30), "pause");
            Assert.Null(flow.Now);
            Assert.True(StandIn.RunUntil(() => mover.transform.localPosition == new Vector3(0f, 2f, 0f), 10), "after " + mover.transform.localPosition);

            // Ending a running flow stops it at the running step, for good.
            GameObject mover2 = new GameObject("Mover2");
            NSFlow flow2 = BuildFlow(mover2.transform);
            Assert.True(StandIn.RunUntil(() => flow2.Now == flow2.First.NextJob, 50), "second flow");
            // End takes effect at once, with no step needed for the state or Now to change.
            flow2.End();
            Assert.Equal(NLDoingState.jsDone, flow2.State);
            Assert.Null(flow2.Now);
            // The matching message after End does not restart anything. mover2 stays where the
            // slide left it.
            NFrame.AddMessage(7001, "test", NObject.IDALL, 2, 0);
            StandIn.Step(30);
            Assert.Null(flow2.Now);
            Assert.Equal(new Vector3(5f, 0f, 0f), mover2.transform.localPosition);

            // A flow with no first step is done as soon as it starts.
            NSFlow empty = Parts.Node<NSFlow>("EmptyFlow");
            StandIn.Step();
            Assert.Equal(NLDoingState.jsDone, empty.State);
        }
    }

    // ---- F2 tables ----

    [Fact]
    public void Resource_manager_fills_every_table_from_the_shipped_rows()
    {
        StandIn.Reset();
        NResourceManager res = NewResourceManager();
        // Init runs as a coroutine, so nothing is read before IsReady turns true.
        Assert.True(StandIn.RunUntil(() => res.IsReady, 500));

        Assert.Same(res, NResourceManager.Instance);
        // item_name holds a language code. The localisation fact turns the same code into display
        // text.
        Assert.Equal("ItemName_gold", res.ItemStaticDic["gold"].item_name);
        Assert.Contains("h_warrior1a", res.HeroStaticDic.Keys);
        Assert.Contains("st_poison", res.HeroStateInfoDic.Keys);
        Assert.NotEmpty(res.ResStaticDic);
        Assert.NotEmpty(res.DescptionStaticDic);
        Assert.NotEmpty(res.SceneInfoStaticDic);
        Assert.NotEmpty(res.SkillDataDic);
        Assert.NotEmpty(res.HeroSkillDic);
        Assert.NotEmpty(res.MonsterDynamicDic);
        Assert.NotEmpty(res.RestrainList);
        Assert.NotEmpty(res.jw_Diamond_Data);
        Assert.NotEmpty(res.jw_ShopDataRMB);
        Assert.NotEmpty(res.jw_Sign_Data);
        Assert.NotEmpty(res.jw_Guide_Data);
        Assert.NotEmpty(res.LoadingTipsDic);
        Assert.NotEmpty(res.ItemFlags);

        // Heroes by weight, heaviest first.
        List<int> weights = res.GetAllHeroSymbol().Select(h => res.HeroStaticDic[h].weight).ToList();
        // The list must equal its own descending sort. Weights 30, 20, 20, 10 would pass, while
        // 20, 30 would fail. The count check makes sure every hero is listed.
        Assert.Equal(res.HeroStaticDic.Count, weights.Count);
        Assert.Equal(weights.OrderByDescending(w => w), weights);
        Assert.Equal(res.GetAllHeroSymbol(), TP_HeroManager.GetAllHeroSymbol());
        Assert.Equal("ic_h_warrior1a", TP_HeroManager.GetHeroIcon("h_warrior1a"));
        // An unknown symbol gives null, and an empty symbol gives an empty name.
        Assert.Null(TP_HeroManager.GetHeroData("h_nobody"));
        Assert.Equal(string.Empty, TP_HeroManager.GetHeroName(string.Empty));

        // The item database the scene holds reads the same table.
        Parts.Node<NItemDataBase>("ItemDataBase");
        StandIn.Step();
        NBaseItem gold = NItemDataBase.CreateItem("gold", 5);
        Assert.Equal(5, gold.Count);
        // An unknown symbol yields no item at all rather than an empty one.
        Assert.Null(NItemDataBase.CreateItem("nothing", 5));
        Assert.Equal("ic_gold", NItemDataBase.GetItemIcon("gold"));
        Assert.Null(NItemDataBase.GetItemData("nothing"));
    }

    [Fact]
    public void Duplicate_rows_keep_the_first_item_and_a_duplicate_state_stops_the_load()
    {
        StandIn.Reset();
        string shipped = StandIn.ResourcesPath;
        // A fresh temp folder on every run, holding a copy of the shipped Config files, so the
        // appended rows never touch the real ones.
        string dir = Path.Combine(Path.GetTempPath(), "h16_res_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Config"));
        try
        {
            foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Config")))
            {
                File.Copy(file, Path.Combine(dir, "Config", Path.GetFileName(file)));
            }
            // A second gold row. The fact expects the first row's name kept, so this later row is
            // passed over.
            File.AppendAllText(Path.Combine(dir, "Config", "ItemDic.txt"), "gold,ItemName_fake,ItemDesc_currency,1,100,currency,IFT_ADDWAREHOUSE,1,1,ic_fake\n");
            // A second st_poison row. Here the fact expects IsReady to stay false and an
            // ArgumentException in the log.
            File.AppendAllText(Path.Combine(dir, "Config", "HeroStateInfoData.txt"), "st_poison,dot,9,1,5,coexist,,mtCenter\n");
            StandIn.ResourcesPath = dir;

            NResourceManager res = NewResourceManager();
            // A fixed number of steps instead of RunUntil, because IsReady is expected never to
            // become true.
            StandIn.Step(300);

            Assert.Equal("ItemName_gold", res.ItemStaticDic["gold"].item_name);
            Assert.False(res.IsReady);
            Assert.Contains(m_Log, l => l.StartsWith("Exception") && l.Contains("ArgumentException"));
        }
        finally
        {
            // Clears the path and resets before deleting the folder, so later facts load the
            // shipped rows again.
            StandIn.ResourcesPath = null;
            StandIn.Reset();
            Directory.Delete(dir, true);
        }
    }

    // ---- F6 localisation ----

    [Fact]
    public void Texts_come_from_the_language_table_and_the_game_text_config()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            // The language table loads after boot, so the fact waits for the first lookup to
            // return the localised text.
            Assert.True(StandIn.RunUntil(() => NLocalize.Text("ItemName_gold") == "金币", 200));
            Assert.Equal("战士", TP_HeroManager.GetHeroName("h_warrior1a"));
            // An unknown code comes back unchanged through the Text extension, while a null code
            // gives null.
            Assert.Equal("no_such_code", "no_such_code".Text());
            Assert.Null(NLocalize.Text(null));
            Assert.Equal("中毒", NFrame.GTConfig["buff_dot"]);
            Assert.Null(NFrame.GTConfig["no_such_name"]);
            Assert.Equal("金币", NItemDataBase.GetItemName("gold"));

            // A localisation object with a second language, switched at run time.
            string dir = Path.Combine(Path.GetTempPath(), "h16_lang_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            // The file has a header row, a code listed twice and ^n inside one text. The asserts
            // expect ^n turned into a newline and the first row of the repeated code kept.
            File.WriteAllText(Path.Combine(dir, "Config", "Language_TEST.txt"),
                "code,text\nItemName_gold,Gold^nCoin\nItemName_gold,Second\nHeroName_h_warrior1a,Warrior\n");
            try
            {
                GameObject go = new GameObject("Localize");
                // Same inactive-then-active setup as elsewhere. Both NLanguage components are on
                // the object before NLocalize starts.
                go.SetActive(false);
                NLocalize localize = go.AddComponent<NLocalize>();
                NLanguage cn = go.AddComponent<NLanguage>();
                cn.m_LanguageName = "CN";
                cn.m_FilePath = "Language_CN";
                NLanguage test = go.AddComponent<NLanguage>();
                test.m_LanguageName = "TEST";
                test.m_FilePath = "Language_TEST";
                go.SetActive(true);
                Assert.True(StandIn.RunUntil(() => localize.m_LgSetting != null && localize.m_LgSetting.Count > 0, 200));
                Assert.Equal("金币", NLocalize.Text("ItemName_gold"));

                // Redirected only after the CN table has loaded, so only the TEST file is read
                // from the temp folder.
                StandIn.ResourcesPath = dir;
                List<bool> results = new List<bool>();
                // The callback receives true once the switch has loaded.
                localize.UseLanguage("TEST", r => results.Add(r));
                Assert.True(StandIn.RunUntil(() => results.Count == 1, 200));
                Assert.True(results[0]);
                Assert.Equal("Gold\nCoin", NLocalize.Text("ItemName_gold"));
                Assert.Equal("Warrior", TP_HeroManager.GetHeroName("h_warrior1a"));
                localize.UseLanguage("TEST", r => results.Add(r));
                StandIn.Step(2);
                // Asking again for the language already in use reports false.
                Assert.Equal(new[] { true, false }, results);
            }
            finally
            {
                StandIn.ResourcesPath = null;
                Directory.Delete(dir, true);
            }
        }
    }

    // ---- D1 developer test scripts ----

    [Fact]
    public void Developer_test_scripts_run_their_test_on_a_key_press()
    {
        using (GameBoot boot = new GameBoot())
        {
            boot.Boot();
            StandIn.Step(5);

            // Test_Datacollect sits on the data collector and logs its values.
            NGameDataCollector collector = UnityEngine.Object.FindObjectOfType<NGameDataCollector>();
            // Added beside the collector that it logs through.
            Test_Datacollect logTest = collector.gameObject.AddComponent<Test_Datacollect>();
            logTest.Key = KeyCode.D;
            logTest.m_Log = "KILLED_MONSTER";
            logTest.m_Info = "m_test";
            logTest.m_Value = 3;
            Press(KeyCode.D);
            Press(KeyCode.D);
            // Two presses of D, each adding 3, give 6.
            Assert.Equal(6, NGameDataCollector.GetLogData("KILLED_MONSTER", "m_test"));

            // Test_ItemCollection adds to the collection beside it.
            NItemCollection bag = Parts.Node<NItemCollection>("Bag");
            Test_ItemCollection itemTest = bag.gameObject.AddComponent<Test_ItemCollection>();
            itemTest.Key = KeyCode.A;
            itemTest.AddItemSymbol = "gold";
            itemTest.AddItemCount = 7;
            // One step before pressing so the new script has started.
            StandIn.Step();
            Press(KeyCode.A);
            Assert.Equal(7, bag.FindItem("gold").Count);
            // Without the owner it names, the script does nothing.
            Test_ItemCollection lonely = Parts.Node<Test_ItemCollection>("Lonely");
            lonely.Key = KeyCode.A;
            lonely.AddItemSymbol = "gold";
            lonely.AddItemCount = 1;
            Press(KeyCode.A);
            // Lonely has no NItemCollection beside it. The second press of A adds 7 through
            // itemTest only, taking the count from 7 to 14, while Lonely adds nothing.
            Assert.Equal(14, bag.FindItem("gold").Count);

            // Text_AddItemTest adds to the account's warehouse.
            Text_AddItemTest saveTest = Parts.Node<Text_AddItemTest>("AddItem");
            saveTest.m_ItemSymbol = "diamond";
            saveTest.m_Count = 5;
            saveTest.m_TestKey = KeyCode.S;
            // The baseline is floored at 0 in case the save reports a negative count.
            int diamonds = Math.Max(0, NFrame.Account.Role.CheckDataInSave("diamond"));
            Press(KeyCode.S);
            Assert.Equal(diamonds + 5, NFrame.Account.Role.CheckDataInSave("diamond"));

            // TestCameraTurn turns a following camera while J or L is held.
            GameObject rig = new GameObject("CameraRig");
            NPCameraFollow follow = rig.AddComponent<NPCameraFollow>();
            follow.SetCameraMode(NCameraManager.CameraMoveMode.FollowTarget);
            TestCameraTurn turn = Parts.Node<TestCameraTurn>("Turn");
            turn.m_CA = follow;
            turn.m_Speed = 5f;
            // Ten steps with J at speed 5 move the rig to x 1. Ten steps with L bring it back to
            // 0.
            Input.SetKey(KeyCode.J, true);
            StandIn.Step(10);
            Input.SetKey(KeyCode.J, false);
            StandIn.Step();
            Assert.Equal(1f, rig.transform.position.x, 3);
            Input.SetKey(KeyCode.L, true);
            StandIn.Step(10);
            Input.SetKey(KeyCode.L, false);
            Assert.Equal(0f, rig.transform.position.x, 3);

            // CZ_Main shows List.Insert at its start.
            m_Log.Clear();
            Parts.Node<CZ_Main>("CZ_Main");
            StandIn.Step();
            // The log was cleared just before, so only CZ_Main's lines are matched. The order c,
            // a, b shows c inserted at index 0 ahead of a and b.
            Assert.Equal(new[] { "Log: =======item: c", "Log: =======item: a", "Log: =======item: b" }, m_Log.Where(l => l.Contains("=======item")));
        }
    }
}
