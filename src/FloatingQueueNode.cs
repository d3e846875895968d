/*
 * Wraps a non-generic Queue, which can hold objects of any type and be emptied in one call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FloatingQueueNode
{
    public Queue floatingQueue;

    public FloatingQueueNode()
    {
        floatingQueue = new Queue();
    }

    public void Clear()
    {
        floatingQueue.Clear();
    }
}
