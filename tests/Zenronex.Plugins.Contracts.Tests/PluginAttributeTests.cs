/*
 * Checks that the Plugin attribute both exports a class as IPlugin and carries its metadata. It
 * does this by composing this test assembly with MEF and reading the export named Admin back,
 * using the attribute type as the metadata view.
 */
namespace Zenronex.Plugins.Contracts.Tests
{
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Reflection;
    using Xunit;

    [Plugin(Name = "Admin", Path = "/Scans/Admin", Description = "Admin scans", Version = "1.0.0.0", Icon = "admin.png", Role = Security.Role.ADMIN, Permission = 2)]
    public class AdminPlugin : IPlugin
    {
        public void Initialize(IHost host) { }
        public void Close() { }
        public bool IsEnabled { get { return true; } }
    }

    public class PluginAttributeTests
    {
        [Fact]
        public void PluginIsExportedAsIPluginWithItsMetadata()
        {
            var container = new CompositionContainer(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
            // Single throws unless exactly one plugin in this assembly is named Admin; other
            // samples here carry the attribute too, so the name filter picks out this one.
            var plugin = container.GetExports<IPlugin, PluginAttribute>().Single(p => p.Metadata.Name == "Admin");

            Assert.Equal("/Scans/Admin", plugin.Metadata.Path);
            Assert.Equal("Admin scans", plugin.Metadata.Description);
            Assert.Equal("1.0.0.0", plugin.Metadata.Version);
            Assert.Equal("admin.png", plugin.Metadata.Icon);
            Assert.Equal(Security.Role.ADMIN, plugin.Metadata.Role);
            // Compared with 2UL, so Permission is read as an unsigned 64-bit value.
            Assert.Equal(2UL, plugin.Metadata.Permission);
            // Value creates the plugin instance lazily, on first access.
            Assert.IsType<AdminPlugin>(plugin.Value);
        }
    }
}
