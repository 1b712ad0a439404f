namespace Zenronex.Plugins.Contracts.Tests
{
    using Zenronex.Plugins.Loader;
    using static Zenronex.Plugins.Contracts.Security;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Minimal plugin base, so the sample classes differ only in their export metadata.
    /// </summary>
    public abstract class TestPlugin : IPlugin
    {
        public void Initialize(IHost host) { }
        public void Close() { }
        public bool IsEnabled { get { return true; } }
    }

    /// <summary>
    /// The only sample expected to pass every filter: it has the right version and role, a
    /// permission the host holds and a path under /Scans.
    /// </summary>
    [Plugin(Name = "User", Path = "/Scans/User", Version = "1.0.0.0", Role = Role.USER, Permission = 1)]
    public class UserPlugin : TestPlugin { }

    [Plugin(Name = "Old", Path = "/Scans/Old", Version = "0.9.0.0", Role = Role.USER, Permission = 1)]
    public class OldPlugin : TestPlugin { }

    [Plugin(Name = "Otc", Path = "/Scans/Otc", Version = "1.0.0.0", Role = Role.USER, Permission = 4)]
    public class OtcPlugin : TestPlugin { }

    [Plugin(Name = "Report", Path = "/Reports", Version = "1.0.0.0", Role = Role.USER, Permission = 1)]
    public class ReportPlugin : TestPlugin { }

    public class TestSettings : ISettings
    {
        public string Name { get; set; }
    }

    public class HostTests
    {
        static Host NewHost()
        {
            var host = new Host("bob", "session", Role.USER, new Permission[] { 1, 2 }, "1.0.0.0");
            host.Initialize();
            return host;
        }

        [Fact]
        public void InitializeMakesThePluginFolderAndComposesManagersAndPlugins()
        {
            // Deleted first, so the assertion proves that Initialize creates the folder named
            // after the host's version.
            var folder = Path.Combine(Environment.CurrentDirectory, "Plugins", "1.0.0.0");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            var host = NewHost();

            Assert.True(Directory.Exists(folder));
            Assert.IsType<LogManager>(host.LogManager);
            Assert.IsType<SettingsManager>(host.SettingsManager);
            Assert.IsType<EventManager>(host.EventManager);
            Assert.IsType<UserPlugin>(host.GetPlugin("User").Value);
        }

        [Fact]
        public void GetPluginsFiltersByVersionRolePermissionAndPath()
        {
            var names = NewHost().GetPlugins("/Scans").Select(p => p.Metadata.Name);

            Assert.Equal(new[] { "User" }, names);
        }

        [Fact]
        public void GetPluginFindsByNameAndPathUnderThePluginsPath()
        {
            var host = NewHost();

            Assert.NotNull(host.GetPlugin("User"));
            // A second argument beneath the plugin's own path still finds it, while one under
            // another path yields null.
            Assert.NotNull(host.GetPlugin("User", "/Scans/User/x"));
            Assert.Null(host.GetPlugin("User", "/Scans/Admin/x"));
            Assert.Null(host.GetPlugin("Nobody"));
        }

        [Fact]
        public void OpenPublishesThePath()
        {
            var host = NewHost();
            var paths = new List<string>();
            host.EventManager.GetEvent<OpenEventArgs>().Subscribe(e => paths.Add(e.Path));

            host.Open("/Scans/User/x");

            Assert.Equal(new[] { "/Scans/User/x" }, paths);
        }

        [Fact]
        public void DeInitializePublishesCloseAll()
        {
            var host = NewHost();
            var events = new List<UInt64>();
            host.EventManager.GetEvent<NotifyEventArgs>().Subscribe(e => events.Add(e.EventID));

            host.DeInitialize();

            // DeInitialize is expected to publish exactly one notification, the close-all event
            // that scan plugins answer by closing.
            Assert.Equal(new[] { Events.CloseAllEvent }, events);
        }

        [Fact]
        public void FormLoadedAndFormClosedRaiseTheirEvents()
        {
            var host = NewHost();
            var raised = new List<string>();
            host.OnFormLoaded += (s, e) => raised.Add("loaded");
            host.OnFormClosed += (s, e) => raised.Add("closed");

            host.FormLoaded();
            host.FormClosed();

            Assert.Equal(new[] { "loaded", "closed" }, raised);
        }

        [Fact]
        public void GetResourceReadsThePluginsEmbeddedResource()
        {
            var host = NewHost();
            var plugin = host.GetPlugin("User").Value;

            // Relies on Resource.txt being embedded in this test assembly with the text
            // "resource"; a missing name gives null.
            using (var reader = new StreamReader(host.GetResource(plugin, "Resource.txt")))
            {
                Assert.Equal("resource", reader.ReadToEnd().Trim());
            }
            Assert.Null(host.GetResource(plugin, "Missing.txt"));
        }

        [Fact]
        public void SettingsManagerSavesAndLoadsSettings()
        {
            var settings = NewHost().SettingsManager;
            var path = Path.GetTempFileName();
            TestSettings loaded;

            Assert.True(settings.Save(path, new TestSettings { Name = "scan" }));
            Assert.True(settings.Load(path, out loaded));
            Assert.Equal("scan", loaded.Name);
            File.Delete(path);
            // After the file is deleted, Load is expected to fail and leave the out value null.
            Assert.False(settings.Load(path, out loaded));
            Assert.Null(loaded);
        }

        [Fact]
        public void LoggerWritesItsLevelAndMessageToTrace()
        {
            var writer = new StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(writer);
            System.Diagnostics.Trace.Listeners.Add(listener);

            NewHost().LogManager.GetLogger<HostTests>().WarnFormat("disk {0}", "full");

            // Removed before asserting, so the listener stops collecting other tests' trace
            // output; Flush then pushes any buffered text into the writer.
            System.Diagnostics.Trace.Listeners.Remove(listener);
            listener.Flush();
            // The expected text follows Trace.WriteLine's "category: message" layout, where the
            // category is the level plus the logger's name.
            Assert.Contains("Warn " + typeof(HostTests).FullName + ": disk full", writer.ToString());
        }
    }
}
