using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 分离出来的模型等资源包: loads an asset of a package type once and keeps it. The packages sit
/// under Resources, one folder per package type ("NPC/npc_01").
/// </summary>
public class AssetProvider : MonoBehaviour
{
    public static AssetProvider instance;

    private Dictionary<string, UnityEngine.Object> m_Assets = new Dictionary<string, UnityEngine.Object>();

    void Awake()
    {
        instance = this;
    }

    public UnityEngine.Object GetOrLoadAsset(string name, Type type, ASSETPACKAGETYPE packageType)
    {
        string path = packageType + "/" + name;
        UnityEngine.Object asset;
        if (!m_Assets.TryGetValue(path, out asset) || asset == null)
        {
            asset = Resources.Load(path, type);
            m_Assets[path] = asset;
        }
        return asset;
    }
}
