/*
 * Composes a MEF host that finds plugin assemblies in folders named by the executable's app
 * settings, then hands out plugins filtered by the current user's role and permissions, the host
 * version and a path. Initialize must run first: it builds an aggregate catalog and composes this
 * instance, which fills Plugins and the log, settings and event managers. GetPlugins and GetPlugin
 * then walk Plugins and match each plugin's metadata against the UserInfo and Version set in the
 * constructor. Every method other than the constructor catches exceptions and traces the message
 * under this assembly's full name.
 */
namespace Zenronex.Plugins.Loader
{
    using Zenronex.Plugins.Contracts;
    using static Zenronex.Plugins.Contracts.Security;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Shared creation policy means a container resolving IHost reuses one instance.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IHost))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public sealed class Host : IHost
    {
        public Version Version { get; internal set; }

        public UserInfo UserInfo { get; internal set; }

        /// <summary>
        /// Stays null until Initialize runs, so a lookup before that throws inside its try and
        /// returns null.
        /// </summary>
        [System.ComponentModel.Composition.ImportMany(AllowRecomposition = true)]
        internal IEnumerable<Lazy<IPlugin, PluginAttribute>> Plugins { get; set; }

        [System.ComponentModel.Composition.Import]
        public ILogManager LogManager { get; internal set; }

        [System.ComponentModel.Composition.Import]
        public ISettingsManager SettingsManager { get; internal set; }

        [System.ComponentModel.Composition.Import]
        public IEventManager EventManager { get; internal set; }

        /// <summary>
        /// Catalogs are only ever added to this, so each Initialize call appends more of them.
        /// </summary>
        AggregateCatalog mCatalog = new AggregateCatalog();

        public Host(string username, string sessionid, Role role, IEnumerable<Permission> permissions, string version)
        {
            UserInfo = new UserInfo(username, sessionid, role, permissions);

            // Nothing catches a null or malformed version string here, so that exception leaves
            // the constructor.
            Version = Version.Parse(version);
        }

        public IEnumerable<Lazy<IPlugin, PluginAttribute>> GetPlugins(string path)
        {
            try
            {
                List<Lazy<IPlugin, PluginAttribute>> plugins = new List<Lazy<IPlugin, PluginAttribute>>();
                // If this guard fails, the result is an empty list, not null.
                if (Version != null && UserInfo != null && UserInfo.Permissions != null)
                {
                    foreach (var plugin in this.Plugins)
                    {
                        // One malformed plugin version throws and drops the whole result to null,
                        // not a partial list.
                        Version version = Version.Parse(plugin.Metadata.Version);
                        // Versions must match exactly, so "1.2" does not equal "1.2.0" because its
                        // Build is -1. HasFlag requires every role bit the plugin names. The
                        // plugin path must begin with the requested one, so "Tools" selects
                        // "Tools/Export".
                        if (Version.Equals(version) && UserInfo.Role.HasFlag(plugin.Metadata.Role) && UserInfo.Permissions.Contains(plugin.Metadata.Permission) && plugin.Metadata.Path.StartsWith(path))
                        {
                            plugins.Add(plugin);
                        }
                    }
                }

                return plugins;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
            return null;
        }

        public Lazy<IPlugin, PluginAttribute> GetPlugin(string name, string path = null)
        {
            try
            {
                if (Version != null && UserInfo != null && UserInfo.Permissions != null)
                {
                    foreach (var plugin in this.Plugins)
                    {
                        Version version = Version.Parse(plugin.Metadata.Version);
                        // Name comparison is ordinal and case-sensitive.
                        if (Version.Equals(version) && UserInfo.Role.HasFlag(plugin.Metadata.Role) && UserInfo.Permissions.Contains(plugin.Metadata.Permission) && string.Equals(name, plugin.Metadata.Name))
                        {
                            if (!string.IsNullOrEmpty(path))
                            {
                                // Here the test is reversed: the requested path must begin with
                                // the plugin's path, so "Tools/Export/Csv" matches a plugin at
                                // "Tools/Export". On a mismatch the loop goes on to the next
                                // plugin with the same name, and the first full match wins.
                                if (!path.StartsWith(plugin.Metadata.Path))
                                {
                                    continue;
                                }
                                else
                                {
                                    return plugin;
                                }
                            }
                            else
                            {
                                return plugin;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
            return null;
        }

        public void Open(string path)
        {
            try
            {
                // If Initialize has not composed EventManager, the null reference is traced and
                // nothing is published.
                EventManager.Publish<OpenEventArgs>(new OpenEventArgs(path));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
        }

        public System.IO.Stream GetResource(IPlugin plugin, string resource)
        {
            try
            {
                // Reads from the assembly defining the plugin's concrete type; the name must be
                // the full manifest name, and a missing resource gives null.
                return System.Reflection.Assembly.GetAssembly(plugin.GetType()).GetManifestResourceStream(resource);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
            return null;
        }

        public void Initialize()
        {
            try
            {
                this.Plugins = new List<Lazy<IPlugin, PluginAttribute>>();
                // Opens the configuration belonging to the assembly that contains Host.
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                foreach (string key in config.AppSettings.Settings.AllKeys)
                {
                    // Any key with this prefix counts, for example "Path1" or "PathTools".
                    if (key.StartsWith("Path"))
                    {
                        // With value "Plugins" and version 1.2.0 this gives <current
                        // dir>\Plugins\1.2.0; an absolute value makes Combine drop the current
                        // directory.
                        string path = System.IO.Path.Combine(Environment.CurrentDirectory, config.AppSettings.Settings[key].Value, Version.ToString());
                        if (!System.IO.Directory.Exists(path))
                        {
                            // Creating the folder means DirectoryCatalog is never given a missing
                            // directory.
                            System.IO.Directory.CreateDirectory(path);
                        }
                        mCatalog.Catalogs.Add(new DirectoryCatalog(path, "*.dll"));
                    }
                }
                // The calling assembly and this one are both scanned, so exports such as the
                // managers can live in either.
                mCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetCallingAssembly()));
                mCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
                var container = new CompositionContainer(mCatalog);
                // If any import cannot be satisfied, the exception is traced and those properties
                // stay unset.
                container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
        }

        public void DeInitialize()
        {
            try
            {
                EventManager.Publish<NotifyEventArgs>(new NotifyEventArgs(Events.CloseAllEvent));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
        }

        public event EventHandler OnFormLoaded;

        public event EventHandler OnFormClosed;

        public void FormLoaded()
        {
            try
            {
                if (OnFormLoaded != null)
                {
                    // Handlers get a null EventArgs. If one throws, later handlers in the
                    // invocation list do not run.
                    OnFormLoaded(this, null);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
        }

        public void FormClosed()
        {
            try
            {
                if (OnFormClosed != null)
                {
                    OnFormClosed(this, null);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(Host)).GetName().FullName);
            }
        }
    }
}
