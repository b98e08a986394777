/*
 * RegisterEvent creates a named event in the Global namespace, and SetEvent runs its callback.
 * After ResetEvent, a new registration waits until the event is set again.
 */
using System.Threading;
using IOSRCommon;
using Xunit;

public class IOSREventTests
{
    const string User = @"NT AUTHORITY\SYSTEM";

    [Fact]
    public void SetEvent_RunsTheRegisteredCallbackUntilReset()
    {
        CLogger logger = TestSettings.NewLogger();
        IOSREvent ev = new IOSREvent(ref logger);
        ManualResetEvent first = new ManualResetEvent(false);
        ev.RegisterEvent("IOSRTESTDOCS", User, (state, bTimedOut) => first.Set());
        // Opening the event under the Global\ prefix proves it exists system-wide; only this extra
        // handle is closed.
        EventWaitHandle.OpenExisting(@"Global\IOSRTESTDOCS").Close();

        ev.SetEvent("IOSRTESTDOCS", User);
        Assert.True(first.WaitOne(5000));

        ev.ResetEvent("IOSRTESTDOCS", User);
        ManualResetEvent second = new ManualResetEvent(false);
        ev.RegisterEvent("IOSRTESTDOCS", User, (state, bTimedOut) => second.Set());
        Assert.False(second.WaitOne(300));
        ev.SetEvent("IOSRTESTDOCS", User);
        Assert.True(second.WaitOne(5000));
        ev.CloseEvent("IOSRTESTDOCS", User);
    }
}
