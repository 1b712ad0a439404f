/*
 * Saves and loads settings objects as XML files and reports success as a bool instead of throwing.
 * Any exception is written to Trace under the assembly's full name and turned into false.
 */
namespace Zenronex.Plugins.Loader
{
    using Zenronex.Plugins.Contracts;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    [System.ComponentModel.Composition.Export(typeof(ISettingsManager))]
    public sealed class SettingsManager : ISettingsManager
    {
        public bool Save<T>(string path, T obj) where T : ISettings
        {
            try
            {
                // File.Create truncates an existing file before the object is serialized.
                using (FileStream stream = File.Create(path))
                {
                    // The serializer is built for the declared type T, not for the object's
                    // runtime type.
                    new XmlSerializer(typeof(T)).Serialize(stream, obj);
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(SettingsManager)).GetName().FullName);
            }
            return false;
        }

        public bool Load<T>(string path, out T t) where T : ISettings
        {
            // Assigned first so that the out value is default (null for classes) whenever loading
            // fails, as the tests check.
            t = default(T);
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    t = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, System.Reflection.Assembly.GetAssembly(typeof(SettingsManager)).GetName().FullName);
            }
            return false;
        }
    }
}
