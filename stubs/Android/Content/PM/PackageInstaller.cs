// Stand-in for Mono.Android's Android.Content.PM.PackageInstaller: sessions that take an APK and
// report the result to an IntentSender. Headless, a committed package is kept as a file in the
// temp folder and reported as installed.
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.Content.PM
{
    public class PackageInstaller
    {
        protected readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();

        public int CreateSession(SessionParams sessionParams)
        {
            int id = sessions.Count + 1;
            sessions[id] = new Session(Path.Combine(Path.GetTempPath(), "elsalin-install-" + id + ".apk"));
            return id;
        }

        public Session OpenSession(int sessionId) => sessions[sessionId];

        public class SessionParams
        {
            public PackageInstallMode Mode { get; }

            public SessionParams(PackageInstallMode mode)
            {
                Mode = mode;
            }
        }

        public class Session
        {
            protected string path;

            internal Session(string path)
            {
                this.path = path;
            }

            public Stream OpenWrite(string name, long offsetBytes, long lengthBytes)
            {
                // Name, offset and length are ignored: every call truncates the one session file,
                // whereas Android keeps each named part.
                return new FileStream(path, FileMode.Create, FileAccess.Write);
            }

            public void Commit(IntentSender statusReceiver)
            {
                // Only the file's size decides the status; nothing is parsed or installed, unlike
                // Android's installer.
                bool ok = File.Exists(path) && new FileInfo(path).Length > 0;
                statusReceiver.Send(b =>
                {
                    b.PutInt("android.content.pm.extra.STATUS", (int)(ok ? PackageInstallStatus.Success : PackageInstallStatus.FailureInvalid));
                    b.PutString("android.content.pm.extra.STATUS_MESSAGE", ok ? "installed " + path : "empty package");
                });
            }
        }
    }
}
