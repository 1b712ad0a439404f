/*
 * Runs a console demo of the plugin host. It checks the arguments, builds a host for the current
 * user with a role and a fixed set of exchange permissions, then drives the host through its
 * lifecycle. Plugins under "/Scans" are listed and initialized before the path is opened, so their
 * subscriptions exist when the open event is published.
 */
namespace Zenronex.Plugins.Example
{
    using Zenronex.Plugins.Contracts;
    using Zenronex.Plugins.Loader;
    using static Zenronex.Plugins.Contracts.Security;
    using System;

    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly two arguments are needed, and the first must be spelled exactly USER or
            // ADMIN (case-sensitive); anything else prints the usage and exits with 1.
            if (args.Length != 2 || (args[0] != "USER" && args[0] != "ADMIN"))
            {
                Console.WriteLine("usage: Zenronex.Plugins.Example <USER|ADMIN> <path>");
                return 1;
            }
            // ADMIN gets both flags combined, so an admin also holds the USER role.
            Role role = args[0] == "ADMIN" ? Role.USER | Role.ADMIN : Role.USER;
            Permission[] permissions = { Consts.ExchangePerms.ExgAMEX, Consts.ExchangePerms.ExgNYSE, Consts.ExchangePerms.ExgNASD, Consts.ExchangePerms.ExgARCA, Consts.ExchangePerms.ExgOTCBB };

            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
            Host host = new Host(Environment.UserName, Guid.NewGuid().ToString(), role, permissions, "1.0.0.0");
            host.Initialize();
            host.FormLoaded();
            foreach (var plugin in host.GetPlugins("/Scans"))
            {
                Console.WriteLine("plugin {0} at {1}: {2}", plugin.Metadata.Name, plugin.Metadata.Path, plugin.Metadata.Description);
                plugin.Value.Initialize(host);
            }
            // Called after every listed plugin's Initialize, so each subscribed scan plugin
            // receives this open event.
            host.Open(args[1]);
            host.FormClosed();
            host.DeInitialize();
            return 0;
        }
    }
}
