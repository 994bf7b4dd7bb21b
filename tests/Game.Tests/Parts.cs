using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Small builders and steps the job tests share.</summary>
internal static class Parts
{
    /// <summary>A scene object with one component, under parent (or at the root).</summary>
    public static T Node<T>(string name, Component parent = null) where T : Component
    {
        return Scenes.Node<T>(name, parent != null ? parent.transform : null);
    }

    /// <summary>A child object, parented first as prefab children are built.</summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>A prefab (or scene) child with one component.</summary>
    public static T Part<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    public static Text Label(GameObject parent, string name)
    {
        return Part<Text>(parent, name);
    }

    /// <summary>A city window under the UI root, off until the window switcher opens it.</summary>
    public static GameObject Window(GameObject root, string name)
    {
        GameObject go = Child(root, name);
        go.SetActive(false);
        go.AddComponent<TestUIWindow>().m_UIName = name;
        return go;
    }

    /// <summary>Steps frames and returns the tip lines TipBox showed meanwhile.</summary>
    public static List<string> Tips(int frames)
    {
        List<string> lines = new List<string>();
        TipBox box = Object.FindObjectOfType<TipBox>();
        for (int i = 0; i < frames; i++)
        {
            StandIn.Step();
            foreach (TipBoxToken t in box.m_TipRoot.GetComponentsInChildren<TipBoxToken>())
            {
                if (t.m_Info != null && !lines.Contains(t.m_Info.text))
                {
                    lines.Add(t.m_Info.text);
                }
            }
        }
        return lines;
    }

    /// <summary>Has the host's scene builder also build what a test adds to that scene (views, drivers it lacks).</summary>
    public static void AlsoBuild(string scene, Action build)
    {
        Action<string> load = StandIn.SceneLoader;
        StandIn.SceneLoader = delegate(string name)
        {
            load(name);
            if (name == scene)
            {
                build();
            }
        };
    }

    /// <summary>Runs frames until the scene is loaded and the scene change is over.</summary>
    public static void WaitForScene(string scene, int maxFrames = 3000)
    {
        Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == scene && !NFrame.SceneManager.m_ChangingScene, maxFrames),
            scene + " did not load");
    }
}
