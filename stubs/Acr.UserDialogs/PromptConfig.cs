// Stand-in for Acr.UserDialogs' PromptConfig (the package is not served).
using System;

namespace Acr.UserDialogs
{
    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Button texts start null here, while Acr.UserDialogs gives them default texts.
        /// </summary>
        public string OkText { get; set; }
        public string CancelText { get; set; }
        // -1: no limit.
        public int MaxLength { get; set; } = -1;
        public InputType InputType { get; set; }
        public Action<PromptResult> Action { get; set; }

        public PromptConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public PromptConfig SetOkText(string text)
        {
            OkText = text;
            return this;
        }

        public PromptConfig SetCancelText(string text)
        {
            CancelText = text;
            return this;
        }

        public PromptConfig SetMaxLength(int maxLength)
        {
            MaxLength = maxLength;
            return this;
        }

        public PromptConfig SetInputMode(InputType inputType)
        {
            InputType = inputType;
            return this;
        }

        public PromptConfig SetAction(Action<PromptResult> action)
        {
            Action = action;
            return this;
        }
    }
}
