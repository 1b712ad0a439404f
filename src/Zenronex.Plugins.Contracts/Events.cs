/*
 * Numeric event identifiers and the event-argument classes that carry them: NotifyEventArgs stores
 * any ID, while OpenEventArgs always uses OpenEvent and adds the path to open.
 */
using System;

namespace Zenronex.Plugins.Contracts
{
    public class Events
    {
        public static UInt64 NoEvent        = 0;
        public static UInt64 OpenEvent      = 1;
        public static UInt64 CloseAllEvent  = 2;
        public static UInt64 SaveAllSettings = 3;
    }

    public class NotifyEventArgs : EventArgs
    {
        public UInt64 EventID { get; protected set; }

        public NotifyEventArgs(UInt64 eventid) { this.EventID = eventid; }
    }

    public class OpenEventArgs : NotifyEventArgs
    {
        public string Path { get; protected set; }

        public OpenEventArgs(String path) : base(Events.OpenEvent) { this.Path = path; }
    }
}
