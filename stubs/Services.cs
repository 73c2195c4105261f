// Stand-ins for outside services the scripts call: Unity Ads (UnityEngine.Advertisements), the
// standard assets' BloomOptimized image effect, the Promises library and Google Analytics.
// Plain: an ad and an analytics hit are printed; bloom is a switch on the camera.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isShowing { get { return false; } }

        public static bool isReady() { return true; }

        public static void Show() { Console.WriteLine("Advertisement: an ad was shown"); }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
}

namespace Promises
{
    public class Promise<T>
    {
        internal bool resolved;
        internal T value;
        internal List<Action<T>> callbacks = new List<Action<T>>();

        /// <summary>Calls back at once when already resolved, else on Resolve.</summary>
        public Promise<T> Done(Action<T> callback)
        {
            if (resolved) callback(value);
            else callbacks.Add(callback);
            return this;
        }
    }

    public class Deferred<T>
    {
        readonly Promise<T> promise = new Promise<T>();

        public Promise<T> Promise() { return promise; }

        public void Resolve(T value)
        {
            if (promise.resolved) return;
            promise.resolved = true;
            promise.value = value;
            foreach (var callback in promise.callbacks) callback(value);
        }
    }
}

public class GoogleAnalytics
{
    public enum ScreenID { LevelStart, MainMenu }

    public static GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogScreen(ScreenID screen, int value) { LogScreen(screen + " " + value); }

    public void LogScreen(string title) { Console.WriteLine("Analytics: " + title); }
}
