/*
 * Holds shared constants and mutable global flags, the row models, data sources and delegates
 * behind the app's tables and outline, a file logger, and the AES helper that encrypts config file
 * lines. Several delegates read the Constants flags on every cell request: iColFlagCons turns
 * field mapping on, iAddFieldFlag with AddFieldList adds choices to the mapping pop-ups, and the
 * dialogs read iBKModeG and strProdTypeG. Each table pairs a data source holding a list with a
 * delegate that builds or reuses cell views by column title and row index, so a row must be in the
 * list before the view reloads. The outline shows a Node tree whose State values the check-box
 * delegate pushes down to descendants and, when ticking, up to ancestors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using AppKit;
using Foundation;
using NReco.Csv;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace MacMBoxExport
{
    /// <summary>
    /// All members are static and mutable, so values changed at run time are seen everywhere in the
    /// process.
    /// </summary>
    public class Constants
    {
        public Constants() { }

        public static string PRODUCTNAME = "TalsaTix CSV to vCard Converter v25.9.1";
        public static string PRODUCTNAMEDEMO = "TalsaTix CSV to vCard Converter v25.9.1 (Demo)";
        public static string PRODUCTNAMEDIR = "CSVConverter";
        public static string PRODUCTNAMEFORIMAGE1 = "TalsaTix CSV to vCard Converter";
        public static string PRODUCTNAMEFORIMAGE2 = "CONVERT CSV FILES to vCard";
        public static string FILEEXT = "csv";
        public static string CONFIGFILE = "Config.plist";
        public static string WEBSITE = "https://www.talsatix.com";
        public static string HELPURL = "https://www.talsatix.com/csv/vcard/";
        public static string SUPPORTURL = "https://www.talsatix.com/support.html";
        public static string BUYURL = "https://www.talsatix.com/csv/vcard/";
        public static string ABOUTUS_VERSION = "TalsaTix CSV to vCard Converter Version 25.9.1";
        public static string ABOUTUS_COPYRIGHT = "Copyright (C) 2025 TalsaTix";
        public static string SECURITY_KEY = "CSVConverter";
        /// <summary>
        /// XOR value that ApplyButtonClick passes to GetEncryptedEmail.
        /// </summary>
        public static int HASHCODE1 = 778;
        /// <summary>
        /// 0 disables the mapping pop-ups and row selection in Tab3TableDelegate; 1 enables them.
        /// </summary>
        public static int iColFlagCons = 0;
        public static string STANDARD_PRODUCTNAME = "TalsaTix CSV to vCard Converter v25.9.1 (Standard)";
        public static string PRO_PRODUCTNAME = "TalsaTix CSV to vCard Converter v25.9.1 (PRO)";
        /// <summary>
        /// Hashed with SHA-256 by Security to form the AES key for config file lines.
        /// </summary>
        public static string ENC_DEC_KEY = "CSVConverter";
        public static string TAB3_TB_HELP_TEXT = "Thunderbird is not installed on this system. Converted messages " +
                                            "will be stored in your selected destination path. Please select the " +
                                            "desired destination.";
        /// <summary>
        /// Extra mapping choices, added to a pop-up only when iAddFieldFlag is 1.
        /// </summary>
        public static List<string> AddFieldList = new List<string>();
        /// <summary>
        /// 1 makes Tab3TableDelegate build fresh pop-ups instead of reusing cell views, so
        /// AddFieldList items appear in them.
        /// </summary>
        public static int iAddFieldFlag = 0;
        /// <summary>
        /// Value 2 makes both dialogs draw the product label in white.
        /// </summary>
        public static int iBKModeG = 1;
        /// <summary>
        /// "1", "2" or "3" picks the name AboutUsDlg shows.
        /// </summary>
        public static string strProdTypeG = "1";
    }

    /// <summary>
    /// Derives from NSObject so the outline view can hold nodes as items.
    /// </summary>
    public class Node : NSObject
    {
        #region Defination
        /// <summary>
        /// Walked upward by Tab2TableDelegate when ticking; no constructor sets it, so the code
        /// that builds the tree must.
        /// </summary>
        public Node Parent;
        public string root;
        /// <summary>
        /// The same list object that NodeList returns and replaces.
        /// </summary>
        public IList<Node> leaf = new List<Node>();
        #endregion

        #region Properties
        public string Name
        {
            get;
            set;
        }

        public string FullName
        {
            get;
            set;
        }

        public int itemFlag
        {
            get;
            set;
        }

        public long Fid
        {
            get;
            set;
        }

        public long Pid
        {
            get;
            set;
        }

        /// <summary>
        /// Tab2TableDelegate sets 2 for ticked and 1 for unticked; 0, the default, and any other
        /// value are shown as unticked.
        /// </summary>
        public int State
        {
            get;
            set;
        }

        public int FileIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only, so it can be set only through the eight-argument constructor.
        /// </summary>
        public int fileCount { get; }

        public IList<Node> NodeList
        {
            get
            {
                return this.leaf;
            }
            set
            {
                this.leaf = value;
            }
        }

        public bool HasChildren
        {
            get
            {
                return this.leaf.Count > 0;
            }
        }

        #region Node

        public Node()
        {
        }

        /// <summary>
        /// Leaves Parent null, State 0 and the child list empty.
        /// </summary>
        public Node(string fldname, string FullAddr, string rootName, long fldid, long fldpid, int flag, int index, int count)
        {
            this.Name = fldname;
            this.Fid = fldid;
            this.Pid = fldpid;
            this.FullName = FullAddr;
            this.itemFlag = flag;
            this.FileIndex = index;
            this.root = rootName;
            this.fileCount = count;
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            // Throws NullReferenceException when Name is null.
            return this.Name.ToString();
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Tab3Table class
    /// </summary>
    public class Tab3Table
    {
        /// <value>The first column.</value>
        public string FirstColumn { get; set; } = "";

        /// <value>The second column.</value>
        public string SecondColumn { get; set; } = "";

        /// <value>The third column.</value>
        public string ThirdColumn { get; set; } = "";

        public Tab3Table()
        {
        }

        public Tab3Table(string FirstColumn, string SecondColumn, string ThirdColumn)
        {
            this.FirstColumn = FirstColumn;
            this.SecondColumn = SecondColumn;
            this.ThirdColumn = ThirdColumn;
        }
    }

    /// <summary>
    /// Plain record of contact fields kept as strings; every field is null until set.
    /// </summary>
    public class ContactsClass
    {
        public ContactsClass()
        { }
        public string SNo { get; set; }
        public string FullName { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string JobTitle { get; set; }
        public string WebPageAddress { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessPhoneNo { get; set; }
        public string HomePhoneNo { get; set; }
        public string BusinessFaxNo { get; set; }
        public string MobilePhoneNo { get; set; }
        public string HomeAddress { get; set; }
    }

    /// <summary>
    /// Row count comes straight from Tab3TableList, so changes show after the table reloads.
    /// </summary>
    public class Tab3TableDataSource : NSTableViewDataSource
    {
        public List<Tab3Table> Tab3TableList = new List<Tab3Table>();

        public Tab3TableDataSource() { }

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab3TableList.Count;
        }
    }

    public class Tab3TableDelegate : NSTableViewDelegate
    {
        private const string CellIdentifier = "ProdCell";
        private Tab3TableDataSource DataSource;
        private ViewController Controller;
        /// <summary>
        /// Set to 1 when a mapping is chosen and cleared by RefreshTree1 before it reloads, so one
        /// choice triggers one reload.
        /// </summary>
        private int flag;

        public Tab3TableDelegate() { }

        public Tab3TableDelegate(Tab3TableDataSource datasource)
        {
            this.DataSource = datasource;
            this.flag = 0;
        }

        public Tab3TableDelegate(ViewController controller, Tab3TableDataSource datasource)
        {
            this.Controller = controller;
            this.DataSource = datasource;
            this.flag = 0;
        }

        /// <summary>
        /// Rows can be selected only while mapping is enabled.
        /// </summary>
        public override bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            if (Constants.iColFlagCons == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// "Select" column cells are NSTableCellViews holding a mapping pop-up and return from the
        /// first block; every other column gets a text field from the second block.
        /// </summary>
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTableCellView view1 = null;
            NSTextField view = null;
            try
            {
                // Cell views are reused by column title; the new view's Identifier is set to that
                // title so later MakeView calls can return it.
                view1 = (NSTableCellView)tableView.MakeView(tableColumn.Title, this);

                // While extra fields are active, reuse is skipped so every cell gets a new pop-up
                // that includes AddFieldList.
                if (Constants.iAddFieldFlag == 1)
                {
                    view1 = null;
                }

                if (view1 == null)
                {
                    view1 = new NSTableCellView();
                    view1.Identifier = tableColumn.Title;
                    if (tableColumn.Title == "Select")
                    {
                        var tipPopUp = new NSPopUpButton(new CoreGraphics.CGRect(0, 0, 111, 15), false);
                        tipPopUp.AddItem("<empty>");
                        tipPopUp.AddItem("Last Name");
                        tipPopUp.AddItem("First Name");
                        tipPopUp.AddItem("Middle Name");
                        tipPopUp.AddItem("Title");
                        tipPopUp.AddItem("Suffix");
                        tipPopUp.AddItem("Full Name");
                        tipPopUp.AddItem("Nickname");
                        tipPopUp.AddItem("Birthday");
                        tipPopUp.AddItem("Gender");

                        tipPopUp.AddItem("Company");
                        tipPopUp.AddItem("Department");
                        tipPopUp.AddItem("Job Title");
                        tipPopUp.AddItem("Business Phone");
                        tipPopUp.AddItem("Business Fax");
                        tipPopUp.AddItem("Mobile Phone");
                        tipPopUp.AddItem("Email");
                        tipPopUp.AddItem("Email-2");
                        tipPopUp.AddItem("Business Street");
                        tipPopUp.AddItem("Business City");
                        tipPopUp.AddItem("Business State");
                        tipPopUp.AddItem("Business Postal Code");
                        tipPopUp.AddItem("Business Country");
                        tipPopUp.AddItem("Business Address");
                        tipPopUp.AddItem("Website");
                        tipPopUp.AddItem("Personal Website");
                        tipPopUp.AddItem("Home Phone");
                        tipPopUp.AddItem("Home Fax");
                        tipPopUp.AddItem("Home Street");
                        tipPopUp.AddItem("Home City");
                        tipPopUp.AddItem("Home State");
                        tipPopUp.AddItem("Home Postal Code");
                        tipPopUp.AddItem("Home Country");
                        tipPopUp.AddItem("Home Address");
                        tipPopUp.AddItem("Notes");

                        if (Constants.iAddFieldFlag == 1)
                        {
                            foreach (string ss in Constants.AddFieldList)
                            {
                                tipPopUp.AddItem(ss);
                            }
                        }

                        tipPopUp.Title = "Select";
                        tipPopUp.SizeToFit();
                        var itemFrame1 = tipPopUp.Frame;
                        // Width is fixed at 111 points and the pop-up is moved up 3 points after
                        // SizeToFit.
                        tipPopUp.Frame = new CoreGraphics.CGRect(itemFrame1.X, (itemFrame1.Y - 3), (111), itemFrame1.Height);
                        // The tag carries the row index that the Activated handler writes to.
                        tipPopUp.Tag = row;
                        tipPopUp.Bordered = true;
                        tipPopUp.Cell.Font = NSFont.SystemFontOfSize(11);

                        if (Constants.iColFlagCons == 1)
                        {
                            tipPopUp.Enabled = true;
                        }
                        else
                        {
                            tipPopUp.Enabled = false;
                        }

                        // With mapping on, a real choice is stored in the row's SecondColumn; with
                        // it off, the user is told to tick the mapping check box first.
                        tipPopUp.Activated += delegate (object sender, EventArgs e)
                        {
                            if(Constants.iColFlagCons == 1)
                            {
                                var bl = sender as NSPopUpButton;
                                if (tipPopUp.SelectedItem.Title != "Select")
                                {
                                    // For example, picking "Email" on row 2 sets
                                    // Tab3TableList[2].SecondColumn to "Email", which the vCard
                                    // Field column shows after the reload.
                                    DataSource.Tab3TableList[(int)bl.Tag].SecondColumn = tipPopUp.SelectedItem.Title;

                                    flag = 1;
                                    // The worker sleeps 100 ms, then posts the reload to the main
                                    // thread, so the table reloads after this handler has
                                    // returned.
                                    System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker();
                                    bgw.DoWork += new DoWorkEventHandler(RefreshTree);
                                    bgw.RunWorkerAsync(tableView);
                                }

                                // Sets the pop-up back to its "Select" title so it does not keep
                                // the last choice.
                                tipPopUp.SelectItem("Select");
                            }
                            else
                            {
                                NSAlert alert3 = new NSAlert()
                                {
                                    AlertStyle = NSAlertStyle.Warning,
                                    Icon = NSImage.ImageNamed("NSCaution"),
                                    InformativeText = "First select \"Contact field mapping\" check box.",
                                    MessageText = "Warning",
                                };
                                alert3.RunModal();
                            }
                        };
                        view1.AddSubview(tipPopUp);
                    }
                }
                //Enabled and disabled on basis of checkbox
                if (tableColumn.Title == "Select")
                {
                    // Reused cells arrive here without passing through creation, so the row tag
                    // and enabled state are refreshed on every call.
                    foreach (NSView item in view1.Subviews)
                    {
                        var popbut = item as NSButton;
                        if(popbut != null)
                        {
                            popbut.Tag = row;
                            if(Constants.iColFlagCons == 1)
                            {
                                popbut.Enabled = true;
                            }
                            else
                            {
                                popbut.Enabled = false;
                            }
                        }
                    }

                    return view1;
                }
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T3TD.GVFI.001");
                // Returns whatever view exists, possibly null, after logging.
                return view1;
            }
            
            try
            {
                // Every text column shares the "ProdCell" identifier, so a reused field may come
                // from any column.
                view = (NSTextField)tableView.MakeView(CellIdentifier, this);
                if(view == null)
                {
                    // Setup view based on the column selected
                    view = new NSTextField();
                    view.Identifier = CellIdentifier;
                    view.BackgroundColor = NSColor.Clear;
                    view.Bordered = false;
                    view.Selectable = false;
                    view.Editable = false;
                    view.Cell.LineBreakMode = NSLineBreakMode.TruncatingTail;
                }

                switch (tableColumn.Title)
                {
                    // Rows are looked up by index, so row must be within Tab3TableList; an
                    // out-of-range index is caught and logged.
                    case "CSV Field":
                        view.StringValue = DataSource.Tab3TableList[(int)row].FirstColumn;
                        break;
                    case "vCard Field":
                        view.StringValue = DataSource.Tab3TableList[(int)row].SecondColumn;
                        break;
                    default:
                        break;
                }

                return view;
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T3TD.GVFI.002");
                return view;
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread; the table is only touched on the main thread
        /// through BeginInvokeOnMainThread.
        /// </summary>
        public void RefreshTree(object sender, DoWorkEventArgs arg)
        {
            try
            {
                var tableView = (NSTableView)arg.Argument;
                Thread.Sleep(100);
                this.BeginInvokeOnMainThread(delegate ()
                {
                    RefreshTree1(tableView);
                    return;
                });
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T3TD.RT.001");
            }
        }

        public void RefreshTree1(NSTableView tableView)
        {
            try
            {
                // Reloads only while flag is 1, clearing it first, so a second queued call finds 0
                // and does nothing.
                if (flag == 1)
                {
                    flag = 0;
                    tableView.ReloadData();
                }
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T3TD.RT1.001");
            }
        }
    }

    /// <summary>
    /// Log class: the conversion report SavingLog.txt and the error log, in Desktop/TalsaTix/PRODUCTNAMEDIR
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Serialises appends from different threads to the same log files.
        /// </summary>
        private static readonly object objLogLock = new object();

        /// <summary>
        /// Appends strLog, without a timestamp, as one line to the conversion report.
        /// </summary>
        public static void WriteLog(string strLog)
        {
            WriteLine("SavingLog.txt", strLog);
        }

        public static void WriteErrorLog(string strLog)
        {
            // The timestamp is joined directly to strLog, so callers start their text with a
            // space.
            WriteLine("ErrorLog.txt", DateTime.Now.ToString() + strLog);
        }

        private static void WriteLine(string strFileName, string strLine)
        {
            try
            {
                lock (objLogLock)
                {
                    // Path is <Desktop>/<folder>/<PRODUCTNAMEDIR>; CreateDirectory does nothing
                    // when it already exists.
                    string strLogPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
                    Directory.CreateDirectory(strLogPath);
                    File.AppendAllText(strLogPath + "/" + strFileName, strLine + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Security class: a config file line for a text, AES with a key derived from the given key
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Returns Base64 of a 16-byte random IV followed by the ciphertext, using AES-256 with the
        /// default CBC mode and PKCS7 padding. For example, "PType:2" is 7 UTF-8 bytes, padded to
        /// 16; with the IV that makes 32 bytes, or 44 Base64 characters.
        /// </summary>
        public static string Encrypt(string strText, string strKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKeyBytes(strKey);
                byte[] bText = Encoding.UTF8.GetBytes(strText);
                byte[] bCipher = aes.CreateEncryptor().TransformFinalBlock(bText, 0, bText.Length);
                // Prepending the IV lets Decrypt recover it; since each call uses a new IV,
                // encrypting the same text twice gives different lines.
                return Convert.ToBase64String(aes.IV.Concat(bCipher).ToArray());
            }
        }

        /// <summary>
        /// Reverses Encrypt: the first 16 bytes are the IV and the rest is ciphertext. Malformed
        /// Base64, a wrong key or bad padding throws, and ReadEntryFromConfigFile catches that.
        /// </summary>
        public static string Decrypt(string strLine, string strKey)
        {
            byte[] bLine = Convert.FromBase64String(strLine);
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKeyBytes(strKey);
                aes.IV = bLine.Take(16).ToArray();
                byte[] bText = aes.CreateDecryptor().TransformFinalBlock(bLine, 16, bLine.Length - 16);
                return Encoding.UTF8.GetString(bText);
            }
        }

        /// <summary>
        /// SHA-256 of the UTF-8 key always gives 32 bytes, which selects AES-256 whatever the key
        /// string's length.
        /// </summary>
        private static byte[] GetKeyBytes(string strKey)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(strKey));
            }
        }
    }

    /// <summary>
    /// Tab1Table class: a file or folder in the list
    /// </summary>
    public class Tab1Table
    {
        /// <value>The path.</value>
        public string FirstColumn { get; set; } = "";

        public Tab1Table(string FirstColumn)
        {
            this.FirstColumn = FirstColumn;
        }
    }

    /// <summary>
    /// Row count comes straight from Tab1TableList.
    /// </summary>
    public class Tab1TableDataSource : NSTableViewDataSource
    {
        public List<Tab1Table> Tab1TableList = new List<Tab1Table>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab1TableList.Count;
        }
    }

    public class Tab1TableDelegate : NSTableViewDelegate
    {
        private const string CellIdentifier = "ProdCell";
        private Tab1TableDataSource DataSource;

        public Tab1TableDelegate(Tab1TableDataSource datasource)
        {
            this.DataSource = datasource;
        }

        /// <summary>
        /// One text field per cell showing the row's path, whatever the column; errors are logged
        /// and the view, possibly null, is returned.
        /// </summary>
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField view = null;
            try
            {
                view = MakeTextView(tableView, this);
                view.StringValue = DataSource.Tab1TableList[(int)row].FirstColumn;
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T1TD.GVFI.001");
            }
            return view;
        }

        /// <summary>
        /// Shared by the Tab1 and Tab4 delegates: returns a reused "ProdCell" text field, or
        /// creates a borderless, non-editable one that truncates long text at the tail.
        /// </summary>
        public static NSTextField MakeTextView(NSTableView tableView, NSTableViewDelegate owner)
        {
            NSTextField view = (NSTextField)tableView.MakeView(CellIdentifier, owner);
            if (view == null)
            {
                view = new NSTextField();
                view.Identifier = CellIdentifier;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
                view.Editable = false;
                view.Cell.LineBreakMode = NSLineBreakMode.TruncatingTail;
            }
            return view;
        }
    }

    /// <summary>
    /// Tab4Table class: a converted file with its counts and status
    /// </summary>
    public class Tab4Table
    {
        /// <value>The file.</value>
        public string FirstColumn { get; set; } = "";

        /// <value>The total contacts count.</value>
        public string SecondColumn { get; set; } = "";

        /// <value>The converted contacts count.</value>
        public string ThirdColumn { get; set; } = "";

        /// <value>The failed contacts count.</value>
        public string FourthColumn { get; set; } = "";

        /// <value>The status.</value>
        public string FifthColumn { get; set; } = "";

        public Tab4Table(string FirstColumn, string SecondColumn, string ThirdColumn, string FourthColumn, string FifthColumn)
        {
            this.FirstColumn = FirstColumn;
            this.SecondColumn = SecondColumn;
            this.ThirdColumn = ThirdColumn;
            this.FourthColumn = FourthColumn;
            this.FifthColumn = FifthColumn;
        }
    }

    public class Tab4TableDataSource : NSTableViewDataSource
    {
        public List<Tab4Table> Tab4TableList = new List<Tab4Table>();

        /// <summary>
        /// Row count comes straight from Tab4TableList.
        /// </summary>
        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab4TableList.Count;
        }
    }

    public class Tab4TableDelegate : NSTableViewDelegate
    {
        private Tab4TableDataSource DataSource;

        public Tab4TableDelegate(Tab4TableDataSource datasource)
        {
            this.DataSource = datasource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField view = null;
            try
            {
                view = Tab1TableDelegate.MakeTextView(tableView, this);
                Tab4Table tab4Row = DataSource.Tab4TableList[(int)row];
                // Columns are matched by header title; an unknown title leaves the field's text as
                // it was.
                switch (tableColumn.Title)
                {
                    case "File":
                        view.StringValue = tab4Row.FirstColumn;
                        break;
                    case "Total":
                        view.StringValue = tab4Row.SecondColumn;
                        break;
                    case "Converted":
                        view.StringValue = tab4Row.ThirdColumn;
                        break;
                    case "Failed":
                        view.StringValue = tab4Row.FourthColumn;
                        break;
                    case "Status":
                        view.StringValue = tab4Row.FifthColumn;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T4TD.GVFI.001");
            }
            return view;
        }
    }

    /// <summary>
    /// Tab2TableDataSource class: the scanned tree; its top level is the root node itself
    /// </summary>
    public class Tab2TableDataSource : NSOutlineViewDataSource
    {
        /// <summary>
        /// The single top-level item; may be null, which gives an empty outline.
        /// </summary>
        private Node RootNode;

        public Tab2TableDataSource(Node root)
        {
            this.RootNode = root;
        }

        public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            if (item == null)
            {
                // A null item means the outline's top level, which has exactly one child, the root
                // node, or none when there is no root.
                return (RootNode == null) ? 0 : 1;
            }
            return ((Node)item).NodeList.Count;
        }

        public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            if (item == null)
            {
                return RootNode;
            }
            // Children are returned by index in NodeList order.
            return ((Node)item).NodeList[(int)childIndex];
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return ((Node)item).HasChildren;
        }
    }

    /// <summary>
    /// Tab2TableDelegate class: a check box a node; ticking or unticking sets State 2 or 1 on the node
    /// and every node under it, ticking also ticks the nodes above it
    /// </summary>
    public class Tab2TableDelegate : NSOutlineViewDelegate
    {
        public Tab2TableDelegate(Tab2TableDataSource datasource)
        {
        }

        /// <summary>
        /// Builds a new check box on each call, with no reuse, titled with the node name and ticked
        /// when State is 2.
        /// </summary>
        public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            NSButton view = null;
            try
            {
                Node node = (Node)item;
                view = new NSButton();
                view.SetButtonType(NSButtonType.Switch);
                view.Title = node.Name;
                view.State = (node.State == 2) ? NSCellStateValue.On : NSCellStateValue.Off;
                view.Activated += delegate (object sender, EventArgs e)
                {
                    // Ticking gives 2 and unticking gives 1, applied to the node and its whole
                    // subtree.
                    int iState = (view.State == NSCellStateValue.On) ? 2 : 1;
                    SetState(node, iState);
                    // Only ticking walks up the ancestors: in a tree A>B>C, ticking C sets C, B
                    // and A to 2, while unticking B sets B and C to 1 and leaves A at 2.
                    for (Node parent = node.Parent; (iState == 2) && (parent != null); parent = parent.Parent)
                    {
                        parent.State = 2;
                    }
                    // Reloading rebuilds every check box, so the new states appear on the changed
                    // ancestors and descendants.
                    outlineView.ReloadData();
                };
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in T2TD.GV.001");
            }
            return view;
        }

        /// <summary>
        /// Recursive depth-first walk; its depth equals the depth of the tree below node.
        /// </summary>
        private void SetState(Node node, int iState)
        {
            node.State = iState;
            foreach (Node n in node.NodeList)
            {
                SetState(n, iState);
            }
        }
    }
}
