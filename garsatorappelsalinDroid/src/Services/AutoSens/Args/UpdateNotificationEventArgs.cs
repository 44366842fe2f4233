/*
 * Event data for a notification update: title, content and a list of action names, sent as JSON
 * through MessagingCenter to AutoSensService.
 */
using System;
using System.Collections.Generic;

namespace garsator.app.elsalin.Droid.Services.AutoSens.Args
{
    public class UpdateNotificationEventArgs:EventArgs
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public List<string> Actions { get; set; }

        /// <summary>
        /// Defaults are empty strings and an empty list, so a blank instance has no null fields.
        /// </summary>
        public UpdateNotificationEventArgs()
        {
            this.Title = "";
            this.Content = "";
            this.Actions = new List<string>();
        }
        /// <summary>
        /// The list reference is stored as passed, so later changes the caller makes to it show
        /// through.
        /// </summary>
        public UpdateNotificationEventArgs(string title,string content,List<string> actions)
        {
            this.Title = title;
            this.Content = content;
            this.Actions = actions;
        }
    }
}
