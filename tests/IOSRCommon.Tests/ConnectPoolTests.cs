/*
 * Drives ConnectPool against a local PostgreSQL database, with an empty file given as the library
 * path, while psql uses its own connection to count or end the pool's server sessions. Each test
 * builds its pool from a one-link Pool.xml and closes it at the end. Tests that set the
 * process-wide IOSRException.m_GPF clear it again, because a set value makes waiting requests
 * fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web.Services.Protocols;
using IOSRCommon;
using Xunit;

public class ConnectPoolTests
{
    const IOSRConnectType GEO = IOSRConnectType.GEO_INFO;

    static ConnectPool NewPool(string csDllPath, string csPassword)
    {
        // One Geo link with InitialCount 1 and MaximumCount 2; the password parameter lets a test
        // make every connection attempt fail.
        CConfig config = TestSettings.Read("Pool.xml", "<Links><ActiveLinks>Geo</ActiveLinks><Geo><User>iosr</User>" +
            "<Password>" + csPassword + "</Password><DllPath>" + csDllPath + "</DllPath>" +
            "<ConnectString>host=127.0.0.1 port=5432 dbname=iosr</ConnectString><DllType>GEO-INFO</DllType>" +
            "<InitialCount>1</InitialCount><MaximumCount>2</MaximumCount></Geo></Links>");
        CLogger logger = config.m_Logger;
        return new ConnectPool(ref config, ref logger);
    }

    static string NewDllFile()
    {
        // Each call makes a fresh temp folder, so deleting or rewriting this file affects only the
        // pool built on it.
        string csPath = Path.Combine(TestSettings.TempDir(), "geo.dll");
        File.WriteAllText(csPath, "");
        return csPath;
    }

    /// <summary>
    /// Runs SQL through psql, a second connection of the tests' role.
    /// </summary>
    static string Psql(string csSql)
    {
        // -qtA prints bare values with no headers or alignment, so a count comes back as, for
        // example, "2". The password is passed through PGPASSWORD.
        ProcessStartInfo info = new ProcessStartInfo("psql", "-qtA -c \"" + csSql + "\" \"host=127.0.0.1 dbname=iosr user=iosr\"");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.EnvironmentVariables["PGPASSWORD"] = "iosr";
        using (Process process = Process.Start(info))
        {
            // Output is read to the end before waiting for exit, so a full pipe cannot block the
            // child process.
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
        // Polls up to 50 times, 100 ms apart, until the count matches. It returns the last count
        // so a failed assertion shows it, and psql's own session is left out of the count.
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
        // Two requests get two connections and two handlers. Two sessions exist even though
        // InitialCount is 1, so the second connection was opened on demand, within MaximumCount.
        IntPtr first = pool.GetConnect(GEO, true, ref h);
        IntPtr second = pool.GetConnect(GEO, false, ref h2);
        Assert.NotEqual(IntPtr.Zero, first);
        Assert.NotEqual(IntPtr.Zero, second);
        Assert.NotEqual(first, second);
        Assert.NotEqual(h, h2);
        Assert.Equal("2", Sessions("2"));

        // A released handler is handed out again together with its same connection.
        pool.ReleaseConnect(h);
        Assert.Equal(first, pool.GetConnect(GEO, true, ref h3));
        Assert.Equal(h, h3);

        pool.ClosePool();
        Assert.Equal("0", Sessions("0"));
    }

    static bool WaitFor(Func<bool> bDone)
    {
        // Makes up to 100 checks, 50 ms apart, and the final call decides the result.
        for (int i = 0; i < 100 && !bDone(); i++)
            Thread.Sleep(50);
        return bDone();
    }

    [Fact]
    public void Initialize_ThrowsWhenNoLinkConnects_FailedRequestsGiveBackWhatTheyTook()
    {
        ConnectPool pool = NewPool(NewDllFile(), "zle-haslo");
        Assert.Throws<CWebException>(() => pool.Initialize());
        // The link's slot semaphore is public, while the local semaphore is private and is taken
        // by reflection.
        Semaphore slot = pool.m_Semaphores[0].GetSemaphore(0, true);
        Semaphore local = (Semaphore)typeof(ConnectPool).GetField("m_LocalSemaphore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool);
        int h = 0;
        try
        {
            // The connection does not open: the request fails and its pool slot is free again.
            Assert.Throws<CWebException>(() => pool.GetConnect(GEO, true, ref h));
            // WaitOne(0) succeeds only because the failed request gave the slot back, and this
            // thread now holds that slot, so the next request blocks.
            Assert.True(slot.WaitOne(0));

            // A remap starts while a request waits for that slot: the slot goes back with the fault.
            Exception waiting = null;
            Thread request = new Thread(() => { try { pool.GetConnect(GEO, true, ref h); } catch (Exception ex) { waiting = ex; } }) { IsBackground = true };
            request.Start();
            Assert.True(WaitFor(() => (request.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0));
            // Setting the global fault while the request waits, then freeing the slot, makes the
            // request wake, fail with that fault and return the slot.
            IOSRException.m_GPF = new CWebException("Reinicjacja systemu").RaiseSoapException("Global", FaultCode.Reinit);
            slot.Release();
            request.Join();
            Assert.IsType<SoapException>(waiting);
            Assert.True(slot.WaitOne(0));
            slot.Release();
            IOSRException.m_GPF = null;

            // A request that fails before the index selection leaves its lock to the thread holding it.
            local.WaitOne();
            Assert.Throws<CWebException>(() => pool.GetConnect(IOSRConnectType.OSRODEK, true, ref h));
            Assert.False(local.WaitOne(0));
            local.Release();
        }
        finally
        {
            // m_GPF is process-wide, so it is cleared even when an assertion has failed.
            IOSRException.m_GPF = null;
            pool.ClosePool();
        }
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
            // A missing library file fails only this request and leaves no global fault behind for
            // later requests.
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
    public void GetConnect_OpensItsConnectionWhenARemapRebuiltThePool()
    {
        string csDll = NewDllFile();
        ConnectPool pool = NewPool(csDll, "iosr");
        pool.Initialize();
        int h = 0, h2 = 0, h3 = 0;
        IntPtr second = IntPtr.Zero;
        try
        {
            pool.GetConnect(GEO, true, ref h);
            pool.GetConnect(GEO, false, ref h2);
            pool.ReleaseConnect(h2);
            File.Delete(csDll);
            // The library file is gone: the request for the second slot remaps, once the first
            // slot is given back, and the rebuilt pool opens only the first.
            Exception failure = null;
            Thread request = new Thread(() => { try { second = pool.GetConnect(GEO, false, ref h3); } catch (Exception ex) { failure = ex; } }) { IsBackground = true };
            request.Start();
            // Seeing m_GPF set shows the request has begun its remap before the file comes back.
            Assert.True(WaitFor(() => IOSRException.m_GPF != null));
            File.WriteAllText(csDll, "");
            pool.ReleaseConnect(h);
            request.Join();
            Assert.Null(failure);
            Assert.Equal(h2, h3);
            Assert.NotEqual(IntPtr.Zero, second);
            // Handlers count from 1, so handler h3 names slot h3 - 1.
            Assert.Equal(second, pool.m_Connects[h3 - 1].m_pDatabase);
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
            // Ends the pool's server session from outside; ReInitConnect must then open a new
            // session that CheckConnect reports as working.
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
