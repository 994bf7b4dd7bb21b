// The start: the engine's frame loop around the game, with the game server's stand-in unless --server is given.
// Usage: Host [--server URL] [--frames N] [--user ID --password PW] [--prefs PATH]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class HostProgram
{
    public static int Main(string[] args)
    {
        string server = null;
        string user = null;
        string password = null;
        string prefs = null;
        int frames = 3000;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server": server = args[i + 1]; break;
                case "--frames": frames = int.Parse(args[i + 1]); break;
                case "--user": user = args[i + 1]; break;
                case "--password": password = args[i + 1]; break;
                case "--prefs": prefs = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("usage: Host [--server URL] [--frames N] [--user ID --password PW] [--prefs PATH]");
                    return 2;
            }
        }

        GameServer stand = null;
        if (server == null)
        {
            stand = new GameServer(FreePort());
            stand.Start();
            server = stand.Url + "WebRoot";
            Console.WriteLine("[Host] game server stand-in on " + stand.Url);
        }
        if (prefs != null)
        {
            StandIn.PlayerPrefsPath = Path.GetFullPath(prefs);
        }
        Scenes.Setup(server);
        int frame = 0;
        Action<string> load = StandIn.SceneLoader;
        StandIn.SceneLoader = delegate(string name)
        {
            Console.WriteLine("[Host] frame " + frame + ": scene " + name + " loaded");
            load(name);
        };
        Console.WriteLine("[Host] server " + server + ", prefs " + StandIn.PlayerPrefsPath);
        Scenes.BuildIntro();
        Console.WriteLine("[Host] scene sc_Intro built");

        bool typed = user == null;
        bool started = false;
        bool done = false;
        bool changing = false;
        for (frame = 0; frame < frames; frame++)
        {
            StandIn.Step();
            if (done != NFrame.IsDone())
            {
                done = !done;
                Console.WriteLine("[Host] frame " + frame + ": NFrame " + (done ? "done" : "starting"));
            }
            if (NFrame.SceneManager != null && changing != NFrame.SceneManager.m_ChangingScene)
            {
                changing = !changing;
                Console.WriteLine("[Host] frame " + frame + ": " + (changing ? "changing scene" : Application.loadedLevelName + " ready"));
            }
            if (Application.loadedLevelName != "sc_Intro" || !NFrame.IsDone() || NFrame.Account == null)
            {
                continue;
            }
            if (!typed && PlayerPrefs.GetString("userName", string.Empty).Length > 1)
            {
                typed = true;
                Console.WriteLine("[Host] the saved login is used, --user ignored (delete " + StandIn.PlayerPrefsPath + " to log in anew)");
            }
            // The login window asks for an account only when no saved login exists.
            IntroScene intro = Scenes.Intro;
            if (!typed && AccountInfoInputAnimatorControl.NowStateIsIn)
            {
                typed = true;
                Console.WriteLine("[Host] frame " + frame + ": login as " + user);
                Type(intro.UserName, user);
                Type(intro.PassWord, password ?? string.Empty);
                Click(intro.SubmitButton.gameObject);
            }
            // After a saved login the player presses "start".
            if (!started && intro.StartButton != null && intro.StartButton.canIn && !NFrame.SceneManager.m_ChangingScene)
            {
                started = true;
                Console.WriteLine("[Host] frame " + frame + ": start pressed");
                Click(intro.StartButton.gameObject);
            }
        }
        StandIn.SendApplicationQuit();
        Console.WriteLine("[Host] stopped after " + frames + " frames in " + Application.loadedLevelName);
        if (stand != null)
        {
            stand.Stop();
        }
        return 0;
    }

    public static void Type(InputField field, string text)
    {
        field.OnSelect(new BaseEventData(EventSystem.current));
        field.text = text;
        field.DeactivateInputField();
    }

    /// <summary>A click as the EventSystem delivers it.</summary>
    public static void Click(GameObject go)
    {
        PointerEventData d = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler);
        d.pointerPress = go;
        ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, d, ExecuteEvents.pointerClickHandler);
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
