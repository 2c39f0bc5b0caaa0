// A plain console stand-in for Xamarin.Mac's AppKit (macOS can't run here): the controls, tables and
// panels the program calls, keeping the state that is set on them. Host.cs shows them on a console.
// Not a rebuilt AppKit: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public enum NSAlertStyle
    {
        Warning = 0,
        Informational = 1,
        Critical = 2
    }

    public enum NSCellStateValue
    {
        Off = 0,
        On = 1
    }

    public enum NSWindowButton
    {
        CloseButton = 0
    }

    public enum NSLineBreakMode
    {
        TruncatingTail = 4
    }

    public enum NSImageName
    {
        Caution,
        Info
    }

    public enum NSButtonType
    {
        Switch = 3,
        Radio = 4,
        MomentaryPushIn = 7
    }

    public class NSColor : NSObject
    {
        public static NSColor White { get; } = new NSColor();
        public static NSColor Clear { get; } = new NSColor();
    }

    public class NSFont : NSObject
    {
        /// <summary>
        /// The size is ignored and the font holds nothing in this stub, while AppKit gives the
        /// system font at that size.
        /// </summary>
        public static NSFont SystemFontOfSize(double fontSize)
        {
            return new NSFont();
        }
    }

    public class NSImage : NSObject
    {
        /// <summary>
        /// Any name gives a new empty image here; AppKit returns null for a name it has no image
        /// for.
        /// </summary>
        public static NSImage ImageNamed(string name)
        {
            return new NSImage();
        }

        public static NSImage ImageNamed(NSImageName name)
        {
            return new NSImage();
        }
    }

    public class NSAppearance : NSObject
    {
        public string Name { get; } = "NSAppearanceNameAqua";
    }

    public class NSCell : NSObject
    {
        public NSFont Font { get; set; }
        public NSLineBreakMode LineBreakMode { get; set; }
    }

    public class NSPopUpButtonCell : NSCell
    {
    }

    public class NSView : NSObject
    {
        private readonly List<NSView> subviews = new List<NSView>();
        private NSWindow window;

        public NSWindow Window
        {
            get { return window ?? Superview?.Window; }
            set { window = value; }
        }

        public NSView Superview { get; private set; }
        public CGRect Frame { get; set; }
        public bool Hidden { get; set; }
        public string Identifier { get; set; }

        public NSView[] Subviews
        {
            get { return subviews.ToArray(); }
        }

        public void AddSubview(NSView aView)
        {
            aView.Superview = this;
            subviews.Add(aView);
        }

        /// <summary>
        /// Always a new Aqua appearance here, so code never sees a dark appearance, unlike AppKit,
        /// where the effective appearance follows the view's ancestors and the system setting.
        /// </summary>
        public NSAppearance GetEffectiveAppearance()
        {
            return new NSAppearance();
        }
    }

    public class NSControl : NSView
    {
        public event EventHandler Activated;

        public NSCell Cell { get; set; } = new NSCell();
        public bool Enabled { get; set; } = true;
        public virtual string StringValue { get; set; } = "";
        public nint Tag { get; set; }
        internal NSObject Target { get; set; }
        internal string Action { get; set; }

        public double DoubleValue
        {
            get
            {
                double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double dValue);
                return dValue;
            }
            set { StringValue = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Does nothing in this stub: Frame stays as it was set, whereas AppKit resizes the control
        /// to fit its content.
        /// </summary>
        public void SizeToFit()
        {
        }

        // Sends Activated, then the action to its target: the method with that [Action] selector.
        internal void SendAction()
        {
            Activated?.Invoke(this, EventArgs.Empty);
            if (Target == null || Action == null)
            {
                return;
            }
            for (Type type = Target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttribute<ActionAttribute>()?.Selector == Action);
                if (method != null)
                {
                    method.Invoke(Target, new object[] { this });
                    return;
                }
            }
        }
    }

    public class NSTextField : NSControl
    {
        public NSColor TextColor { get; set; }
        public NSColor BackgroundColor { get; set; }
        public bool Bordered { get; set; }
        public bool Selectable { get; set; }
        public bool Editable { get; set; }
    }

    public class NSComboBox : NSTextField
    {
    }

    public class NSBox : NSView
    {
    }

    public class NSButton : NSControl
    {
        public NSButtonType ButtonType { get; private set; } = NSButtonType.MomentaryPushIn;
        public virtual string Title { get; set; } = "";
        public NSCellStateValue State { get; set; }
        public bool Bordered { get; set; }
        internal Action Segue { get; set; }

        public void SetButtonType(NSButtonType aType)
        {
            ButtonType = aType;
        }

        // A check box toggles; a radio button turns on and turns off the radio buttons beside it that
        // send the same action; then Activated, the action and the segue, as a click does.
        public void PerformClick(NSObject sender)
        {
            if (ButtonType == NSButtonType.Switch)
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            else if (ButtonType == NSButtonType.Radio)
            {
                foreach (NSButton radio in (Superview?.Subviews ?? new NSView[0]).OfType<NSButton>())
                {
                    if (radio.ButtonType == NSButtonType.Radio && radio.Action == Action)
                    {
                        radio.State = NSCellStateValue.Off;
                    }
                }
                State = NSCellStateValue.On;
            }
            SendAction();
            Segue?.Invoke();
        }
    }

    public class NSMenuItem : NSObject
    {
        public NSMenuItem(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }

    public class NSPopUpButton : NSButton
    {
        internal readonly List<NSMenuItem> Items = new List<NSMenuItem>();

        public NSPopUpButton()
        {
        }

        /// <summary>
        /// pullsDown is ignored here and the button always acts as a pop-up list, where AppKit
        /// makes a pull-down menu when it is true.
        /// </summary>
        public NSPopUpButton(CGRect buttonFrame, bool pullsDown)
        {
            Frame = buttonFrame;
        }

        public nint IndexOfSelectedItem { get; private set; } = -1;

        public NSMenuItem SelectedItem
        {
            get { return IndexOfSelectedItem < 0 ? null : Items[(int)IndexOfSelectedItem]; }
        }

        // As AppKit's pop-up list: the title is the selected item's; setting it selects the item of
        // that title, adding it when missing.
        public override string Title
        {
            get { return SelectedItem?.Title ?? ""; }
            set
            {
                if (Items.All(item => item.Title != value))
                {
                    AddItem(value);
                }
                SelectItem(value);
            }
        }

        public void AddItem(string title)
        {
            Items.Add(new NSMenuItem(title));
            if (IndexOfSelectedItem < 0)
            {
                IndexOfSelectedItem = 0;
            }
        }

        public void RemoveAllItems()
        {
            Items.Clear();
            IndexOfSelectedItem = -1;
        }

        public void SelectItem(nint index)
        {
            IndexOfSelectedItem = index < Items.Count ? index : -1;
        }

        public void SelectItem(string title)
        {
            IndexOfSelectedItem = Items.FindIndex(item => item.Title == title);
        }
    }

    public class NSProgressIndicator : NSView
    {
        public double DoubleValue { get; set; }

        public void StartAnimation(NSObject sender)
        {
        }

        public void StopAnimation(NSObject sender)
        {
        }
    }

    public class NSTabViewItem : NSObject
    {
        public string Label { get; set; }
        public NSView View { get; set; }
    }

    public class NSTabView : NSView
    {
        internal readonly List<NSTabViewItem> Items = new List<NSTabViewItem>();

        public NSTabViewItem Selected { get; private set; }

        public NSTabViewItem Item(nint index)
        {
            return Items[(int)index];
        }

        public void Select(NSTabViewItem item)
        {
            Selected = item;
        }
    }

    public class NSTableColumn : NSObject
    {
        public string Title { get; set; }
    }

    public class NSTableCellView : NSView
    {
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView)
        {
            return 0;
        }
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return null;
        }

        public virtual bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            return true;
        }
    }

    public class NSOutlineViewDataSource : NSObject
    {
        public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            return 0;
        }

        public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            return null;
        }

        public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return false;
        }
    }

    public class NSOutlineViewDelegate : NSObject
    {
        public virtual NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            return null;
        }
    }

    public class NSTableView : NSControl
    {
        internal readonly List<NSTableColumn> Columns = new List<NSTableColumn>();

        public NSTableViewDataSource DataSource { get; set; }
        public NSTableViewDelegate Delegate { get; set; }
        public NSIndexSet SelectedRows { get; internal set; } = new NSIndexSet(new int[0]);

        // No view reuse here: every cell view is made anew.
        public NSView MakeView(string identifier, NSObject owner)
        {
            return null;
        }

        // As AppKit keeps the selection over a reload, but for rows that are gone.
        public void ReloadData()
        {
            int iRows = (int)(DataSource?.GetRowCount(this) ?? 0);
            SelectedRows = new NSIndexSet(SelectedRows.Select(i => (int)i).Where(i => i < iRows));
        }

        public void ScrollRowToVisible(nint row)
        {
        }
    }

    public class NSOutlineView : NSTableView
    {
        public new NSOutlineViewDataSource DataSource { get; set; }
        public new NSOutlineViewDelegate Delegate { get; set; }

        /// <summary>
        /// Does nothing in this stub; the host lists the children of every expandable item as if
        /// all were expanded, while AppKit shows only the children of expanded items.
        /// </summary>
        public void ExpandItem(NSObject item, bool expandChildren)
        {
        }
    }
}
