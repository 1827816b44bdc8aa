/*
 * Lets other threads hand work to the main thread: executeInUpdate queues an action under a lock,
 * and the persistent component made by initUnityThread runs the queue each Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from other threads on the main thread, in the next Update.
/// </summary>
public class UnityThread : MonoBehaviour
{
    private static UnityThread _instance;
    private static readonly List<Action> _queue = new List<Action>();

    public static void initUnityThread()
    {
        if (_instance != null)
        {
            return;
        }
        var go = new GameObject("UnityThread");
        DontDestroyOnLoad(go);
        _instance = go.AddComponent<UnityThread>();
    }

    public static void executeInUpdate(Action action)
    {
        lock (_queue)
        {
            _queue.Add(action);
        }
    }

    public void Update()
    {
        Action[] actions;
        // The queue is copied and cleared under the lock but run outside it, so actions queued
        // while these run wait for the next frame.
        lock (_queue)
        {
            actions = _queue.ToArray();
            _queue.Clear();
        }
        foreach (var action in actions)
        {
            action();
        }
    }
}
