/*
 * Console-only logger. Each call writes a local-time prefix with the full level name through
 * Console.Write, then the text through Console.WriteLine, so both land on one line. In the
 * overloads that take both, the exception is printed before the message. Nothing is written to a
 * file.
 */
using System;
using Xamarin.Forms;

namespace garsator.app.elsalin.Droid.Services.Log
{
    public class CLogService : ns.lib.common.IMyLog
    {
        protected string GetPrefix(string lvl)
        {
            // DateTime.Now is read twice: once for the default date-time text, which stops at
            // seconds, and once for the milliseconds. The two parts can therefore come from
            // slightly different instants. At 7 ms the prefix ends in .7][Debug].
            return string.Format("[{0}.{1}][{2}]", System.DateTime.Now.ToLocalTime(), System.DateTime.Now.Millisecond, lvl);
        }
        public void Debug(string format, params object[] args)
        {
            Console.Write(GetPrefix("Debug"));
            // WriteLine(format, args) follows string.Format rules, so a missing argument throws
            // FormatException after the prefix has already been written.
            Console.WriteLine(format, args);
        }

        public void Debug(Exception ex)
        {
            Console.Write(GetPrefix("Debug"));
            Console.WriteLine(ex);
        }

        /// <summary>
        /// The prefix and the exception share the first line, and the message goes on the line
        /// after the stack trace.
        /// </summary>
        public void Debug(Exception ex, string format, params object[] args)
        {
            Console.Write(GetPrefix("Debug"));
            Console.WriteLine(ex);
            Console.WriteLine(format, args);
        }

        public void Error(string format, params object[] args)
        {
            Console.Write(GetPrefix("Error"));
            Console.WriteLine(format, args);
        }

        public void Error(Exception ex)
        {

            Console.Write(GetPrefix("Error"));
            Console.WriteLine(ex);
        }

        public void Error(Exception ex, string format, params object[] args)
        {
            Console.Write(GetPrefix("Error"));
            Console.WriteLine(ex);
            Console.WriteLine(format, args);
        }

        public void Fatal(string format, params object[] args)
        {
            Console.Write(GetPrefix("Fatal"));
            Console.WriteLine(format, args);
        }

        public void Fatal(Exception ex)
        {
            Console.Write(GetPrefix("Fatal"));
            Console.WriteLine(ex);
        }

        public void Fatal(Exception ex, string format, params object[] args)
        {
            Console.Write(GetPrefix("Fatal"));
            Console.WriteLine(ex);
            Console.WriteLine(format, args);
        }

        public void Info(string format, params object[] args)
        {
            Console.Write(GetPrefix("Info"));
            Console.WriteLine(format, args);
        }

        public void Info(Exception ex)
        {
            Console.Write(GetPrefix("Info"));
            Console.WriteLine(ex);
        }

        public void Info(Exception ex, string format, params object[] args)
        {
            Console.Write(GetPrefix("Info"));
            Console.WriteLine(ex);
            Console.WriteLine(format, args);
        }

        public void Warn(string format, params object[] args)
        {
            Console.Write(GetPrefix("Warn"));
            Console.WriteLine(format, args);
        }

        public void Warn(Exception ex)
        {
            Console.Write(GetPrefix("Warn"));
            Console.WriteLine(ex);
        }

        public void Warn(Exception ex, string format, params object[] args)
        {
            Console.Write(GetPrefix("Warn"));
            Console.WriteLine(ex);
            Console.WriteLine(format, args);
        }
    }
}
