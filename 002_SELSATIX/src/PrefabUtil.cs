/*
 * Builds an object's hierarchy path by walking parents to the root, e.g. "/Canvas/Panel/Button".
 */
using UnityEngine;

public class PrefabUtil
{
    public static string GetGameObjectPath(GameObject obj)
    {
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }
}
