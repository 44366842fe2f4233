using System;
using System.Linq;
using System.Text;

namespace garsator.app.elsalin.Droid.Services.Log
{
    public class CFLogService : ns.lib.common.IMyLog
    {

        /// <summary>
        /// Supplied by the caller and never disposed here, so the caller owns its lifetime.
        /// </summary>
        protected LogFileWriteService WriteSvc;
        public CFLogService(LogFileWriteService writeSvc)
        {
            WriteSvc = writeSvc;
        }
        /// <summary>
        /// Example: Debug("conn {0}", 5) at 08:15:02 and 7 ms UTC, in a culture with a 24-hour long
        /// time, gives a prefix ending in 08:15:02.7][D], then conn 5 and CRLF. Milliseconds are
        /// not zero-padded.
        /// </summary>
        public void Debug(string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            // The clock is UTC, while the date and time strings follow the current culture's
            // patterns, so the text varies with device locale.
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][D]");
            // A placeholder index past the end of args throws FormatException, and nothing is
            // logged for that call.
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            // The console copy goes out synchronously, while the file copy is only queued.
            WriteSvc.Write(log);
        }

        /// <summary>
        /// ex.ToString() carries the type, message and stack trace. A null ex throws
        /// NullReferenceException before anything is written.
        /// </summary>
        public void Debug(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][D]");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        /// <summary>
        /// The message line comes first and the exception text follows on the next line, so the
        /// entry spans several lines.
        /// </summary>
        public void Debug(Exception ex, string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][D]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Error(string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            // Tagged with lowercase e, unlike the two Exception overloads of Error, which use E.
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][e]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Error(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][E]");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        /// <summary>
        /// Same layout as the combined Debug overload; only the tag differs.
        /// </summary>
        public void Error(Exception ex, string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][E]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        /// <summary>
        /// Only writes an entry tagged F; it does not stop the app or change any state.
        /// </summary>
        public void Fatal(string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][F]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Fatal(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][F]");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Fatal(Exception ex, string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][F]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        /// <summary>
        /// Same prefix and layout as the format-only Debug overload, tagged I.
        /// </summary>
        public void Info(string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][I]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Info(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][I]");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Info(Exception ex, string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][I]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Warn(string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            // Lowercase w here; the Exception overloads of Warn use W.
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][w]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        public void Warn(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][W]");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }

        /// <summary>
        /// Message, CRLF, exception text and CRLF, in that order.
        /// </summary>
        public void Warn(Exception ex, string format, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            DateTime currentTime = DateTime.UtcNow;
            sb.Append($"[{currentTime.ToShortDateString()} {currentTime.ToLongTimeString()}.{currentTime.Millisecond}][W]");
            sb.AppendFormat(format, args);
            sb.Append("\r\n");
            sb.Append(ex.ToString());
            sb.Append("\r\n");
            var log = sb.ToString();
            System.Console.Write(log);
            WriteSvc.Write(log);
        }
    }
}
