/*
 * Logger that accepts every IMyLog call and discards it. No formatting is done, so malformed
 * format strings, null arguments or null exceptions never throw. Nothing reaches the console or a
 * file.
 */
using System;

namespace garsator.app.elsalin.Droid.Services.Log
{
    public class EmptyLogService : ns.lib.common.IMyLog
    {
        /// <summary>
        /// Holds no state, so one instance can serve any number of callers.
        /// </summary>
        public EmptyLogService()
        {
        }

        /// <summary>
        /// The params array is still allocated at the call site, even though nothing is done with
        /// it.
        /// </summary>
        public void Debug(string format, params object[] args)
        {
        }

        public void Debug(Exception ex)
        {
        }

        public void Debug(Exception ex, string format, params object[] args)
        {
        }

        public void Error(string format, params object[] args)
        {
        }

        public void Error(Exception ex)
        {
        }

        public void Error(Exception ex, string format, params object[] args)
        {
        }

        public void Fatal(string format, params object[] args)
        {
        }

        public void Fatal(Exception ex)
        {
        }

        public void Fatal(Exception ex, string format, params object[] args)
        {
        }

        public void Info(string format, params object[] args)
        {
        }

        public void Info(Exception ex)
        {
        }

        public void Info(Exception ex, string format, params object[] args)
        {
        }

        public void Warn(string format, params object[] args)
        {
        }

        public void Warn(Exception ex)
        {
        }

        public void Warn(Exception ex, string format, params object[] args)
        {
        }
    }
}
