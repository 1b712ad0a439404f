/*
 * Services a host gives each plugin: version, user, logging, settings and events, plus plugin
 * discovery that returns Lazy entries with PluginAttribute metadata, so a plugin's metadata can be
 * read before the plugin is created.
 */
namespace Zenronex.Plugins.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public interface IHost
    {
        event EventHandler OnFormLoaded;
        event EventHandler OnFormClosed;
        Version Version { get; }
        Security.UserInfo UserInfo { get; }
        ILogManager LogManager { get; }
        ISettingsManager SettingsManager { get; }
        IEventManager EventManager { get; }
        IEnumerable<Lazy<IPlugin, PluginAttribute>> GetPlugins(string path);
        Lazy<IPlugin, PluginAttribute> GetPlugin(string name, string path = null);
        void Open(string path);
        Stream GetResource(IPlugin plugin, string resource);
        void Initialize();
        void DeInitialize();
        void FormLoaded();
        void FormClosed();
    }
}
