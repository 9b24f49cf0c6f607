/*
 * Keeps block objects in static shared state for reuse. GetBlockObject pops a pooled block, or
 * instantiates one from a prefab loaded from Resources on first need, and records it in
 * activeList. SetBlockPool moves a block from activeList back onto the stack. ResetBlockPool
 * destroys both sets and drops the cached prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockPool
{
    public static List<GameObject> activeList = new List<GameObject>();
    private static Stack<GameObject> pool = new Stack<GameObject>();
    private static GameObject prefab;

    //ブロックをプールに加える
    public static void SetBlockPool(GameObject block)
    {
        // A block that is not in activeList is still pushed onto the stack.
        var index = activeList.FindIndex(x => x == block);
        if (index >= 0)
        {
            activeList.RemoveAt(index);
        }

        pool.Push(block);
    }

    //プールからブロックを取り出す
    public static GameObject GetBlockObject()
    {
        //プールから取り出す、空なら生成する
        GameObject block = (pool.Count <= 0 ? null : pool.Pop());
        if (block == null)
        {
            //プールが空で、runtimeでの生成の場合のみ
            if (prefab == null)
            {
                prefab = Resources.Load<GameObject>("Game/Prefabs/Block/Blocks");
            }
            block = GameObject.Instantiate(prefab);
        }
        activeList.Add(block);

        return block;
    }

    //プールを初期化する
    public static void ResetBlockPool()
    {
        foreach (GameObject obj in activeList)
        {
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
        }
        activeList.Clear();

        foreach (GameObject obj in pool)
        {
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
        }
        pool.Clear();

        // Clearing the cached prefab makes the next request on an empty pool load it again from
        // Resources.
        prefab = null;
    }
}
