/*
 * Logging contracts: GetLogger<T> returns a logger for type T, and ILogger has levels from Trace
 * to Fatal, each with a plain and a format-string form.
 */
namespace Zenronex.Plugins.Contracts
{
    using System;

    public interface ILogManager
    {
        ILogger GetLogger<T>();
    }

    public interface ILogger
    {
        void Info(string log);
        void InfoFormat(string format, params object[] args);
        void Warn(string log);
        void WarnFormat(string format, params object[] args);
        /// <summary>
        /// Only Error accepts an exception, and it may be omitted.
        /// </summary>
        void Error(string log, Exception ex = null);
        void ErrorFormat(string format, params object[] args);
        void Fatal(string log);
        void FatalFormat(string format, params object[] args);
        void Trace(string log);
        void TraceFormat(string format, params object[] args);
    }
}
