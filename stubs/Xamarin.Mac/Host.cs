// The host part of the plain console stand-in for Xamarin.Mac (macOS can't run here): NSApplication.Main
// loads Main.storyboard from the program's folder, presents its windows and dialogs, runs the main
// thread's queue and takes typed commands on standard input (README.md lists them). Alerts and open
// panels are answered on the console. Not a rebuilt AppKit: nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSAlert : NSObject
    {
        public NSAlertStyle AlertStyle { get; set; }
        public NSImage Icon { get; set; }
        public string MessageText { get; set; } = "";
        public string InformativeText { get; set; } = "";

        /// <summary>
        /// The button is made but not kept by the alert, so RunModal's answer does not depend on
        /// the buttons added; AppKit adds it to the alert and returns 1000 for the first, 1001 for
        /// the second and so on.
        /// </summary>
        public NSButton AddButton(string title)
        {
            return new NSButton { Title = title };
        }

        // Prints the alert on one line and answers its first button, as Return does.
        public nint RunModal()
        {
            Console.WriteLine("alert " + AlertStyle + ": " + MessageText + (InformativeText.Length > 0 ? " | " + InformativeText : ""));
            return 1000;
        }
    }

    public class NSOpenPanel : NSObject
    {
        public static NSOpenPanel OpenPanel
        {
            get { return new NSOpenPanel(); }
        }

        public bool CanChooseFiles { get; set; } = true;
        public bool CanChooseDirectories { get; set; }
        public bool AllowsMultipleSelection { get; set; }
        public string[] AllowedFileTypes { get; set; }
        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        public NSUrl Url
        {
            get { return Urls.FirstOrDefault(); }
        }

        // Prints a prompt and takes the chosen paths from the next input line, separated by ';', as far
        // as the panel lets them be chosen; an empty line or the end of input cancels.
        public nint RunModal()
        {
            string strTypes = AllowedFileTypes == null ? "" : " (" + string.Join(", ", AllowedFileTypes) + ")";
            Console.WriteLine("open panel: " + (CanChooseDirectories ? "folder" : "file") + strTypes + (AllowsMultipleSelection ? ", several" : ", one"));
            string strLine = Console.In.ReadLine();
            Urls = (strLine ?? "").Split(';').Where(CanChoose).Take(AllowsMultipleSelection ? int.MaxValue : 1).Select(p => new NSUrl(p)).ToArray();
            return Urls.Length > 0 ? 1 : 0;
        }

        /// <summary>
        /// A path that does not exist counts as a file and is accepted when its extension is
        /// allowed, unlike AppKit's panel, which offers only existing items.
        /// </summary>
        private bool CanChoose(string strPath)
        {
            if (strPath.Length == 0 || Directory.Exists(strPath))
            {
                return strPath.Length > 0 && CanChooseDirectories;
            }
            return CanChooseFiles && (AllowedFileTypes == null || AllowedFileTypes.Contains(Path.GetExtension(strPath).TrimStart('.'), StringComparer.OrdinalIgnoreCase));
        }
    }

    public class NSWindow : NSObject
    {
        private readonly Dictionary<NSWindowButton, NSButton> buttons = new Dictionary<NSWindowButton, NSButton>();

        public string Title { get; set; } = "";

        /// <summary>
        /// Any kind gives a plain NSButton, made on first request and kept per kind; clicking it
        /// does not close the window, unlike AppKit's close button.
        /// </summary>
        public NSButton StandardWindowButton(NSWindowButton b)
        {
            if (!buttons.TryGetValue(b, out NSButton button))
            {
                buttons[b] = button = new NSButton();
            }
            return button;
        }
    }

    public class NSViewController : NSObject
    {
        public NSViewController(IntPtr handle) : base(handle)
        {
        }

        public NSView View { get; set; } = new NSView();
        public virtual NSObject RepresentedObject { get; set; }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        public virtual void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
        }

        // Closes the window that presents viewController, after its ViewWillDisappear.
        public void DismissViewController(NSViewController viewController)
        {
            viewController.ViewWillDisappear();
            Host.Current?.Close(viewController);
        }
    }

    public class NSStoryboardSegue : NSObject
    {
        public NSStoryboardSegue(string identifier, NSObject destinationController)
        {
            Identifier = identifier;
            DestinationController = destinationController;
        }

        public string Identifier { get; }
        public NSObject DestinationController { get; }
    }

    public class NSApplication : NSObject
    {
        /// <summary>
        /// Does nothing in this stub; in Xamarin.Mac it sets up the native runtime.
        /// </summary>
        public static void Init()
        {
        }

        // Loads Main.storyboard from the folder of the program that calls, presents the initial window and
        // takes commands from standard input until it ends; then waits for background work and returns.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Main(string[] args)
        {
            // Main.storyboard is looked up beside the calling program, not named by its bundle's
            // Info.plist as in Xamarin.Mac; NoInlining keeps GetCallingAssembly pointing at that
            // caller.
            Assembly program = Assembly.GetCallingAssembly();
            XDocument storyboard = XDocument.Load(Path.Combine(Path.GetDirectoryName(new Uri(program.CodeBase).LocalPath), "Main.storyboard"));
            new Host(storyboard.Root, program).Run();
        }
    }

    // The main thread's queue: BeginInvokeOnMainThread and BackgroundWorker (through this
    // SynchronizationContext, which also counts its running work) queue work for the thread that runs Main.
    internal class MainThread : SynchronizationContext
    {
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static int iRunning;

        internal static void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void OperationStarted()
        {
            lock (queue)
            {
                iRunning++;
            }
        }

        public override void OperationCompleted()
        {
            lock (queue)
            {
                iRunning--;
                Monitor.PulseAll(queue);
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        // Runs the queued work; untilIdle, also waits for more until no background work is running.
        internal static void Run(bool untilIdle)
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (!untilIdle || iRunning == 0)
                        {
                            return;
                        }
                        Monitor.Wait(queue);
                    }
                    action = queue.Dequeue();
                }
                Host.Guard(action);
            }
        }

        // Runs only the work queued so far, in its order; what is posted meanwhile waits for a later run.
        internal static void RunQueued()
        {
            Action[] actions;
            lock (queue)
            {
                actions = queue.ToArray();
                queue.Clear();
            }
            foreach (Action action in actions)
            {
                Host.Guard(action);
            }
        }
    }

    internal class Host
    {
        internal static Host Current;

        private class Screen
        {
            public NSWindow Window;
            public NSViewController Controller;
            public Dictionary<string, NSObject> Outlets = new Dictionary<string, NSObject>();
        }

        private readonly XElement document;
        private readonly Assembly program;
        private readonly List<Screen> screens = new List<Screen>();

        internal Host(XElement document, Assembly program)
        {
            this.document = document;
            this.program = program;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine("exception: " + (ex is TargetInvocationException ? ex.InnerException : ex).Message);
            }
        }

        internal void Run()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new MainThread());
            Current = this;
            try
            {
                XElement elWindowController = Element((string)document.Attribute("initialViewController"));
                string strContent = (string)elWindowController.Descendants("segue").First(s => (string)s.Attribute("kind") == "relationship").Attribute("destination");
                Screen screen = Build(Element(strContent));
                screen.Window.Title = (string)elWindowController.Element("window").Attribute("title");
                Present(screen);
                MainThread.Run(false);
                string strLine;
                while ((strLine = Console.In.ReadLine()) != null)
                {
                    strLine = strLine.Trim();
                    if (strLine.Length > 0 && !strLine.StartsWith("#", StringComparison.Ordinal))
                    {
                        MainThread.RunQueued();
                        Console.WriteLine("> " + strLine);
                        Guard(() => Execute(strLine));
                        MainThread.Run(false);
                    }
                }
                MainThread.Run(true);
            }
            finally
            {
                Current = null;
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        internal void Close(NSViewController controller)
        {
            screens.RemoveAll(s => s.Controller == controller);
        }

        private XElement Element(string strId)
        {
            return document.Descendants().First(e => (string)e.Attribute("id") == strId);
        }

        // Makes a scene's controller from its customClass through the [Register] name, its views from their
        // tags, and honours its connections: outlets, actions and modal segues.
        private Screen Build(XElement elController)
        {
            string strClass = (string)elController.Attribute("customClass");
            Type type = program.GetTypes().First(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == strClass);
            Screen screen = new Screen
            {
                Window = new NSWindow { Title = (string)elController.Attribute("title") ?? strClass },
                Controller = (NSViewController)Activator.CreateInstance(type, new object[] { IntPtr.Zero })
            };
            Dictionary<string, NSObject> objects = new Dictionary<string, NSObject> { [(string)elController.Attribute("id")] = screen.Controller };
            screen.Controller.View = MakeView(elController.Element("view"), objects);
            foreach (XElement elConnection in elController.Descendants("connections").Elements())
            {
                NSObject owner = objects[(string)elConnection.Parent.Parent.Attribute("id")];
                string strDestination = (string)elConnection.Attribute("destination");
                switch (elConnection.Name.LocalName)
                {
                    case "outlet":
                        string strProperty = (string)elConnection.Attribute("property");
                        owner.GetType().GetProperty(strProperty, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, objects[strDestination]);
                        screen.Outlets[strProperty] = objects[strDestination];
                        break;
                    case "action":
                        ((NSControl)owner).Target = objects[(string)elConnection.Attribute("target")];
                        ((NSControl)owner).Action = (string)elConnection.Attribute("selector");
                        break;
                    case "segue":
                        string strIdentifier = (string)elConnection.Attribute("identifier");
                        ((NSButton)owner).Segue = () =>
                        {
                            // Each segue builds its destination with outlets already set and
                            // presents it as a new front window whatever its kind; in AppKit a
                            // destination's view outlets are normally still unset in
                            // PrepareForSegue, and a sheet, popover or modal window is shown as
                            // the segue says.
                            Screen dialog = Build(Element(strDestination));
                            screen.Controller.PrepareForSegue(new NSStoryboardSegue(strIdentifier, dialog.Controller), owner);
                            Present(dialog);
                        };
                        break;
                }
            }
            return screen;
        }

        // AppKit's order: AwakeFromNib (outlets set), ViewDidLoad, then ViewWillAppear in its window.
        private void Present(Screen screen)
        {
            screen.Controller.AwakeFromNib();
            screen.Controller.ViewDidLoad();
            screen.Controller.View.Window = screen.Window;
            screens.Add(screen);
            screen.Controller.ViewWillAppear();
        }

        private NSView MakeView(XElement el, Dictionary<string, NSObject> objects)
        {
            XElement elCell = el.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "cell");
            string strTitle = (string)elCell?.Attribute("title") ?? "";
            NSView view;
            switch (el.Name.LocalName)
            {
                case "textField":
                    // Only the title and the editable flag are read; colors, fonts and the
                    // bordered and selectable settings keep this stub's defaults, where AppKit
                    // loads them from the storyboard.
                    view = new NSTextField { StringValue = strTitle, Editable = (string)elCell?.Attribute("editable") == "YES" };
                    break;
                case "button":
                    // Only check and radio cell types toggle here; every other button type acts as
                    // a push button, though AppKit has further toggling types.
                    NSButton button = new NSButton { Title = strTitle, State = (string)elCell?.Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off };
                    string strType = (string)elCell?.Attribute("type");
                    button.SetButtonType(strType == "check" ? NSButtonType.Switch : strType == "radio" ? NSButtonType.Radio : NSButtonType.MomentaryPushIn);
                    view = button;
                    break;
                // Menu items in the storyboard are not read, so a pop-up starts empty here,
                // whereas AppKit loads them with the button.
                case "popUpButton":
                    view = new NSPopUpButton();
                    break;
                case "progressIndicator":
                    view = new NSProgressIndicator();
                    break;
                case "tabView":
                    NSTabView tabView = new NSTabView();
                    foreach (XElement elItem in el.Descendants("tabViewItem"))
                    {
                        NSTabViewItem item = new NSTabViewItem { Label = (string)elItem.Attribute("label"), View = MakeView(elItem.Element("view"), objects) };
                        objects[(string)elItem.Attribute("id")] = item;
                        tabView.Items.Add(item);
                    }
                    tabView.Select(tabView.Items.FirstOrDefault());
                    view = tabView;
                    break;
                case "tableView":
                case "outlineView":
                    NSTableView table = el.Name.LocalName == "tableView" ? new NSTableView() : new NSOutlineView();
                    foreach (XElement elColumn in el.Descendants("tableColumn"))
                    {
                        NSTableColumn column = new NSTableColumn { Title = (string)elColumn.Element("tableHeaderCell")?.Attribute("title") };
                        objects[(string)elColumn.Attribute("id")] = column;
                        table.Columns.Add(column);
                    }
                    view = table;
                    break;
                // Other element kinds, such as boxes and combo boxes, give a plain NSView, and a
                // customClass on any view is ignored, where AppKit makes the class that the
                // storyboard names.
                default:
                    view = new NSView();
                    break;
            }
            objects[(string)el.Attribute("id") ?? Guid.NewGuid().ToString()] = view;
            foreach (XElement elSub in el.Elements("subviews").Elements())
            {
                view.AddSubview(MakeView(elSub, objects));
            }
            return view;
        }

        private void Execute(string strLine)
        {
            string[] words = strLine.Split(new[] { ' ' }, 2);
            string strRest = words.Length > 1 ? words[1] : "";
            string[] args = strRest.Split(new[] { ' ' }, 3);
            switch (words[0])
            {
                case "click":
                    NSButton button = Find(strRest) as NSButton;
                    if (Usable(button, strRest))
                    {
                        button.PerformClick(button);
                    }
                    break;
                case "type":
                    NSTextField field = Find(args[0]) as NSTextField;
                    if (Usable(field, args[0]))
                    {
                        field.StringValue = strRest.Length > args[0].Length ? strRest.Substring(args[0].Length + 1) : "";
                    }
                    break;
                case "select":
                    NSView view = Find(args[0]);
                    NSTableView table = view as NSTableView;
                    if (view is NSPopUpButton popUp)
                    {
                        if (Usable(popUp, args[0]))
                        {
                            Choose(popUp, strRest.Substring(args[0].Length).Trim());
                        }
                    }
                    else if (Usable(table, args[0]))
                    {
                        IEnumerable<int> rows = strRest.Split(' ').Skip(1).Select(int.Parse);
                        if (Shown(table, rows))
                        {
                            // Rows are set without any selection-changed notice to the delegate,
                            // which AppKit sends after the user changes the selection.
                            table.SelectedRows = new NSIndexSet(rows.Where(r => table.Delegate?.ShouldSelectRow(table, r) ?? true));
                        }
                    }
                    break;
                case "cell":
                    Cell(Find(args[0]) as NSTableView, args);
                    break;
                case "wait":
                    MainThread.Run(true);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        // A control by its outlet name, else by its title, in the front window; a tab view shows only the
        // selected tab's controls.
        private NSView Find(string strName)
        {
            Screen screen = screens.Last();
            List<NSView> views = Visible(screen.Controller.View).ToList();
            if (screen.Outlets.TryGetValue(strName, out NSObject outlet) && views.Contains(outlet))
            {
                return (NSView)outlet;
            }
            return views.OfType<NSButton>().Where(b => b.Title == strName).OrderBy(b => b.Hidden).FirstOrDefault();
        }

        private static IEnumerable<NSView> Visible(NSView view)
        {
            NSView[] children = view is NSTabView tabView ? new[] { tabView.Selected.View } : view.Subviews;
            return new[] { view }.Concat(children.SelectMany(Visible));
        }

        private static bool Usable(NSView view, string strName)
        {
            string strWhy = view == null ? "not found" : view.Hidden ? "hidden" : (view as NSControl)?.Enabled == false ? "disabled" : null;
            if (strWhy != null)
            {
                Console.WriteLine(strName + " is " + strWhy);
            }
            return strWhy == null;
        }

        // cell NAME ROW COLUMN [ITEM]: clicks the check box or pop-up in the view that the delegate gives.
        private void Cell(NSTableView table, string[] args)
        {
            string strColumnAndItem = args.Length > 2 ? args[2] : "";
            NSTableColumn column = table?.Columns.Where(c => strColumnAndItem == c.Title || strColumnAndItem.StartsWith(c.Title + " ", StringComparison.Ordinal))
                .OrderByDescending(c => c.Title.Length).FirstOrDefault();
            if (column == null)
            {
                Console.WriteLine("no such table or column: " + string.Join(" ", args));
                return;
            }
            int iRow = int.Parse(args[1]);
            if (!Shown(table, new[] { iRow }))
            {
                return;
            }
            NSView view = CellView(table, column, iRow);
            NSButton button = view as NSButton ?? view?.Subviews.OfType<NSButton>().FirstOrDefault();
            if (!Usable(button, string.Join(" ", args[0], args[1], column.Title)))
            {
                return;
            }
            if (strColumnAndItem.Length > column.Title.Length)
            {
                Choose((NSPopUpButton)button, strColumnAndItem.Substring(column.Title.Length + 1));
            }
            else
            {
                button.PerformClick(button);
            }
        }

        // Chooses a pop-up's item by its title, which sends the pop-up's action as AppKit does.
        private static void Choose(NSPopUpButton popUp, string strItem)
        {
            if (!popUp.Items.Exists(item => item.Title == strItem))
            {
                Console.WriteLine("no item " + strItem);
                return;
            }
            popUp.SelectItem(strItem);
            popUp.PerformClick(popUp);
        }

        private static NSView CellView(NSTableView table, NSTableColumn column, int iRow)
        {
            NSOutlineView outline = table as NSOutlineView;
            if (outline != null)
            {
                return outline.Delegate?.GetView(outline, column, OutlineItems(outline, null, 0)[iRow].Item1);
            }
            return table.Delegate?.GetViewForItem(table, column, iRow);
        }

        // Every item of an outline, depth first, with its depth.
        private static List<Tuple<NSObject, int>> OutlineItems(NSOutlineView outline, NSObject parent, int iDepth)
        {
            List<Tuple<NSObject, int>> items = new List<Tuple<NSObject, int>>();
            nint count = outline.DataSource?.GetChildrenCount(outline, parent) ?? 0;
            for (nint i = 0; i < count; i++)
            {
                NSObject child = outline.DataSource.GetChild(outline, i, parent);
                items.Add(Tuple.Create(child, iDepth));
                if (outline.DataSource.ItemExpandable(outline, child))
                {
                    items.AddRange(OutlineItems(outline, child, iDepth + 1));
                }
            }
            return items;
        }

        // The front window's title, the selected tabs, each control with its value and state, and each
        // table's rows as its data source and delegate give them.
        private void Show()
        {
            Screen screen = screens.Last();
            Console.WriteLine("window: " + screen.Window.Title);
            foreach (NSView view in Visible(screen.Controller.View))
            {
                string strName = screen.Outlets.FirstOrDefault(o => o.Value == view).Key;
                if (view is NSTabView tabView)
                {
                    Console.WriteLine("tab: " + tabView.Selected.Label);
                }
                else if (view is NSTableView table)
                {
                    Console.WriteLine(strName + ":" + Flags(view));
                    ShowRows(table);
                }
                else if ((strName != null && (view is NSControl || view is NSProgressIndicator)) || view is NSButton)
                {
                    Console.WriteLine((strName == null ? "" : strName + ": ") + Describe(view));
                }
            }
        }

        // Only the rows that the table shows can be picked; the missing ones are named.
        private static bool Shown(NSTableView table, IEnumerable<int> rows)
        {
            int iRows = RowCount(table);
            List<int> missing = rows.Where(r => r < 0 || r >= iRows).ToList();
            if (missing.Count > 0)
            {
                Console.WriteLine("no row " + string.Join(" ", missing));
            }
            return missing.Count == 0;
        }

        private static int RowCount(NSTableView table)
        {
            NSOutlineView outline = table as NSOutlineView;
            return outline != null ? OutlineItems(outline, null, 0).Count : (int)(table.DataSource?.GetRowCount(table) ?? 0);
        }

        private static void ShowRows(NSTableView table)
        {
            NSOutlineView outline = table as NSOutlineView;
            List<Tuple<NSObject, int>> items = outline == null ? null : OutlineItems(outline, null, 0);
            int iRows = items?.Count ?? RowCount(table);
            for (int iRow = 0; iRow < iRows; iRow++)
            {
                string strIndent = new string(' ', 2 * (items?[iRow].Item2 ?? 0));
                IEnumerable<string> cells = table.Columns.Select(c => Describe(CellView(table, c, iRow)));
                Console.WriteLine("  " + iRow + ": " + strIndent + string.Join(" | ", cells));
            }
        }

        private static string Describe(NSView view)
        {
            return view == null ? "" : Text(view) + Flags(view);
        }

        private static string Text(NSView view)
        {
            switch (view)
            {
                case NSPopUpButton popUp:
                    return popUp.Title + " (" + popUp.Items.Count + " items)";
                case NSButton button:
                    bool bToggles = button.ButtonType != NSButtonType.MomentaryPushIn;
                    return button.Title + (bToggles ? (button.State == NSCellStateValue.On ? " [x]" : " [ ]") : "");
                case NSControl control:
                    return control.StringValue;
                case NSProgressIndicator progress:
                    return progress.DoubleValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return string.Join(" ", view.Subviews.Select(Describe));
            }
        }

        private static string Flags(NSView view)
        {
            return (view.Hidden ? " (hidden)" : "") + ((view as NSControl)?.Enabled == false ? " (disabled)" : "");
        }
    }
}
