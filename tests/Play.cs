using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a save of the test's own, and plays it.
/// </summary>
static class Play {

    // Each line is "key<TAB>value", as the save file keeps it.
    public static Host Start(params string[] save) {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, save);
        DataCollection.amountOfUnfinishedCrushes = 0;
        UnityEngine.Random.InitState(1);
        return new Host(path, new StringWriter());
    }

    public static Host Finished(params string[] save) {
        string[] done = { "completedTutorial\t1", "tutorialPhaseInt\t8" };
        return Start(Concat(done, save));
    }

    static string[] Concat(string[] a, string[] b) {
        string[] all = new string[a.Length + b.Length];
        a.CopyTo(all, 0);
        b.CopyTo(all, a.Length);
        return all;
    }

    /// <summary>
    /// A finished-tutorial player in a crush of the first offered item, the press still above it.
    /// </summary>
    public static Host InGame(params string[] save) {
        Host host = Finished(save);
        host.Execute("press ClickPlayButton");
        host.Execute("press ChooseItem 0");
        return host;
    }

    public static void Until(Host host, Func<bool> done, float seconds = 60) {
        for (float t = 0; !done(); t += Host.frame) {
            Assert.True(t < seconds, "timed out");
            host.Run(Host.frame);
        }
    }

    public static void Run(Host host, params string[] commands) {
        foreach (string command in commands) {
            host.Execute(command);
        }
    }
}
