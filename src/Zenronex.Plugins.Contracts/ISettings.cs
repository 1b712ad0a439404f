
/*
 * Marker interface that the settings manager's Save and Load require of their type argument.
 */
namespace Zenronex.Plugins.Contracts
{
    public interface ISettings
    {
    }
}
