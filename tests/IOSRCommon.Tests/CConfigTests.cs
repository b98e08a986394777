/*
 * Reads settings files from beside the test assembly through CConfig. One full file must put its
 * values both into the config and into the logger handed to it. Several small files must report
 * their faults as iRetCode 1 from ReadConfig or Validate, not as exceptions.
 */
using System.Linq;
using IOSRCommon;
using Xunit;

public class CConfigTests
{
    [Fact]
    public void ReadConfig_FillsTheSettings()
    {
        CLogger logger = TestSettings.NewLogger();
        CConfig config = new CConfig(ref logger);

        Assert.Equal(0, config.ReadConfig(TestSettings.Name("Settings.xml")).iRetCode);
        Assert.Equal(0, config.Validate().iRetCode);

        // ReadConfig writes the Debug section into the logger passed by ref, so these values are
        // checked on the logger itself.
        Assert.Equal(IOSRDebugLevel.Debug3, logger.eDebugLevel);
        Assert.Equal(IOSRDebugVerbosity.High, logger.eVerbosity);
        Assert.Equal(IOSRLoggerEngine.IOSR_FILE, logger.eEngine);
        Assert.Equal(@"C:\Logs\", logger.LogPath);
        Assert.Equal(7, logger.LogDays);
        Assert.Equal("keepalive.txt", config.m_csKeepAlivePath);
        Assert.Equal(5, config.m_iKeepAliveInterval);
        Assert.Equal(@"C:\EXPORT\", config.m_ExportPath);
        Assert.Equal("HP LASER", config.m_DefaultPrinter);
        Assert.Equal(new[] { "Osr", "Geo" }, config.DllConfigArr.Select(d => d.m_LinkName));
        Assert.Equal(new[] { IOSRConnectType.OSRODEK, IOSRConnectType.GEO_INFO }, config.DllConfigArr.Select(d => d.m_Data.m_eType).ToArray());
        // GetConfig turns a connect type into an index of DllConfigArr, whose order follows the
        // entries: Osr first, then Geo.
        CDllConfig.DllConfigStc geo = config.DllConfigArr[config.GetConfig(IOSRConnectType.GEO_INFO)].m_Data;
        Assert.Equal("geo.dll", geo.m_csDllPath);
        Assert.Equal("host=127.0.0.1 dbname=iosr", geo.m_csConnectString);
        Assert.Equal(1, geo.m_iInitialCount);
        Assert.Equal(2, geo.m_iMaximumCount);
        Assert.Equal("IOSRDOCS", config.m_csEventName);
        Assert.Equal(@"NT AUTHORITY\SYSTEM", config.m_csUser);
        Assert.Equal(new[] { @"\\server\docs", @"\\server\maps" }, config.m_DriveDef.Select(d => d.m_csShare));
        Assert.Equal(new[] { "X:", "Y:" }, config.m_DriveDef.Select(d => d.m_csLocalDrive));
        Assert.Equal(10, config.m_iDelayTime);
        Assert.Equal(3, config.m_iOverdueTime);
    }

    [Fact]
    public void ReadConfigAndValidate_ReportErrors()
    {
        CLogger logger = TestSettings.NewLogger();
        Assert.Equal(1, new CConfig(ref logger).ReadConfig(TestSettings.Name("Brak.xml")).iRetCode);

        // Built with null for the logger, the reader still opens the file. Asking for the node at
        // the position equal to the NetworkDrive count returns false.
        CFileConfigReader reader = new CFileConfigReader(TestSettings.Name("Settings.xml"), null);
        reader.OpenConfigFile();
        Assert.False(reader.GetNextNode("NetworkDrive", reader.GetNodesCount("NetworkDrive", true)));

        // A file without a Links section fails Validate, and its DebugLevel of Debug2 leaves the
        // logger at IOSRDebugLevel.Debug.
        CConfig noLinks = TestSettings.Read("NoLinks.xml", "<Debug><DebugLevel>Debug2</DebugLevel><LogEngine>System</LogEngine></Debug>");
        Assert.Equal(1, noLinks.Validate().iRetCode);
        Assert.Equal(IOSRDebugLevel.Debug, noLinks.m_Logger.eDebugLevel);

        // One link has a known DllType and the other does not, so Validate fails and names the
        // failing link in its message.
        CConfig badType = TestSettings.Read("BadType.xml",
            "<Links><ActiveLinks>Geo,Stary</ActiveLinks><Geo><DllType>GEO-INFO</DllType></Geo><Stary><DllType>ORACLE</DllType></Stary></Links>");
        IOSRFullErrorData Ret = badType.Validate();
        Assert.Equal(1, Ret.iRetCode);
        Assert.Contains("Stary", Ret.csMessage);
    }
}
