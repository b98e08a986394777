/*
 * The work passed to IOSRThread has set iWorker by the time LockStart returns, and it ran on a
 * thread other than the caller's.
 */
using System.Threading;
using IOSRCommon;
using Xunit;

public class IOSRThreadTests
{
    [Fact]
    public void LockStart_RunsTheWorkOnItsOwnThreadOnce()
    {
        CLogger logger = TestSettings.NewLogger();
        Semaphore semaphore = new Semaphore(1, 1);
        int iWorker = 0;
        IOSRThread thread = new IOSRThread(() => iWorker = Thread.CurrentThread.ManagedThreadId, ref logger, ref semaphore, 3, "Praca");

        Assert.Equal(0, thread.LockStart().iRetCode);
        Assert.NotEqual(0, iWorker);
        Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, iWorker);

        // A second LockStart on the same object does not run the work again and reports 1 with a
        // message.
        IOSRFullErrorData second = thread.LockStart();
        Assert.Equal(1, second.iRetCode);
        Assert.NotEqual("", second.csMessage);
    }
}
