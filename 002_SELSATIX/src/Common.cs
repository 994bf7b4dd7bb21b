/*
 * Loads prefabs from Resources by path and instantiates them, either keeping the prefab's stored
 * position and rotation or placing the copy at the world origin with no rotation. The
 * parameterless and one-argument overloads pass on to the two-argument one, and OpenUIWindow puts
 * the UI folder in front of a prefab name before creating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Common
{
    public const string prefab_path = "UI/";     //资源Load路径

    private static Dictionary<string, int> kx;

    /// <summary>
    ///  根据路径加载并实例化预制体
    /// </summary>
    public static GameObject CreateGO(string prefab_path, bool keep_pos_and_rotate)
    {
        GameObject new_obj = null;

        Object obj = Resources.Load(prefab_path);
        // When the load fails, an error is logged and null is returned.
        if (obj == null)
        {
            Debug.LogError("Load prefab error:" + prefab_path);
            return new_obj;
        }

        if (keep_pos_and_rotate == true)
        {
            new_obj = GameObject.Instantiate(obj) as GameObject;
        }
        else
        {
            new_obj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
        }

        return new_obj;
    }


    public static GameObject CreateGO()
    {
        return CreateGO(prefab_path);
    }

    public static GameObject CreateGO(string prefab_path)
    {
        return CreateGO(prefab_path, false);
    }


    public static void OpenUIWindow(string _prefabName)
    {
        GameObject obj = CreateGO(Common.prefab_path + _prefabName);
        // Only the victory window prefab is passed to NI.CreateWindow, with its
        // TPIWIN_UIBattleResult component.
        switch (_prefabName)
        {
            case "UI_Victory_Window":
                NIWindow win = NI.CreateWindow<NIWindow>(obj.GetComponent<TPIWIN_UIBattleResult>());
                break;

        }
    }

}
