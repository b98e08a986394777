using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using IOSRCommon;
using Xunit;

public class ConnectPoolTests
{
    const IOSRConnectType GEO = IOSRConnectType.GEO_INFO;

    static ConnectPool NewPool(string csDllPath, string csPassword)
    {
        CConfig config = TestSettings.Read("Pool.xml", "<Links><ActiveLinks>Geo</ActiveLinks><Geo><User>iosr</User>" +
            "<Password>" + csPassword + "</Password><DllPath>" + csDllPath + "</DllPath>" +
            "<ConnectString>host=127.0.0.1 port=5432 dbname=iosr</ConnectString><DllType>GEO-INFO</DllType>" +
            "<InitialCount>1</InitialCount><MaximumCount>2</MaximumCount></Geo></Links>");
        CLogger logger = config.m_Logger;
        return new ConnectPool(ref config, ref logger);
    }

    static string NewDllFile()
    {
        string csPath = Path.Combine(TestSettings.TempDir(), "geo.dll");
        File.WriteAllText(csPath, "");
        return csPath;
    }

    /// <summary>
    /// Runs SQL through psql, a second connection of the tests' role.
    /// </summary>
    static string Psql(string csSql)
    {
        ProcessStartInfo info = new ProcessStartInfo("psql", "-qtA -c \"" + csSql + "\" \"host=127.0.0.1 dbname=iosr user=iosr\"");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.EnvironmentVariables["PGPASSWORD"] = "iosr";
        using (Process process = Process.Start(info))
        {
            string csOut = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();
            return csOut;
        }
    }

    /// <summary>
    /// The pool's server sessions; a session ended from either side leaves the list a moment later.
    /// </summary>
    static string Sessions(string csExpected)
    {
        string csCount = "";
        for (int i = 0; i < 50 && csCount != csExpected; i++, Thread.Sleep(100))
            csCount = Psql("SELECT count(*) FROM pg_stat_activity WHERE usename = 'iosr' AND pid <> pg_backend_pid()");
        return csCount;
    }

    [Fact]
    public void GetConnect_HandsOutFreeConnectionsAndTakesThemBack()
    {
        ConnectPool pool = NewPool(NewDllFile(), "iosr");
        pool.Initialize();
        int h = 0, h2 = 0, h3 = 0;
        IntPtr first = pool.GetConnect(GEO, true, ref h);
        IntPtr second = pool.GetConnect(GEO, false, ref h2);
        Assert.NotEqual(IntPtr.Zero, first);
        Assert.NotEqual(IntPtr.Zero, second);
        Assert.NotEqual(first, second);
        Assert.NotEqual(h, h2);
        Assert.Equal("2", Sessions("2"));

        pool.ReleaseConnect(h);
        Assert.Equal(first, pool.GetConnect(GEO, true, ref h3));
        Assert.Equal(h, h3);

        pool.ClosePool();
        Assert.Equal("0", Sessions("0"));
    }

    [Fact]
    public void Initialize_ThrowsWhenNoLinkConnects()
    {
        ConnectPool pool = NewPool(NewDllFile(), "zle-haslo");
        Assert.Throws<CWebException>(() => pool.Initialize());
        pool.ClosePool();
    }

    [Fact]
    public void GetConnect_RebuildsThePoolOnceTheLibraryFileIsBack()
    {
        string csDll = NewDllFile();
        ConnectPool pool = NewPool(csDll, "iosr");
        pool.Initialize();
        int h = 0;
        try
        {
            File.Delete(csDll);
            Assert.Throws<CWebException>(() => pool.GetConnect(GEO, true, ref h));
            Assert.Null(IOSRException.m_GPF);

            File.WriteAllText(csDll, "");
            Assert.NotEqual(IntPtr.Zero, pool.GetConnect(GEO, true, ref h));
        }
        finally
        {
            pool.ClosePool();
        }
    }

    [Fact]
    public void ReInitConnect_ReopensAConnectionWhoseSessionEnded()
    {
        ConnectPool pool = NewPool(NewDllFile(), "iosr");
        pool.Initialize();
        int h = 0;
        string csOut = "";
        try
        {
            pool.GetConnect(GEO, true, ref h);
            Psql("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE usename = 'iosr' AND pid <> pg_backend_pid()");
            Assert.Equal("0", Sessions("0"));

            pool.ReInitConnect(h, GEO, false);
            Assert.Equal("1", Sessions("1"));
            Assert.Equal(IOSRErrors.IOSR_OK, pool.m_Connects[h - 1].CheckConnect(ref csOut));
        }
        finally
        {
            pool.ClosePool();
        }
    }
}
