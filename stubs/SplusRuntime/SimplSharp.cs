// Stand-in for the host library's Crestron.SimplSharp types that the modules use: not the
// processor's runtime, a small working replacement written from the modules' calls.
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>A critical section; the modules only construct one per class.</summary>
    public class CCriticalSection
    {
    }

    /// <summary>An event that lets one waiter through per Set.</summary>
    public class CEvent
    {
        readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close() { handle.Dispose(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    /// <summary>A mutex that any thread may release.</summary>
    public class CMutex
    {
        readonly SemaphoreSlim handle = new SemaphoreSlim(1, 1);

        public void Close() { handle.Dispose(); }
        public void ReleaseMutex() { handle.Release(); }
        public bool WaitForMutex() { handle.Wait(); return true; }
    }
}
