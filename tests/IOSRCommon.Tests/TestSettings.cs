using System;
using System.IO;
using IOSRCommon;
using Xunit;

// The library keeps process-wide state (the native logger, IOSRException.m_GPF, CKeepAlive).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Settings files beside the test assembly, read as the service reads its own.
/// </summary>
static class TestSettings
{
    public static CLogger NewLogger()
    {
        return new CLogger("IOSRTest", "IOSRTest", "");
    }

    /// <summary>
    /// CFileConfigReader joins the name to the AppDomain's base directory as it is, and xunit's
    /// domain under Mono has no separator at its end.
    /// </summary>
    public static string Name(string csFile)
    {
        return (AppDomain.CurrentDomain.BaseDirectory.EndsWith("/") ? "" : "/") + csFile;
    }

    public static CConfig Read(string csFile, string csSections)
    {
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, csFile), "<IOSRConfig>" + csSections + "</IOSRConfig>");
        CLogger logger = NewLogger();
        CConfig config = new CConfig(ref logger);
        Assert.Equal(0, config.ReadConfig(Name(csFile)).iRetCode);
        return config;
    }

    public static string TempDir()
    {
        string csDir = Path.Combine(Path.GetTempPath(), "iosr-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(csDir);
        return csDir;
    }
}
