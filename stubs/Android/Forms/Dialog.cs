// Stand-in for the platform's alert, action sheet and prompt dialogs: an open dialog on the text
// screen, closed by the answer command.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class Dialog
    {
        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public List<string> Buttons { get; }

        protected Func<string, bool> answer;

        public Dialog(string kind, string title, string message, IEnumerable<string> buttons, Func<string, bool> answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
            this.answer = answer;
        }

        /// <summary>Gives the answer; false when the dialog does not take it.</summary>
        public bool Answer(string text) => answer(text);

        public override string ToString()
        {
            var text = new[] { Title, Message }.Where(t => !string.IsNullOrEmpty(t));
            return $"-- {Kind}: " + string.Join(" | ", text) + " " + string.Join(" ", Buttons.Select(b => "[" + b + "]"));
        }

        public static Dialog FromAlert(AlertArguments a)
        {
            return new Dialog("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }, s =>
            {
                if (s != a.Accept && s != a.Cancel)
                {
                    return false;
                }
                a.SetResult(s == a.Accept);
                return true;
            });
        }

        public static Dialog FromActionSheet(ActionSheetArguments a)
        {
            var all = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).ToList();
            return new Dialog("action sheet", a.Title, null, all, s =>
            {
                if (!all.Contains(s))
                {
                    return false;
                }
                a.SetResult(s);
                return true;
            });
        }

        public static Dialog FromPrompt(PromptArguments a)
        {
            // Any other text is what the user typed into the prompt.
            return new Dialog("prompt", a.Title, a.Message + (a.Placeholder is null ? "" : " (" + a.Placeholder + ")"), new[] { a.Accept, a.Cancel }, s =>
            {
                a.SetResult(s == a.Cancel ? null : s == a.Accept ? a.InitialValue ?? "" : s);
                return true;
            });
        }
    }
}
