// Stands in for the SDK's Unity bridge helpers: Singeton, Log, UnityDispatcher and the Java object factories.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenvaDex.Union
{
    public class Singeton<T> where T : class, new()
    {
        private static T instance;
        public static T Instance => instance ??= new T();
    }

    public static class Log
    {
        public static void D(string msg) { Debug.Log(msg); }
        public static void E(string msg) { Debug.LogError(msg); }
    }

    /// <summary>Runs posted work on the main thread, at the end of a later frame than the one it was posted in.</summary>
    public static class UnityDispatcher
    {
        private static readonly List<(int frame, Action task)> tasks = new List<(int, Action)>();

        static UnityDispatcher() { EngineLoop.AfterUpdate += Run; }

        public static void PostTask(Action task)
        {
            lock (tasks) tasks.Add((Time.frameCount, task));
        }

        private static void Run()
        {
            List<Action> due = new List<Action>();
            lock (tasks)
            {
                for (int i = 0; i < tasks.Count; i++)
                    if (tasks[i].frame < Time.frameCount) due.Add(tasks[i].task);
                tasks.RemoveAll(t => t.frame < Time.frameCount);
            }
            foreach (Action task in due) task();
        }
    }

    public static class LGAndroidAdObjectFactory
    {
        public static AndroidJavaObject GetMediationAdService() { return new AndroidJavaObject(); }
    }

    public static class LGAndroidCoreObjectFactory
    {
        public static AndroidJavaObject GetActivity() { return new AndroidJavaObject(); }
    }

    public static class CSharpParamsToAndroidJavaObjectHelper
    {
        public static AndroidJavaObject MediaionBannerAdDTO(LGBannerAdRequestParams bannerAdRequestParams) { return new AndroidJavaObject(); }
    }
}
