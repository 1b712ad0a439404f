/*
 * Defines scan plugins that react to host events. On Initialize, the shared base subscribes to
 * open events and to the close-all notification; the two sealed subclasses only supply the path
 * prefix and their export metadata. Initialize must run before Close, because Close writes through
 * the logger that Initialize obtains.
 */
namespace Zenronex.Plugins.Example
{
    using Zenronex.Plugins.Contracts;
    using System;

    public abstract class ScanPlugin : IPlugin
    {
        /// <summary>
        /// Prefix of opened paths that this plugin reports; it is set once by the subclass
        /// constructor.
        /// </summary>
        string mPath;
        ILogger mLogger;

        protected ScanPlugin(string path)
        {
            mPath = path;
        }

        public bool IsEnabled { get; private set; }

        public void Initialize(IHost host)
        {
            mLogger = host.LogManager.GetLogger<ScanPlugin>();
            host.EventManager.GetEvent<OpenEventArgs>().Subscribe(e =>
            {
                // This is a prefix match, so any path beneath mPath counts as this plugin's.
                if (e.Path.StartsWith(mPath))
                {
                    Console.WriteLine("{0} opened {1}", GetType().Name, e.Path);
                }
            });
            host.EventManager.GetEvent<NotifyEventArgs>().Subscribe(e =>
            {
                // Other notifications are ignored; only the close-all ID disables the plugin.
                if (e.EventID == Events.CloseAllEvent)
                {
                    Close();
                }
            });
            // Set only after both subscriptions are in place.
            IsEnabled = true;
            mLogger.InfoFormat("{0} initialized for {1}", GetType().Name, host.UserInfo.Username);
        }

        public void Close()
        {
            IsEnabled = false;
            Console.WriteLine("{0} closed", GetType().Name);
            mLogger.InfoFormat("{0} closed", GetType().Name);
        }
    }

    // Permission 1 is Consts.Permissions.NYSE.
    [Plugin(Name = "UserScans", Path = "/Scans/User", Description = "Scans for every user", Version = "1.0.0.0", Role = Security.Role.USER, Permission = 1)]
    public sealed class UserScans : ScanPlugin
    {
        public UserScans() : base(Consts.Scans.User) { }
    }

    // Permission 2 is Consts.Permissions.NASD.
    [Plugin(Name = "AdminScans", Path = "/Scans/Admin", Description = "Scans for administrators", Version = "1.0.0.0", Role = Security.Role.ADMIN, Permission = 2)]
    public sealed class AdminScans : ScanPlugin
    {
        public AdminScans() : base(Consts.Scans.Admin) { }
    }
}
