// Stand-in for the host library's event plumbing (Crestron.Logos.SplusObjects): not the
// processor's runtime, a small working replacement written from the modules' calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    /// <summary>
    /// A module's event handler. One made with runOnOwnThread false runs before the call that
    /// raised it returns; one made with true runs on a background thread of its own, one run at a
    /// time, each event that arrives during a run being handled after it.
    /// </summary>
    public abstract class HandlerWrapper
    {
        readonly Func<object, object> handler;
        readonly bool runOnOwnThread;
        readonly Queue<object> pending = new Queue<object>();
        bool running;

        protected HandlerWrapper(Func<object, object> handler, bool runOnOwnThread)
        {
            this.handler = handler;
            this.runOnOwnThread = runOnOwnThread;
        }

        internal void Invoke(object args, bool onCallingThread)
        {
            if (!runOnOwnThread || onCallingThread)
            {
                handler(args);
                return;
            }
            lock (pending)
            {
                pending.Enqueue(args);
                if (running)
                    return;
                running = true;
            }
            new Thread(RunPending) { IsBackground = true }.Start();
        }

        void RunPending()
        {
            while (true)
            {
                object args;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    args = pending.Dequeue();
                }
                handler(args);
            }
        }
    }

    public class InputChangeHandlerWrapper : HandlerWrapper
    {
        public InputChangeHandlerWrapper(Func<object, object> handler, bool runOnOwnThread) : base(handler, runOnOwnThread) { }
    }

    public class SocketHandlerWrapper : HandlerWrapper
    {
        public SocketHandlerWrapper(Func<object, object> handler, bool runOnOwnThread) : base(handler, runOnOwnThread) { }
    }

    /// <summary>The handlers added to one event of a signal or socket.</summary>
    public class SplusEvent
    {
        readonly List<HandlerWrapper> handlers = new List<HandlerWrapper>();

        public void Add(HandlerWrapper handler) { handlers.Add(handler); }

        internal void Raise(object args, bool onCallingThread = false)
        {
            foreach (HandlerWrapper handler in handlers)
                handler.Invoke(args, onCallingThread);
        }
    }

    public class SignalEventArgs : EventArgs
    {
        internal readonly Signal Signal;

        internal SignalEventArgs(Signal signal) { Signal = signal; }
    }
}
