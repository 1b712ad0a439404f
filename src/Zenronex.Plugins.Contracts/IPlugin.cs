/*
 * Plugin contract: Initialize receives the host, Close shuts the plugin down.
 */
namespace Zenronex.Plugins.Contracts
{
    public interface IPlugin
    {
        void Initialize(IHost host);
        void Close();
        bool IsEnabled { get; }
    }
}
