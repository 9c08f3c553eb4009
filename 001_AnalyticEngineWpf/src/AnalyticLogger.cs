/*
 * Appends each message to one shared in-memory list, prefixed with the local time down to
 * ten-thousandths of a second and a tab.
 */
using System;
using System.Collections.Generic;

namespace Analytic.Engine.Wpf;


public static class AnalyticLogger
{
    public static List<string> Messages = new List<string>();

    public static void Add(string message)
    {
        Messages.Add($"{DateTime.Now:HH:mm:ss.ffff}:\t{message}");
    }
}
