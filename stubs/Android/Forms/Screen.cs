// Stand-in for the phone's screen: the page on top (modal stack first) as text, one line per
// visible element (x:Name if any, kind, text/value), then the open dialogs. It also raises page
// appearing/disappearing as pages come on and leave the screen, and does what a finger would do
// for the commands tap, type, slide and item.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Xamarin.Forms.Platform.Android
{
    public static class Screen
    {
        static TextWriter output = Console.Out;
        static Application app;
        static List<Page> shown = new List<Page>();
        static readonly HashSet<Page> hooked = new HashSet<Page>();
        static readonly Dictionary<Type, FieldInfo[]> nameFields = new Dictionary<Type, FieldInfo[]>();
        static bool refreshing;
        static bool again;

        // What the last rendering showed, for finding a command's target.
        static List<Target> targets = new List<Target>();
        static Dictionary<Element, string> names;
        static Dictionary<string, int> counts;

        public static void Print(string line)
        {
            lock (output)
            {
                output.WriteLine(line);
                output.Flush();
            }
        }

        internal static void Attach(Application application)
        {
            if (app is null)
            {
                UiThread.WorkDone += Refresh;
            }
            app = application;
            shown = new List<Page>();
            app.ModalPushed += (s, e) => RefreshSoon();
            app.ModalPopped += (s, e) => RefreshSoon();
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "MainPage")
                {
                    RefreshSoon();
                }
            };
        }

        static void RefreshSoon()
        {
            if (UiThread.IsCurrent)
            {
                Refresh();
            }
            else
            {
                UiThread.Post(Refresh);
            }
        }

        /// <summary>The pages on screen, outermost first: the top modal page (else the main page) and its current pages.</summary>
        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var modals = app?.MainPage?.Navigation.ModalStack;
            Page p = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : app?.MainPage;
            for (; p != null; p = (p as IPageContainer<Page>)?.CurrentPage)
            {
                chain.Add(p);
            }
            return chain;
        }

        /// <summary>Sends disappearing to pages that left the screen and appearing to pages that came on it.</summary>
        public static void Refresh()
        {
            if (app == null)
            {
                return;
            }
            if (refreshing)
            {
                again = true;
                return;
            }
            refreshing = true;
            try
            {
                do
                {
                    again = false;
                    var chain = Chain();
                    var old = shown;
                    shown = chain;
                    foreach (Page p in Enumerable.Reverse(old).Where(p => !chain.Contains(p)))
                    {
                        p.SendDisappearing();
                    }
                    foreach (Page p in chain.Where(p => !old.Contains(p)))
                    {
                        Hook(p);
                        // On the real platform a page gets IsPlatformEnabled when its renderer is
                        // made; here no renderer exists, so it is set directly, and that also lets
                        // the page send any alert it queued while the flag was off.
                        p.IsPlatformEnabled = true;
                        p.SendAppearing();
                    }
                    // Pages under a modal page can still show dialogs.
                    foreach (Page p in app.MainPage.Navigation.ModalStack.Append(app.MainPage))
                    {
                        p.IsPlatformEnabled = true;
                    }
                }
                while (again);
            }
            finally
            {
                refreshing = false;
            }
        }

        static void Hook(Page p)
        {
            if (!hooked.Add(p))
            {
                return;
            }
            if (p is NavigationPage n)
            {
                n.Pushed += (s, e) => RefreshSoon();
                n.Popped += (s, e) => RefreshSoon();
                n.PoppedToRoot += (s, e) => RefreshSoon();
            }
            if (p is MultiPage<Page> m)
            {
                m.CurrentPageChanged += (s, e) => RefreshSoon();
            }
        }

        /// <summary>The back key: the page on top handles it (a modal page pops itself); false when nothing did.</summary>
        internal static bool SendBackButtonPressed()
        {
            var modals = app.MainPage.Navigation.ModalStack;
            Page root = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            return root.SendBackButtonPressed();
        }

        /// <summary>The screen as text (call on the UI thread).</summary>
        public static string Render()
        {
            var sb = new StringBuilder();
            targets = new List<Target>();
            names = new Dictionary<Element, string>();
            counts = new Dictionary<string, int>();
            var chain = Chain();
            if (chain.Count == 0)
            {
                return "(no page)";
            }
            Page top = chain[chain.Count - 1];
            int modals = app.MainPage.Navigation.ModalStack.Count;
            sb.Append("== ").Append(top.GetType().Name);
            if (!string.IsNullOrEmpty(top.Title))
            {
                sb.Append(" \"").Append(top.Title).Append('"');
            }
            sb.AppendLine(modals > 0 ? $" (modal {modals})" : "");
            foreach (var tabs in chain.OfType<MultiPage<Page>>())
            {
                sb.Append("  tabs:");
                foreach (Page child in tabs.Children)
                {
                    sb.Append(child == tabs.CurrentPage ? " [" + child.Title + "]" : " " + child.Title);
                    targets.Add(new Target { Element = child, Text = child.Title, Tabs = tabs });
                }
                sb.AppendLine();
            }
            Walk(top, sb, "  ", null, -1);
            foreach (Dialog d in Dialogs.Open())
            {
                sb.AppendLine(d.ToString());
            }
            return sb.ToString().TrimEnd();
        }

        static void Walk(Element e, StringBuilder sb, string prefix, ListView list, int index)
        {
            if (e is VisualElement ve && !ve.IsVisible)
            {
                return;
            }
            CollectNames(e);
            string kind = e.GetType().Name;
            names.TryGetValue(e, out string name);
            bool tappable = e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            string text = Describe(e, out bool content, out bool input);
            // An empty label or image says nothing.
            if (content && name is null && !tappable && string.IsNullOrEmpty(text) && (e is Label || e is Image))
            {
                content = false;
            }
            // Unnamed inputs, and elements with nothing to name them by, get kind#n.
            if (name is null && (input || content && string.IsNullOrEmpty(text)))
            {
                counts.TryGetValue(kind, out int n);
                counts[kind] = ++n;
                name = kind + "#" + n;
            }
            if (content || tappable || name != null)
            {
                string head = name is null ? kind : name.StartsWith(kind + "#") ? name : name + " " + kind;
                string tail = (text is null ? "" : ": " + text)
                    + (e is VisualElement d && !d.IsEnabled ? " (disabled)" : "") + (tappable ? " (tap)" : "");
                sb.Append(prefix).Append(head).AppendLine(tail);
            }
            targets.Add(new Target { Element = e, Name = name, Text = MatchText(e) ?? text, List = list, Index = index });
            if (e is ListView lv)
            {
                // The header (e.g. a sync button) comes before the rows.
                if (lv.HeaderElement != null)
                {
                    Walk(lv.HeaderElement, sb, prefix, list, index);
                }
                var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    Cell cell = items[i];
                    if (cell is ViewCell vc && vc.View != null)
                    {
                        Walk(vc.View, sb, prefix + "  [" + i + "] ", lv, i);
                    }
                    else if (cell is TextCell tc)
                    {
                        sb.Append(prefix).Append("  [" + i + "] TextCell: ").AppendLine(tc.Text + " " + tc.Detail);
                    }
                }
                return;
            }
            foreach (Element child in e.LogicalChildren)
            {
                Walk(child, sb, prefix, list, index);
            }
        }

        /// <summary>The x:Name fields that XAML generated for an element's own class.</summary>
        static void CollectNames(Element e)
        {
            Type t = e.GetType();
            if (t.Assembly == typeof(Element).Assembly)
            {
                return;
            }
            if (!nameFields.TryGetValue(t, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type c = t; c != null && c.Assembly != typeof(Element).Assembly; c = c.BaseType)
                {
                    list.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Element).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(GeneratedCodeAttribute))));
                }
                nameFields[t] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                if (f.GetValue(e) is Element named && !names.ContainsKey(named))
                {
                    names[named] = f.Name;
                }
            }
        }

        static string Describe(Element e, out bool content, out bool input)
        {
            content = true;
            input = true;
            switch (e)
            {
                case Label l: input = false; return l.Text ?? l.FormattedText?.ToString();
                case Button b: input = false; return b.Text;
                case ImageButton ib: return Source(ib.Source);
                case Image img: input = false; return Source(img.Source);
                case Entry en: return Typed(en.Text, en.Placeholder, en.IsPassword);
                case Editor ed: return Typed(ed.Text, ed.Placeholder, false);
                case SearchBar sb: return Typed(sb.Text, sb.Placeholder, false);
                case Switch sw: return sw.IsToggled ? "on" : "off";
                case CheckBox cb: return cb.IsChecked ? "[x]" : "[ ]";
                case RadioButton rb: return (rb.IsChecked ? "(o) " : "( ) ") + rb.Content;
                case Slider s: return $"{s.Value:0.##} ({s.Minimum:0.##}..{s.Maximum:0.##})";
                case Stepper st: return $"{st.Value:0.##}";
                case Picker p: return (p.SelectedItem?.ToString() ?? p.Title) + " {" + string.Join(" | ", p.Items) + "}";
                case DatePicker dp: return dp.Date.ToString("yyyy-MM-dd");
                case TimePicker tp: return tp.Time.ToString(@"hh\:mm");
                case WebView wv: return wv.Source is UrlWebViewSource u ? u.Url : wv.Source is HtmlWebViewSource h ? "html " + h.BaseUrl : null;
                case ListView lv: return ((ITemplatedItemsView<Cell>)lv).TemplatedItems.Count + " items";
                case ActivityIndicator ai: input = false; content = ai.IsRunning; return "running";
                case ProgressBar pb: input = false; return $"{pb.Progress:0.##}";
            }
            // A view that draws a barcode shows as the value it encodes.
            if (e.GetType().GetProperty("BarcodeValue")?.GetValue(e) is string code)
            {
                input = false;
                return code;
            }
            content = false;
            input = false;
            return null;
        }

        static string Typed(string text, string placeholder, bool password)
        {
            string shown = string.IsNullOrEmpty(text) ? "" : password ? new string('*', text.Length) : text;
            return shown + (string.IsNullOrEmpty(placeholder) ? "" : " [" + placeholder + "]");
        }

        static string Source(ImageSource s)
        {
            switch (s)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case null: return null;
                default: return "(" + s.GetType().Name + ")";
            }
        }

        /// <summary>The text a command can name an element by, beside its x:Name.</summary>
        static string MatchText(Element e)
        {
            switch (e)
            {
                case Entry en: return string.IsNullOrEmpty(en.Placeholder) ? null : en.Placeholder;
                case Editor ed: return string.IsNullOrEmpty(ed.Placeholder) ? null : ed.Placeholder;
                case SearchBar sb: return string.IsNullOrEmpty(sb.Placeholder) ? null : sb.Placeholder;
                case RadioButton rb: return rb.Content?.ToString();
                default: return null;
            }
        }

        static Target Find(string key)
        {
            // A button before a label of the same text (a page titled like its button).
            Target t = targets.FirstOrDefault(x => x.Name == key) ?? targets.FirstOrDefault(x => x.Text == key && x.Element is Button) ?? targets.FirstOrDefault(x => x.Text == key);
            if (t is null)
            {
                var like = targets.Where(x => x.Text != null && x.Text.Contains(key)).ToList();
                t = like.Count == 1 ? like[0] : null;
            }
            return t;
        }

        /// <summary>Runs tap, type, slide or item (on the UI thread); gives a message when the command cannot be done.</summary>
        public static string Do(string verb, string rest)
        {
            Render();
            Target t;
            switch (verb)
            {
                case "tap":
                    t = Find(rest);
                    return t is null ? "no element '" + rest + "'" : Tap(t);
                case "type":
                    // The longest leading words that name an element; the rest is the text.
                    for (int i = rest.LastIndexOf(' '); i > 0; i = rest.LastIndexOf(' ', i - 1))
                    {
                        t = Find(rest.Substring(0, i));
                        if (t != null)
                        {
                            return Type(t.Element, rest.Substring(i + 1));
                        }
                    }
                    return "usage: type <x:Name|placeholder> <text>";
                case "slide":
                case "item":
                    int sp = rest.LastIndexOf(' ');
                    t = sp > 0 ? Find(rest.Substring(0, sp)) : null;
                    if (t is null || !double.TryParse(rest.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    {
                        return "usage: " + verb + " <x:Name> <" + (verb == "slide" ? "value" : "index") + ">";
                    }
                    return verb == "slide" ? Slide(t.Element, value) : Item(t.Element, (int)value);
            }
            return "unknown command '" + verb + "'";
        }

        static string Tap(Target t)
        {
            if (t.Tabs != null)
            {
                t.Tabs.CurrentPage = (Page)t.Element;
                return null;
            }
            Element e = t.Element;
            if (e is VisualElement ve && (!ve.IsEnabled || ve.InputTransparent))
            {
                e = ve.IsEnabled ? e.Parent : null;
            }
            switch (e)
            {
                case null: return "disabled";
                // a finger's tap presses, releases, then clicks
                case Button b: b.SendPressed(); b.SendReleased(); b.SendClicked(); return null;
                case ImageButton ib: ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); return null;
                case Switch sw: sw.IsToggled = !sw.IsToggled; return null;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; return null;
                case RadioButton rb: rb.IsChecked = true; return null;
            }
            for (Element p = e; p != null && !(p is Page) && !(p is ListView); p = p.Parent)
            {
                // The first TapGestureRecognizer found fires whatever its NumberOfTapsRequired,
                // unlike a device, where a recognizer that needs two taps does not fire on a
                // single tap.
                if (p is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(v);
                    return null;
                }
            }
            return t.List != null ? Item(t.List, t.Index) : "nothing to tap";
        }

        static string Type(Element e, string text)
        {
            switch (e)
            {
                // The whole text is set in one step, so there is one TextChanged and Completed is
                // never sent, while typing on a device changes the text key by key.
                case Entry en: en.Text = text; return null;
                case Editor ed: ed.Text = text; return null;
                case SearchBar sb: sb.Text = text; return null;
                case DatePicker dp: dp.Date = DateTime.Parse(text, CultureInfo.InvariantCulture); return null;
                case TimePicker tp: tp.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture); return null;
            }
            return "cannot type into " + e.GetType().Name;
        }

        static string Slide(Element e, double value)
        {
            switch (e)
            {
                case Slider s:
                    ((ISliderController)s).SendDragStarted();
                    s.Value = value;
                    ((ISliderController)s).SendDragCompleted();
                    return null;
                // The value is set at once, while on a device a Stepper only moves by its
                // Increment on each press.
                case Stepper st: st.Value = value; return null;
            }
            return "cannot slide " + e.GetType().Name;
        }

        static string Item(Element e, int index)
        {
            switch (e)
            {
                case ListView lv:
                    var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                    if (index < 0 || index >= items.Count)
                    {
                        return "no item " + index;
                    }
                    lv.NotifyRowTapped(index, items[index]);
                    return null;
                case Picker p:
                    p.SelectedIndex = index;
                    return null;
            }
            return "not a list: " + e.GetType().Name;
        }

        class Target
        {
            public Element Element;
            public string Name;
            public string Text;
            public ListView List;
            public int Index = -1;
            public MultiPage<Page> Tabs;
        }
    }
}
