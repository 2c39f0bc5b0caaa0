using System.Collections.Generic;
using System.ComponentModel;
using AppKit;
using Foundation;
using NReco.Csv;
using System;
using System.Security.Cryptography;
using System.Threading;

namespace MacMBoxExport
{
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
        public static int HASHCODE1 = 778;
        public static int iColFlagCons = 0;
        public static string STANDARD_PRODUCTNAME = "TalsaTix CSV to vCard Converter v25.9.1 (Standard)";
        public static string PRO_PRODUCTNAME = "TalsaTix CSV to vCard Converter v25.9.1 (PRO)";
        public static string ENC_DEC_KEY = "CSVConverter";
        public static string TAB3_TB_HELP_TEXT = "Thunderbird is not installed on this system. Converted messages " +
                                            "will be stored in your selected destination path. Please select the " +
                                            "desired destination.";
        public static List<string> AddFieldList = new List<string>();
        public static int iAddFieldFlag = 0;
        public static int iBKModeG = 1;
        public static string strProdTypeG = "1";
    }

    public class Node : NSObject
    {
        #region Defination
        public Node Parent;
        public string root;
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

        public override bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            if (Constants.iColFlagCons == 0)
            {
                return false;
            }
            return true;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTableCellView view1 = null;
            NSTextField view = null;
            try
            {
                view1 = (NSTableCellView)tableView.MakeView(tableColumn.Title, this);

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
                        tipPopUp.Frame = new CoreGraphics.CGRect(itemFrame1.X, (itemFrame1.Y - 3), (111), itemFrame1.Height);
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

                        tipPopUp.Activated += delegate (object sender, EventArgs e)
                        {
                            if(Constants.iColFlagCons == 1)
                            {
                                var bl = sender as NSPopUpButton;
                                var rowselected = DataSource.Tab3TableList[(int)bl.Tag];
                                var iindex = tipPopUp.IndexOfSelectedItem;
                                if (tipPopUp.SelectedItem.Title != "Select")
                                {
                                    DataSource.Tab3TableList[(int)bl.Tag].SecondColumn = tipPopUp.SelectedItem.Title;

                                    flag = 1;
                                    System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker();
                                    bgw.DoWork += new DoWorkEventHandler(RefreshTree);
                                    bgw.RunWorkerAsync(tableView);
                                }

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
                return view1;
            }
            
            try
            {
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
}
