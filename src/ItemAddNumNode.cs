/*
 * Wraps a Hashtable that ItemMessage fills with each template ID's gain from the latest add-item
 * message.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 道具增加数量结点
/// </summary>
public class ItemAddNumNode
{
    public Hashtable itemAddHash;

    public ItemAddNumNode()
    {
        itemAddHash = new Hashtable();
    }

    public void Clear()
    {
        itemAddHash.Clear();
    }
}
