/*
 * Runs the library's steps once, in the service's order, and prints what each one returns. A
 * single logger is passed by ref to the config, the pool and the event. ReadConfig fills the
 * logger's engine and level, so InitLog has to come after it. The drive, pool, event and
 * keep-alive steps each open and close their own resource, and the pool is closed before the
 * drives are unmapped.
 */
using System;
using System.IO;
using System.Threading;
using IOSRCommon;

/// <summary>
/// The library's one short example: the steps the SOAP service takes with IOSRCommon, in its
/// order, printing what each returns. Run from its output folder, beside IOSRCommon.xml.
/// </summary>
class Program
{
    static void Print(string csStep, IOSRFullErrorData Ret)
    {
        // The message is added only when it has text, so a plain success prints just the step and
        // its code.
        Console.WriteLine(csStep + ": iRetCode " + Ret.iRetCode + (Ret.csMessage.Length > 0 ? ", " + Ret.csMessage : ""));
    }

    static int Main()
    {
        CLogger logger = new CLogger("IOSRExample", "IOSRExample", "");
        Console.WriteLine("CLogger: " + logger.eEngine + ", " + logger.eDebugLevel);
        CConfig config = new CConfig(ref logger);
        Print("ReadConfig", config.ReadConfig("IOSRCommon.xml"));
        Print("Validate", config.Validate());
        logger.InitLog();
        Console.WriteLine("InitLog: " + logger.eEngine + ", " + logger.eDebugLevel + ", " + logger.LogPath);

        // The file needs at least one NetworkDrive entry, and dokument.txt must exist on that
        // share, or the read below throws.
        string csDrive = config.m_DriveDef[0].m_csLocalDrive;
        Print("MapDrive", config.MapDrive());
        Console.WriteLine("  " + csDrive + " -> " + File.ReadAllText(Path.Combine(csDrive, "dokument.txt")).Trim());

        ConnectPool pool = new ConnectPool(ref config, ref logger);
        pool.Initialize();
        Console.WriteLine("Initialize: " + pool.m_Connects.Length + " connection slots");
        int iHandler = 0;
        // GetConnect fills iHandler, and ReleaseConnect takes back that handler rather than the
        // connection pointer.
        IntPtr pConnect = pool.GetConnect(IOSRConnectType.GEO_INFO, true, ref iHandler);
        Console.WriteLine("GetConnect: connection 0x" + pConnect.ToString("x") + ", handler " + iHandler);
        pool.ReleaseConnect(iHandler);
        Console.WriteLine("ReleaseConnect: handler " + iHandler + " taken back");

        IOSREvent ev = new IOSREvent(ref logger);
        // The callback runs on another thread, and the main thread waits at most 5000 ms for it to
        // signal this event.
        ManualResetEvent signalled = new ManualResetEvent(false);
        ev.RegisterEvent(config.m_csEventName, config.m_csUser, (state, bTimedOut) =>
        {
            Console.WriteLine("Event callback: " + config.m_csEventName + " signalled");
            signalled.Set();
        });
        ev.SetEvent(config.m_csEventName, config.m_csUser);
        Console.WriteLine("SetEvent: " + config.m_csEventName + (signalled.WaitOne(5000) ? "" : ", no callback"));

        CKeepAlive.m_Config = config;
        CKeepAlive.csPath = config.m_csKeepAlivePath;
        CKeepAlive.iDelay = config.m_iKeepAliveInterval;
        File.Delete(CKeepAlive.csPath);
        // These static fields are set first because MyKeepAlive reads them. A due time of 0 fires
        // the timer at once, and the period is the interval in minutes turned into milliseconds,
        // so 5 gives 300000.
        CKeepAlive.AutoTimer = new Timer(CKeepAlive.MyKeepAlive, logger, 0, CKeepAlive.iDelay * 60 * 1000);
        // Polls every 100 ms for at most 100 rounds, about 10 seconds, until a non-empty mark file
        // exists.
        for (int i = 0; i < 100 && !(File.Exists(CKeepAlive.csPath) && new FileInfo(CKeepAlive.csPath).Length > 0); i++)
            Thread.Sleep(100);
        CKeepAlive.AutoTimer.Dispose();
        Console.WriteLine("KeepAlive: " + File.ReadAllText(CKeepAlive.csPath).Trim());

        pool.ClosePool();
        Console.WriteLine("ClosePool: done");
        config.UnMapDrives();
        Console.WriteLine("UnMapDrives: " + csDrive + (Directory.Exists(csDrive) ? " still attached" : " detached"));

        foreach (string csLog in Directory.GetFiles(logger.LogPath.TrimEnd('\\')))
            Console.WriteLine("Log " + Path.GetFileName(csLog) + ":\n" + File.ReadAllText(csLog));
        return 0;
    }
}
