/*
 * Stand-in for Prime31's native side: the plug-ins' answers arrive one frame after the call, as
 * the native plug-ins' messages do.
 */
using System;
using System.Collections;
using UnityEngine;

internal static class Prime31Callbacks
{
    private static MonoBehaviour s_runner;

    internal static void Later(Action answer)
    {
        if (s_runner == null)
        {
            var go = new GameObject("Prime31");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_runner = go.AddComponent<MonoBehaviour>();
        }
        s_runner.StartCoroutine(Run(answer));
    }

    private static IEnumerator Run(Action answer)
    {
        yield return null;
        answer();
    }
}
