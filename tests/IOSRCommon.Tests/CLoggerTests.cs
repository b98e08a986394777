/*
 * Sets the file engine at the Information level, then checks which entries reach the log file and
 * how messages, codes and exceptions are written there.
 */
using System;
using System.IO;
using IOSRCommon;
using Xunit;

public class CLoggerTests
{
    [Fact]
    public void FileLogger_WritesEntriesAtAndAboveItsLevel()
    {
        string csDir = TestSettings.TempDir();
        CLogger logger = TestSettings.NewLogger();
        logger.LogPath = csDir + Path.DirectorySeparatorChar;
        logger.eEngine = IOSRLoggerEngine.IOSR_FILE;
        logger.eDebugLevel = IOSRDebugLevel.Information;
        logger.InitLog();

        // The text is trimmed and its code shown in brackets. Entries given no code get -1, and
        // both the outer and the inner exception are logged.
        logger.WriteLog(IOSRDebugLevel.Warning, "  Ostrzeżenie  ", 7);
        logger.WriteLog(IOSRDebugLevel.Debug, "Pominięty");
        logger.WriteLog(IOSRDebugLevel.Error, new Exception("Zewnętrzny", new Exception("Wewnętrzny")));
        // A message made only of whitespace is replaced by a fixed text.
        logger.WriteLog(IOSRDebugLevel.Information, " ");

        string csLog = File.ReadAllText(Directory.GetFiles(csDir)[0]);
        Assert.Contains("Warning [7] Ostrzeżenie\n", csLog);
        Assert.DoesNotContain("Pominięty", csLog);
        Assert.Contains("Error [-1] Zewnętrzny", csLog);
        Assert.Contains("Error [-1] Wewnętrzny", csLog);
        Assert.Contains("Information [-1] Pusty komunikat do zalogowania", csLog);
    }
}
