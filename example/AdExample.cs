/*
 * Sends one ad request through a MailruSource hosted on a throwaway GameObject, then pumps
 * EngineHost.Step until either of its events fires or ten seconds pass, and prints the reply or
 * the failure. The two handlers and the wait loop share the captured done flag, and the host
 * object is destroyed once the wait ends.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Adman;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The `ad` command: one MailruSource request to the server ADMAN_DOMAIN names, printed.
    /// </summary>
    public static class AdExample
    {
        /// <summary>
        /// An empty component, present only so that MailruSource has a MonoBehaviour to be built
        /// on.
        /// </summary>
        private class AdParent : MonoBehaviour
        {
        }

        public static void Run()
        {
            GameObject go = new GameObject("AdExample");
            MailruSource source = new MailruSource(go.AddComponent<AdParent>());
            bool done = false;
            source.OnSuccess += delegate(AdmanData data) { Print(data); done = true; };
            source.OnFail += delegate(string message) { System.Console.WriteLine("ad failed: " + message); done = true; };
            source.Request(new AdmanId(1, null), new UserId("example-device", null, "example-advertising-id"), null);
            Stopwatch clock = Stopwatch.StartNew();
            // Each pass steps the engine and sleeps 16 ms, so the ten-second cap allows at most
            // about 625 passes.
            while (!done && clock.Elapsed.TotalSeconds < 10)
            {
                EngineHost.Step();
                Thread.Sleep(16);
            }
            if (!done) System.Console.WriteLine("ad failed: no reply in 10 s");
            Object.Destroy(go);
            // Object.Destroy is deferred, so one more Step follows it.
            EngineHost.Step();
        }

        private static void Print(AdmanData data)
        {
            if (data == null)
            {
                System.Console.WriteLine("ad: the reply holds no ad");
                return;
            }
            System.Console.WriteLine("ad sound: " + data.sound.src + " (" + data.sound.duration + " s)");
            // Banner and stats may be null and are checked first; sound and settings are read
            // without a check.
            if (data.banner != null)
                System.Console.WriteLine("ad banner: " + data.banner.src + " (" + data.banner.width + "x" + data.banner.height + ")");
            System.Console.WriteLine("ad click: " + data.urlToNavigateOnClick);
            System.Console.WriteLine("ad text: " + data.adText);
            System.Console.WriteLine("ad skip: " + (data.settings.allowSkip ? "allowed after " + data.settings.skipTime + " s" : "not allowed"));
            if (data.stats != null)
                foreach (KeyValuePair<string, List<string>> stat in data.stats.urls)
                    System.Console.WriteLine("ad stat " + stat.Key + ": " + string.Join(" ", stat.Value));
        }
    }
}
