/*
 * Declares five log levels, Debug through Fatal, and gives each the same three overloads: a
 * message with arguments, an exception alone, or an exception followed by a message.
 */
using System;

namespace ns.lib.common
{
    /// <summary>
    /// Logging facade, resolved through DependencyService. format is a composite format string.
    /// </summary>
    public interface IMyLog
    {
        void Debug(string format, params object[] args);
        void Debug(Exception ex);
        /// <summary>
        /// The exception comes first, so a call whose first argument is a string binds to the
        /// format overload above instead.
        /// </summary>
        void Debug(Exception ex, string format, params object[] args);

        void Info(string format, params object[] args);
        void Info(Exception ex);
        void Info(Exception ex, string format, params object[] args);

        void Warn(string format, params object[] args);
        void Warn(Exception ex);
        void Warn(Exception ex, string format, params object[] args);

        void Error(string format, params object[] args);
        void Error(Exception ex);
        void Error(Exception ex, string format, params object[] args);

        void Fatal(string format, params object[] args);
        void Fatal(Exception ex);
        void Fatal(Exception ex, string format, params object[] args);
    }
}
