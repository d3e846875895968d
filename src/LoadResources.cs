/*
 * Loads prefabs, either from Unity's Resources folder or through AssetProvider. It instantiates
 * them under a parent transform with a given pose and frees unused assets. The main
 * GetResourceObject overload uses IsDynamic to choose the route; dynamic paths pass only their
 * last segment to GetResourceObjectDy, which picks an ASSETPACKAGETYPE from substrings of that
 * name. Shorter overloads default to zero position, unit scale and zero rotation. Every failure
 * logs an error and returns null.
 */
using UnityEngine;
using System;

public class LoadResources : MonoBehaviour
{
    public static GameObject GetResourceObject(string path, Transform parent)
    {
        return GetResourceObject(path, parent, new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Vector3(0, 0, 0));
    }

    public static GameObject GetResourceObject(string path, Transform parent, Vector3 pos, Vector3 scal)
    {
        return GetResourceObject(path, parent, pos, scal, new Vector3(0, 0, 0));
    }

    public static GameObject GetResourceObject(string path, Transform parent, Vector3 pos, Vector3 scal, Vector3 eulerAngles)
    {
        // A null path passes this check and then throws inside IsDynamic, where Split is called on
        // it.
        if (path == string.Empty)
        {
            Debug.LogError("加载的物体的目标路径不能为空！！");
            return null;
        }

        string dyName = string.Empty;
        GameObject go = null;
        if (!IsDynamic(path, out dyName))
        {
            go = Resources.Load(path) as GameObject;
        }
        else
        {
            go = GetResourceObjectDy(dyName);
        }

        if (go != null)
        {
            GameObject obj = Instantiate(go) as GameObject;
            obj.transform.parent = parent;
            obj.transform.localPosition = pos;
            obj.transform.localScale = scal;
            // Position and scale are set relative to the parent, but the angles are applied as
            // world rotation.
            obj.transform.eulerAngles = eulerAngles;
            return obj;
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!!null res:" + path);
            return null;
        }
    }

    private static bool IsDynamic(string path, out string name)
    {
        string[] strArray = path.Split('/');
        // The substring checks are case-sensitive. For example, "Model/npc/npc_01" is dynamic with
        // name "npc_01", while "Model/role/r1" falls back to Resources.Load.
        if (strArray.Length > 0 && strArray[0] == "Model" && !path.Contains("HorseSkin") &&!path.Contains("weapon") &&!path.Contains("role") && !path.Contains("monster"))
        {
            int dy = path.LastIndexOf("/");
            name = path.Substring(dy+1);
            return true;
        }else
        {
            name = string.Empty;
            return false;
        }
    }

    public static GameObject GetResourceObjectDy(string name, ASSETPACKAGETYPE assetType, Transform parent, Vector3 pos, Vector3 scal)
    {
        return GetResourceObjectDy(name, assetType, parent, pos, scal, new Vector3(0, 0, 0));
    }

    public static GameObject GetResourceObjectDy(string name, ASSETPACKAGETYPE assetType, Transform parent, Vector3 pos, Vector3 scal, Vector3 eulerAngles)
    {
        // The hard cast throws if the loaded asset is not a GameObject, whereas the other loads
        // here use "as" and yield null.
        GameObject go = (GameObject)AssetProvider.instance.GetOrLoadAsset(name, typeof(GameObject), assetType);

        if (go != null)
        {
            GameObject obj = Instantiate(go) as GameObject;
            obj.transform.parent = parent;
            obj.transform.localPosition = pos;
            obj.transform.localScale = scal;
            obj.transform.eulerAngles = eulerAngles;
            return obj;
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!!null res:" + name);
            return null;
        }
    }

    public static GameObject GetResourceObjectDy(string name)
    {
        // The first matching substring wins, so a name containing both "role" and "boss" maps to
        // Role. This overload returns the loaded asset itself, not an instance; the caller
        // instantiates it.
        ASSETPACKAGETYPE type = ASSETPACKAGETYPE.NPC;
        if (name.Contains("role"))
        {
            type = ASSETPACKAGETYPE.Role;
        }else if (name.Contains("boss"))
        {
            type = ASSETPACKAGETYPE.Boss;
        }
        else if (name.Contains("npc"))
        {
            type = ASSETPACKAGETYPE.NPC;
        }
        else if (name.Contains("monster"))
        {
            type = ASSETPACKAGETYPE.Monster;
        }
        else if (name.Contains("horse"))
        {
            type = ASSETPACKAGETYPE.Horse;
        }
        else if (name.Contains("partner"))
        {
            type = ASSETPACKAGETYPE.Partner;
        }
        else
        {
            Debug.LogError("不属于分离出来的模型类型 ，name = " + name);
            return null;
        }
       return (GameObject)AssetProvider.instance.GetOrLoadAsset(name, typeof(GameObject), type);

    }

    public static Texture GetResourceTexture2D(string path)
    {
        return Resources.Load(path) as Texture;
    }

    public static void DestoryObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject.Destroy(obj);
        // Destroy is deferred until later in the frame, so this unload may not yet release the
        // assets of the object just destroyed.
        Resources.UnloadUnusedAssets();
    }

    public static void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
        // A managed collection is forced after unloading, making this call costly.
        System.GC.Collect();
    }
}
