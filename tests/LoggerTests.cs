/*
 * Checks that a formatted warning from a type's logger and a plain logged line both reach log.txt
 * under the persistent data path.
 */
using System.IO;
using Assets.Script.Lib.Log;
using UnityEngine;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void LoggedLinesReachTheLogFileWhenTheLastOfTheListIsWritten()
    {
        LoggerView view = LoggerView.GetInstance();
        // Deleting the file first keeps lines from earlier runs from satisfying the checks.
        view.DeleteFile();
        LoggerFactory.GetInstance().GetLogger(typeof(LoggerTests)).Warn("银币不足 {0}", 5);
        Logger.Log("技能没有装备满吧！");
        view.StopWriteFile();
        view.WriteLastInList();

        string text = File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt"));
        Assert.Contains("WARN [LoggerTests] 银币不足 5", text);
        Assert.Contains("技能没有装备满吧！", text);
    }
}
