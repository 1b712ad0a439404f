/*
 * Supplies loggers named after a type's full name. Each logger sends every level's message to
 * System.Diagnostics.Trace with the level and the name as the category, so output appears only on
 * whatever trace listeners are registered.
 */
namespace Zenronex.Plugins.Loader
{
    using Zenronex.Plugins.Contracts;
    using System;

    [System.ComponentModel.Composition.Export(typeof(ILogManager))]
    public sealed class LogManager : ILogManager
    {
        public ILogger GetLogger<T>()
        {
            // A new logger is made on every call; a logger holds only its name.
            return new Logger(typeof(T).FullName);
        }
    }

    public sealed class Logger : ILogger
    {
        string mName;

        public Logger(string name)
        {
            mName = name;
        }

        public void Info(string log) { Write("Info", log); }

        /// <summary>
        /// The Format variants throw FormatException from string.Format when the placeholders and
        /// the arguments do not match.
        /// </summary>
        public void InfoFormat(string format, params object[] args) { Write("Info", string.Format(format, args)); }

        public void Warn(string log) { Write("Warn", log); }

        public void WarnFormat(string format, params object[] args) { Write("Warn", string.Format(format, args)); }

        /// <summary>
        /// An exception is appended as its ToString text after a space.
        /// </summary>
        public void Error(string log, Exception ex = null) { Write("Error", ex == null ? log : log + " " + ex); }

        public void ErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }

        public void Fatal(string log) { Write("Fatal", log); }

        public void FatalFormat(string format, params object[] args) { Write("Fatal", string.Format(format, args)); }

        public void Trace(string log) { Write("Trace", log); }

        public void TraceFormat(string format, params object[] args) { Write("Trace", string.Format(format, args)); }

        void Write(string level, string log)
        {
            // Trace.WriteLine with a category writes "category: message", for example "Warn
            // Some.Type: disk full".
            System.Diagnostics.Trace.WriteLine(log, level + " " + mName);
        }
    }
}
