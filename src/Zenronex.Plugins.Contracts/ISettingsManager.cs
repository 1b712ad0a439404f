/*
 * Saves and loads ISettings objects by path, returning success as bool.
 */
namespace Zenronex.Plugins.Contracts
{
    public interface ISettingsManager
    {
        bool Save<T>(string path, T obj) where T : ISettings;
        bool Load<T>(string path, out T t) where T : ISettings;
    }
}
