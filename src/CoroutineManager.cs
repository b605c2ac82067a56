/*
 * Runs the game's long-lived loops (the one-second timer, falling eggs, the egg queue) on an
 * object of its own that survives scene loads, so they do not belong to any scene object. One
 * loop runs per type: creating a type again stops the old one first. DestroyAllCoroutine stops
 * them all when the world changes; GameManager starts them again once the new scene is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum CoroutineManagerType
{
    GmaeTimer,
    CreateMergeItem,
    CheckDragonQueue,
}

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager runner;

    private static Dictionary<CoroutineManagerType, Coroutine> coroutines = new Dictionary<CoroutineManagerType, Coroutine>();

    private static CoroutineManager Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject obj = new GameObject("CoroutineManager");
                DontDestroyOnLoad(obj);
                runner = obj.AddComponent<CoroutineManager>();
                // Loops of a runner that is gone stopped with it.
                coroutines.Clear();
            }
            return runner;
        }
    }

    public static void CreateCoroutine(CoroutineManagerType type, IEnumerator routine)
    {
        CoroutineManager current = Runner;
        Coroutine old;
        if (coroutines.TryGetValue(type, out old) && old != null)
        {
            current.StopCoroutine(old);
        }
        coroutines[type] = current.StartCoroutine(routine);
    }

    public static void DestroyAllCoroutine()
    {
        if (runner != null)
        {
            foreach (Coroutine coroutine in coroutines.Values)
            {
                if (coroutine != null)
                {
                    runner.StopCoroutine(coroutine);
                }
            }
        }
        coroutines.Clear();
    }
}
