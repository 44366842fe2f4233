// Stand-in for Mono.Android's Android.App.Application: the process-wide context.
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        internal static readonly Application Current = new Application();

        public static Context Context => Current;

        internal Activity CurrentActivity { get; set; }

        /// <summary>
        /// This gives the assembly name, while Android reports the manifest's package name.
        /// </summary>
        public override string PackageName => CurrentActivity?.GetType().Assembly.GetName().Name ?? base.PackageName;
    }
}
