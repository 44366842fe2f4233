// Stand-in for Acr.UserDialogs' PromptResult (the package is not served).
namespace Acr.UserDialogs
{
    public class PromptResult
    {
        public bool Ok { get; }
        public string Text { get; }

        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }
    }
}
