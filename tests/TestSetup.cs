/*
 * Resets shared state before a test: a new PlayerPrefs folder, the Unity host and three
 * singletons. Parallel test runs are off for the whole assembly because the tests share these.
 */
using System;
using System.IO;
using System.Reflection;
using Ixberex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestSetup
    {
        // A fresh save folder, an empty scene and clocks, and no event handlers left from before.
        public static void Fresh()
        {
            string old = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
            // Only a folder whose name starts with prefs-, like the ones made below, is deleted,
            // so a PLAYERPREFS_DIR set elsewhere is left alone.
            if (old != null && Path.GetFileName(old).StartsWith("prefs-") && Directory.Exists(old))
            {
                Directory.Delete(old, true);
            }
            // A new GUID in the folder name keeps each test's saves apart from earlier runs.
            string dir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
            UnityHost.Reset();
            Play.ResetSingleton<EventSystem>();
            Play.ResetSingleton<AdsMgr>();
            Play.ResetSingleton<FloatMessage>();
        }
    }
}
