// Stand-in for the phone's system side: starts the launcher activity on the UI thread, passes the
// lifecycle on (sleep, resume, back) and runs the text screen's command loop.
using System;
using System.IO;
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public static class Host
    {
        static readonly Instrumentation instrumentation = new Instrumentation();
        static Activity activity;
        static bool quit;
        static bool away;
        static bool finished;

        /// <summary>Creates and starts the activity as the launcher does.</summary>
        public static Activity Start(Type activityType)
        {
            if (activity is null)
            {
                Instrumentation.Finished += a =>
                {
                    away = true;
                    finished = true;
                    Screen.Print("(the app left the screen: resume starts it again)");
                };
            }
            UiThread.Start();
            UiThread.Send(() =>
            {
                activity = (Activity)Activator.CreateInstance(activityType);
                instrumentation.CallActivityOnCreate(activity, null);
                instrumentation.CallActivityOnStart(activity);
                instrumentation.CallActivityOnResume(activity);
            });
            finished = false;
            away = false;
            return activity;
        }

        public static void Quit()
        {
            quit = true;
        }

        /// <summary>Stops the UI thread and the timers (end of a run).</summary>
        public static void Stop()
        {
            AndroidPlatformServices.StopTimers();
            UiThread.Stop();
        }

        /// <summary>Waits until the app is quiet and gives the screen as text.</summary>
        public static string Show()
        {
            UiThread.WaitIdle();
            string text = null;
            UiThread.Send(() => text = Screen.Render());
            return text;
        }

        /// <summary>Runs one command line; gives a message when it cannot be done.</summary>
        public static string Command(string line)
        {
            line = line.Trim();
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string msg = null;
            switch (verb)
            {
                case "show":
                    break;
                case "quit":
                    quit = true;
                    break;
                case "sleep":
                    UiThread.Send(() =>
                    {
                        instrumentation.CallActivityOnPause(activity);
                        instrumentation.CallActivityOnStop(activity);
                    });
                    away = true;
                    break;
                case "resume":
                    if (finished)
                    {
                        // A finished activity is created anew (the process and its data live on).
                        Start(activity.GetType());
                        break;
                    }
                    UiThread.Send(() =>
                    {
                        instrumentation.CallActivityOnStart(activity);
                        instrumentation.CallActivityOnResume(activity);
                    });
                    away = false;
                    break;
                case "back":
                    UiThread.Send(() => msg = Dialogs.Open().Count > 0 ? "a dialog is open: answer it" : Back());
                    break;
                case "answer":
                    UiThread.Send(() => msg = Dialogs.Answer(rest) ? null : "no open dialog takes '" + rest + "'");
                    break;
                default:
                    UiThread.Send(() => msg = Screen.Do(verb, rest));
                    break;
            }
            return msg;
        }

        static string Back()
        {
            activity.OnBackPressed();
            return null;
        }

        /// <summary>The screen loop: prints the screen, then after each command line the new screen, until quit or end of input.</summary>
        public static void Run(TextReader input, bool echo)
        {
            Screen.Print(Show());
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                if (echo)
                {
                    Screen.Print("> " + line.Trim());
                }
                string msg;
                try
                {
                    msg = Command(line);
                }
                catch (Exception ex)
                {
                    msg = "[crash] " + ex;
                }
                if (msg != null)
                {
                    Screen.Print("(" + msg + ")");
                }
                if (!quit)
                {
                    Screen.Print(away ? "(the app is not on the screen)" : Show());
                }
            }
            Stop();
        }
    }
}
