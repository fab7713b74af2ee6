// Stand-in for the maker's ad SDK (GBNHZ init): no ad network can be reached, so it reports false.
using System;
using System.Collections.Generic;

public static class GBNHZinit
{
    /// <summary>What listeners are told; only a test sets it.</summary>
    public static bool loaded;

    private static readonly List<Action<bool>> waiting = new List<Action<bool>>();

    /// <summary>The listener is told on a later frame.</summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        waiting.Add(listener);
        GBNHZ.LoadReporter.Wake();
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        waiting.Remove(listener);
    }

    internal static void Report()
    {
        Action<bool>[] told = waiting.ToArray();
        waiting.Clear();
        foreach (Action<bool> listener in told)
        {
            listener(loaded);
        }
    }
}
