/*
 * Uses temporary folders both as shares and as local drive paths. CConfig.MapDrive attaches the
 * entries it accepts, UnMapDrives detaches them, and MyKeepAlive maps the drives and writes its
 * mark line. The private m_mapDrive array is read by reflection to see which drives stayed
 * attached.
 */
using System.IO;
using System.Reflection;
using IOSRCommon;
using Xunit;

public class NetworkDriveTests
{
    static string NewShare()
    {
        string csShare = TestSettings.TempDir();
        File.WriteAllText(Path.Combine(csShare, "plik.txt"), "dane");
        return csShare;
    }

    static string Drive(string csShare, string csLocal, string csPassword)
    {
        return "<NetworkDrive><Share>" + csShare + "</Share><LocalDrive>" + csLocal + "</LocalDrive>" +
            "<User>iosr</User><Password>" + csPassword + "</Password></NetworkDrive>";
    }

    static NetworkDrive[] Mapped(CConfig config)
    {
        return (NetworkDrive[])typeof(CConfig).GetField("m_mapDrive", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(config);
    }

    [Fact]
    public void MapDrive_AttachesValidDrives_UnMapDrives_RemovesThem()
    {
        string csShare = NewShare();
        string csLocal = TestSettings.TempDir();
        string X = Path.Combine(csLocal, "X"), Y = Path.Combine(csLocal, "Y"), Z = Path.Combine(csLocal, "Z");
        // Three entries: a plain share, the same share with a trailing backslash, and one with an
        // empty password.
        CConfig config = TestSettings.Read("Drives.xml", Drive(csShare, X, "haslo") + Drive(csShare + "\\", Y, "haslo") + Drive(csShare, Z, ""));

        config.MapDrive();
        Assert.Equal("dane", File.ReadAllText(Path.Combine(X, "plik.txt")));
        Assert.Equal("dane", File.ReadAllText(Path.Combine(Y, "plik.txt")));
        // The entry with the empty password is not mapped, so only two drives are kept.
        Assert.False(Directory.Exists(Z));
        Assert.Equal(2, Mapped(config).Length);

        // Y is removed first, yet UnMapDrives still detaches X and empties the list, and the
        // share's files remain.
        File.Delete(Y);
        config.UnMapDrives();
        Assert.False(Directory.Exists(X));
        Assert.Empty(Mapped(config));
        Assert.True(File.Exists(Path.Combine(csShare, "plik.txt")));
    }

    [Fact]
    public void MyKeepAlive_MapsTheDrivesAndAppendsAMarkLine()
    {
        string csLocal = Path.Combine(TestSettings.TempDir(), "K");
        CConfig config = TestSettings.Read("KeepAlive.xml", Drive(NewShare(), csLocal, "haslo"));
        CKeepAlive.m_Config = config;
        CKeepAlive.csPath = Path.Combine(TestSettings.TempDir(), "keepalive.txt");

        // MyKeepAlive works through the CKeepAlive static fields set above, and each call appends
        // one line ending in the mark.
        CKeepAlive.MyKeepAlive(config.m_Logger);
        Assert.Equal("dane", File.ReadAllText(Path.Combine(csLocal, "plik.txt")));
        CKeepAlive.MyKeepAlive(config.m_Logger);

        string[] Lines = File.ReadAllLines(CKeepAlive.csPath);
        Assert.Equal(2, Lines.Length);
        Assert.All(Lines, csLine => Assert.EndsWith("--- MARK ---", csLine));
        config.UnMapDrives();
        Assert.False(Directory.Exists(csLocal));
    }
}
