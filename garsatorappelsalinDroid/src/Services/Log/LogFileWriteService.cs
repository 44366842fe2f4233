/*
 * Moves log text from any thread to a file through one worker thread. Write appends to
 * ExternalLogList under _lock and signals ResetEvent. ThreadProc wakes on that signal or after an
 * hour, opens a file if none is open, moves the queued entries into LogList, appends them as UTF-8
 * and flushes. Dispose clears ThreadRun and signals, so the loop ends after its current pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace garsator.app.elsalin.Droid.Services.Log
{
    /// <summary>
    /// Callers queue text under _lock. A dedicated thread moves it into LogList and appends it to a
    /// timestamped file under the external storage "elsalin" folder, starting a new file after 2 MiB.
    /// </summary>
    public class LogFileWriteService: IDisposable
    {

        protected string FileNamePrefix;
        protected Boolean ThreadRun;
        protected Thread WorkThread;
        protected AutoResetEvent ResetEvent;
        /// <summary>
        /// Shared with callers and touched only under _lock. LogList belongs to the worker thread
        /// alone and needs no lock.
        /// </summary>
        protected List<String> ExternalLogList;
        protected List<string> LogList;
        /// <summary>
        /// Null means no file is open, which makes the next pass create a new timestamped file.
        /// </summary>
        protected System.IO.FileStream CurrFileStream;
        private readonly object _lock = new object();
        public LogFileWriteService(string fileNamePrefix)
        {
            FileNamePrefix = fileNamePrefix;
            LogList = new List<string>();
            ExternalLogList = new List<string>();
            // Starts signalled, so the first pass runs at once and creates a file before any entry
            // arrives.
            ResetEvent = new AutoResetEvent(true);
            ThreadRun = true;
            WorkThread = new Thread(new ThreadStart(ThreadProc));
            WorkThread.Start();
        }

        public void Write(string log)
        {
            if(string.IsNullOrEmpty(log))
            {
                return;
            }

            lock (_lock)
            {
                ExternalLogList.Add(log);
            }
            ResetEvent.Set();
        }

        /// <summary>
        /// The entries are copied into the queue, so later changes to the caller's list have no
        /// effect. Null or empty elements are skipped when written.
        /// </summary>
        public void Write(List<string> logs)
        {
            if(logs==null)
            {
                return;
            }

            lock (_lock)
            {
                ExternalLogList.AddRange(logs);
            }

            ResetEvent.Set();
        }

        protected void ThreadProc()
        {
            int WaitTime = 1000 * 3600; // 1小时，这里需要这个等待时间，涉及到文件关闭动作
            while(ThreadRun)
            {
                // The wait result is ignored, so a timeout and a signal lead to the same pass.
                // Several Set calls before the wake collapse into one pass, which still drains
                // everything queued.
                ResetEvent.WaitOne(WaitTime);
                try
                {
                    if (ThreadRun == false)
                    {
                        // 后台线程的终结，确保文件不再写入，如果打开文件，则关闭之
                        if (CurrFileStream != null)
                        {
                            CurrFileStream.Flush();
                            CurrFileStream.Close();
                            CurrFileStream.Dispose();
                            CurrFileStream = null;
                        }
                    }
                    //------------------------------------------------------------------------------------------
                    //-- 先启打新的eride_yyyy-MM-dd_HH-mm-ss.txt文件
                    if (CurrFileStream == null)
                    {
                        string baseDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                        string saveDir = baseDir + "/elsalin";
                        if (Directory.Exists(saveDir) == false)
                        {
                            Directory.CreateDirectory(saveDir);
                        }
                        DateTime currTime = DateTime.UtcNow;
                        // Fields are not zero-padded: hour 5, minute 7 and second 9 give _5-7-9.
                        String fileName = String.Format("elsalin_{0}-{1}-{2}_{3}-{4}-{5}.txt",
                            currTime.Year, currTime.Month, currTime.Day,
                            currTime.Hour, currTime.Minute, currTime.Second);
                        string fullPath = saveDir + @"/" + fileName;

                        // Two files created in the same second share a name. OpenOrCreate then
                        // reopens the existing file, and the seek below appends to it.
                        CurrFileStream = System.IO.File.Open(fullPath, FileMode.OpenOrCreate);
                    }
                    //------------------------------------------------------------------
                    //-- 在处理写入时，这里显示的加锁
                    lock (_lock)
                    {
                        //先将外部日志拷贝到内部，确保对外部日志操作的及时性
                        LogList.AddRange(ExternalLogList);
                        // The lock covers only this copy, so disk writes never block Write
                        // callers.
                        ExternalLogList.Clear();
                    }

                    //--------------------------------------------------------------------
                    //-- 执行实际的日志输出动作
                    if (LogList.Count == 0)
                    {
                        continue;
                    }
                    // Seeking to the end both appends after existing content and returns the
                    // current length used for the size check.
                    long FileLength = CurrFileStream.Seek(0, SeekOrigin.End);
                    foreach (string log in LogList)
                    {
                        if (String.IsNullOrEmpty(log))
                        {
                            continue;
                        }
                        byte[] BufBytes = System.Text.UTF8Encoding.UTF8.GetBytes(log);
                        CurrFileStream.Write(BufBytes, 0, BufBytes.Length);
                        FileLength += BufBytes.Length;
                    }
                    LogList.Clear();
                    CurrFileStream.Flush();

                    //------------------------------------------------------------------
                    // 记录文件可以分割大小为2M
                    if (FileLength >= 2 * 1024 * 1024)
                    {
                        // The check runs after the whole batch, so a file can pass 2,097,152 bytes
                        // by up to one batch before it is closed.
                        CurrFileStream.Close();
                        CurrFileStream.Dispose();
                        CurrFileStream = null;
                    }
                }
                catch (Exception excp)
                {
                    // LogList is not cleared when a write fails. The next pass writes those
                    // entries again into a new file, including any already written before the
                    // failure.
                    System.Console.WriteLine(excp);
                    if (CurrFileStream != null)
                    {
                        CurrFileStream.Close();
                        CurrFileStream.Dispose();
                        CurrFileStream = null;
                    }
                }
            }
        }

        public void Dispose()
        {
            try
            {
                // Returns without joining the worker, so the last pass may still be running when
                // Dispose returns.
                ThreadRun = false;
                ResetEvent.Set();
            }
            catch(Exception excp)
            {
                System.Console.WriteLine(excp.ToString());
            }
        }
    }
}
