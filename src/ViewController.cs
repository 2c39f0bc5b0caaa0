/*
 * Runs a four-tab wizard that turns CSV contact files into vCard files. Tab 1 collects files and
 * folders into inputList. A background worker then scans them into the nodeTree outline shown on
 * tab 2. Tab 3 maps the first selected file's column headers onto vCard field names, and tab 4
 * runs a second background worker that converts each selected file in turn. NextButtonClick and
 * BackButtonClick decide each step from TabView.Selected, and the workers share state with the UI
 * through fields such as inputListFin, the per-file count lists, StopFlag and the progress values,
 * queuing every control update with BeginInvokeOnMainThread. A license value read from an
 * encrypted config file in ViewWillAppear sets the window title and, when it is "1", limits each
 * file to five contacts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AppKit;
using Foundation;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;

namespace MacMBoxExport
{
    public partial class ViewController : NSViewController
    {
        /// <summary>
        /// Data sources for the four tab tables. getColums replaces Tab3DataSourceObj with a new
        /// instance each time it rebuilds the column mapping. UpdateExportStatus rebuilds
        /// Tab4DataSourceObj's list from the per-file count lists on every call.
        /// </summary>
        Tab1TableDataSource Tab1DataSourceObj;
        Tab2TableDataSource Tab2DataSourceObj;
        Tab4TableDataSource Tab4DataSourceObj;
        Tab3TableDataSource Tab3DataSourceObj;
        /// <summary>
        /// Paths picked on tab 1. They are kept at the same indices as
        /// Tab1DataSourceObj.Tab1TableList so that Tab1RemoveClick can remove a row from both lists
        /// by one index. Folder entries carry a trailing "_D" marker, which FillDataforTab2 uses to
        /// tell them from single files and strips before scanning.
        /// </summary>
        public List<string> inputList = new List<string>();
        public List<string> inputListTab2 = new List<string>();
        /// <summary>
        /// Files chosen in the tab 2 tree, appended by GetSelectedItems in tree order, which is
        /// also the export order. inputListFinRoot gets each node's root at the same index, and the
        /// export worker reads both lists with one iFileIndex. For a directly added file
        /// FillDataforTab2 puts the literal "file" in that position; for a scanned file it puts the
        /// parent directory of the scanned folder.
        /// </summary>
        public List<string> inputListFin = new List<string>();
        public List<string> inputListFinRoot = new List<string>();

        /// <summary>
        /// Alias table built in initFunc with case-insensitive keys. NormalizeInput uses it to turn
        /// a header such as "Cell Phone" into a canonical name like "Mobile Phone" before
        /// FindBestMatch compares the header with vcardFieldList.
        /// </summary>
        public Dictionary<string, string> synonyms;

        /// <summary>
        /// Per-file totals, indexed by the file's position in inputListFin. The export worker
        /// inserts a 0 for each file before converting it, the converters overwrite that entry with
        /// the row count minus the header, and UpdateExportStatus reads it for the tab 4 table.
        /// </summary>
        public List<int> TotContactsCountList = new List<int>();
        /// <summary>
        /// One column mapping built by the converters. col0 is the CSV header, or the tab 3 choice
        /// when manual mapping is on. col1 is the field name that getProperty(row, key) matches
        /// against. col2 is set to "select" in every entry built here.
        /// </summary>
        public struct structCVC
        {
            public string col0;
            public string col1;
            public string col2;
        }
        /// <summary>
        /// Rebuilt for every file during the converters' first pass. Entry i describes DataTable
        /// column i, which lets getProperty(row, key) return row[i] for the index at which it found
        /// a match.
        /// </summary>
        public List<structCVC> CSVToVCFList = new List<structCVC>();
        public List<int> TotExportedCountList = new List<int>();
        public List<int> TotOtherCountList = new List<int>();
        /// <summary>
        /// Converted count per file. Each converter overwrites the entry at iFileCountForDispaly -
        /// 1 after every card it writes.
        /// </summary>
        public List<int> CurConvertedContactsCountList = new List<int>();
        /// <summary>
        /// Failed count per file. The export worker seeds a 0 for each file and sets it after
        /// conversion to the total minus the converted count, with the demo-limit exception
        /// described there.
        /// </summary>
        public List<int> FailedContactsCountList = new List<int>();
        /// <summary>
        /// Status text per file: "in progress", then "Skipped", "aborted", "Failed" or "Complete".
        /// The entry is inserted at the same index as the count lists.
        /// </summary>
        public List<string> ExportedStatusList = new List<string>();
        /// <summary>
        /// Tab 3 choices, copied from the second column of Tab3TableList when the contact radio is
        /// on. While iColFlag is 1, a non-empty entry replaces the automatic mapping for the column
        /// at the same index.
        /// </summary>
        public List<string> ColmList = new List<string>();
        /// <summary>
        /// Candidate field names offered by FindBestMatch when getColums first fills tab 3. The
        /// user can then change each row's choice in the table.
        /// </summary>
        List<string> vcardFieldList = new List<string>();
        string strDestFilePath;
        /// <summary>
        /// Set on the main thread by the tab 4 Stop confirmation. The export worker reads it only
        /// before starting each file, so a file that is already being converted runs to the end
        /// before the loop breaks.
        /// </summary>
        bool StopFlag = false;
        /// <summary>
        /// Tab4ProgressBar works on a 0 to 100 scale. ProgressValue is one file's share of it (100
        /// divided by the number of selected files), and Progress adds a slice of that share for
        /// every written contact. IntermediateProgress advances by one file's share before each
        /// file is converted. The bar shows whichever of Progress and IntermediateProgress was
        /// pushed to it last.
        /// </summary>
        double Progress = 0;
        double IntermediateProgress = 0;
        double ProgressValue = 0;
        double IntermediateProgressValue = 0;
        int SelectedNamingCon = 0;
        /// <summary>
        /// Count of files the export worker has started in this run. It is always iFileIndex + 1,
        /// which is why the converters write their counts at iFileCountForDispaly - 1.
        /// UpdateExportStatus shows that many table rows.
        /// </summary>
        int iFileCountForDispaly = 0;
        /// <summary>
        /// License value from the config file. "2" gives the full title and hides the activate
        /// button. "1" gives the demo title and makes both converters stop after five cards per
        /// file. ReadEntryFromConfigFile returns "1" when the file is missing or cannot be read.
        /// </summary>
        string strProductType;
        /// <summary>
        /// Destination root chosen on tab 2, defaulting to the Desktop. Each export creates a
        /// subfolder named after the current time under it and stores that subfolder's path in
        /// strDestFilePath.
        /// </summary>
        string strDestFilePathTab3;
        /// <summary>
        /// Config locations under the user's home folder, all set at the start of ViewWillAppear.
        /// ReadEntryFromConfigFile, CreateConfigFile, AddEntryInToConfigFile and CheckProductType
        /// build their paths from these, so they must not run before ViewWillAppear has set them.
        /// </summary>
        string strConfigBasePath;
        string CONFIGFILEPATH;
        string CONFIGFILENAMEWITHPATH;
        /// <summary>
        /// Message shown by OnExceptionRaisedInThread. initFunc resets it to a single space.
        /// </summary>
        string strExpString;
        public delegate void RefreshNode();
        /// <summary>
        /// Root of the tab 2 tree, created in ViewDidLoad with id 101 and given to
        /// Tab2TableDataSource. FillDataforTab2 adds one child per input under it and numbers
        /// folder nodes from 102 upward. nodeTreeRoot refers to the same object.
        /// </summary>
        protected Node nodeTree;
        protected Node nodeTreeRoot;
        /// <summary>
        /// Set to 1 by the tab 2 Stop confirmation. FillDataforTab2 reads it before each input and
        /// before each file. Tab2UIStatusUpdatePostCSVScan reads it to choose its final message,
        /// and BackButtonClick resets it to 0 when leaving tab 2.
        /// </summary>
        int Tab2StopFlag = 0;
        string Tab2StatusUpdateStr;
        /// <summary>
        /// Number of CSV nodes the scan added. A value of 0 makes FillDataforTab2 return 2, and the
        /// value is the denominator of the "n/total" file counter on tab 4 and in the log.
        /// </summary>
        int iTotCSVFilesCount = 0;
        /// <summary>
        /// Number of files processed in the current export. It also supplies the numeric suffix
        /// when an output name already exists.
        /// </summary>
        int iCurCSVFilesCount = 0;
        /// <summary>
        /// Reset to 0 at the start of each file and raised only after its conversion. When it is
        /// used to name a fallback output file, its value is therefore 0.
        /// </summary>
        int iCurCSVFilesinFolderCount = 0;
        /// <summary>
        /// Cards written for the current file and for the whole run. The first is reset per file,
        /// and the converters copy it into CurConvertedContactsCountList.
        /// </summary>
        int iTotContactConvertedPerFile = 0;
        int iTotContactConvertedOverAll = 0;
        string Tab4FileStatusUpdateStr;
        string Tab4FilesCountStatusUpdateStr;
        /// <summary>
        /// Set when the view disappears while the close button is not On. The next ViewWillAppear
        /// sees it, clears it and returns before doing any setup, so the config read and initFunc
        /// run only on an appearance that follows no such disappearance.
        /// </summary>
        bool downButton = false;
        string Tab4ItemNameStr;
        string strDestFilePathForDisplay;
        public delegate void UpdateTab4Status();
        /// <summary>
        /// Sum of the data rows (rows minus the header line) across all files in the run. It is
        /// logged as the denominator of the converted total.
        /// </summary>
        int iTotContactOverAll = 0;
        public delegate void getDir(string dir, string root, string superRoot, ref long Pid, Node nn);
        /// <summary>
        /// Shared table that getColums and both converters reload from disk. The converters dispose
        /// the previous table before each read, so the field holds only the most recent file's
        /// data.
        /// </summary>
        DataTable dataTable;
        /// <summary>
        /// Field table built in initFunc. Column 0 is the row kind: "0" is a single vCard line, "1"
        /// opens a structured line, and "2" is one part of the nearest "1" row above it. Column 1
        /// is the field name, column 2 the vCard prefix, and column 3 a comma-separated list of
        /// alternative CSV headers.
        /// </summary>
        string[,] arrayProperty;
        /// <summary>
        /// The same rows as arrayProperty, used only by ConvertCSVVCFIC and getPropertyIC.
        /// </summary>
        string[,] arrayPropertyIC;
        /// <summary>
        /// 1 while the tab 3 contact radio is on. In that state ColmList entries override the
        /// automatic column mapping and are used in the Phone and Website type pairing.
        /// </summary>
        int iColFlag = 0;
        /// <summary>
        /// Appearance mode: 1 for light and 2 for dark, set in AwakeFromNib.
        /// </summary>
        int iBKMode = 0;
        /// <summary>
        /// Encoding used to write the .vcf files. GetEncoding sets it from the popup title just
        /// before the export worker starts, and encoding1 holds a static copy of the same value.
        /// </summary>
        Encoding encoding;
        static Encoding encoding1;
        /// <summary>
        /// 1 makes the export call ConvertCSVVCFIC (vCardRadio1, the default set by initFunc). 2
        /// makes it call ConvertCSVVCF. Any other value converts nothing and marks the file Failed.
        /// </summary>
        int vCardTypeFlag;

        public ViewController(IntPtr handle) : base(handle)
        {
        }

        public void ReloadTable()
        {
            Tab3Table.ReloadData();
        }

        /// <summary>
        /// Picks light mode (1) or dark mode (2) from the name of the view's effective appearance
        /// and copies the choice to Constants.iBKModeG. An appearance with any other name leaves
        /// iBKMode at the default 1 and does not change the global. In dark mode the two product
        /// name labels are set to white text.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // Default for the case where the appearance lookup throws or returns an unlisted name.
            iBKMode = 1;
            try
            {
                var best = View.GetEffectiveAppearance();
                if (best.Name == "NSAppearanceNameDarkAqua" )
                {
                    iBKMode = 2;
                    Constants.iBKModeG = 2;
                }
                    
                if (best.Name == "NSAppearanceNameAqua" )
                {
                    iBKMode = 1;
                    Constants.iBKModeG = 1;
                }  
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.AFN0101");
            }

            try
            {
                // Only dark mode changes the label colour, so in light mode the labels keep the
                // colour set in the storyboard.
                if (iBKMode == 2)
                {
                    try
                    {
                        ProdNameLabelText1.TextColor = NSColor.White;
                        ProdNameLabelText2.TextColor = NSColor.White;
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in VC.AFN01021");
                    }
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.AFN0102");
            }
        }

        /// <summary>
        /// Kills the whole process when the window's close button cell reads On. Otherwise it sets
        /// downButton so that the next ViewWillAppear skips its setup.
        /// </summary>
        public override void ViewWillDisappear()
        {
            if (View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.On) Process.GetCurrentProcess().Kill();
            downButton = true;
        }

        /// <summary>
        /// Hashes the bytes with MD5 and returns the digest as uppercase hex, two digits per byte
        /// (the "X2" format). For example, a digest byte of 10 appears as "0A", so the 16-byte
        /// digest always becomes 32 characters. Any failure is logged and returns an empty string.
        /// </summary>
        public string GetMD5Hash(byte[] byteInput)
        {
            try
            {
                var md5Provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] bHash = md5Provider.ComputeHash(byteInput);
                StringBuilder sbHash = new StringBuilder();
                for (int i = 0; i < bHash.Length; i++)
                {
                    sbHash.Append(bHash[i].ToString("X2"));
                }
                return sbHash.ToString();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.GMH01");
                return "";
            }
        }

        /// <summary>
        /// Builds the config paths, reads the license type, sets the window title and the activate
        /// button, registers the component license and runs initFunc. It then refills the encoding
        /// popup and selects "Default". The whole setup is skipped when downButton shows the view
        /// is reappearing after ViewWillDisappear. If anything before initFunc throws, the catch
        /// shows and enables the activate button.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            try
            {
                // The early return also skips the encoding popup refill below, so the user's
                // encoding choice survives a disappear and reappear.
                if(downButton)
                {
                    downButton = false;
                    return;
                }
                // These paths must be set before ReadEntryFromConfigFile, which builds the file
                // path from CONFIGFILEPATH.
                strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;
                ProdNameLabelText1.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                ProdNameLabelText2.StringValue = Constants.PRODUCTNAMEFORIMAGE2;
                strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
                Constants.strProdTypeG = strProductType;
                // A value other than "1" or "2" (including "" for a config with no PType line)
                // leaves the activate button and the title as the storyboard defines them.
                if (strProductType == "2")//Activated
                {
                    ActLic.Enabled = false;
                    ActLic.Hidden = true;
                    SetWindowTitle(Constants.PRODUCTNAME);
                }
                else if (strProductType == "1")//Demo
                {
                    ActLic.Enabled = true;
                    ActLic.Hidden = false;
                    SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                }
                // License registration has its own try, so a failure is only logged and initFunc
                // still runs.
                try
                {
                    Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
                }
                catch(Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VWA04");
                }
                initFunc();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.VWA01");
                ActLic.Enabled = true;
                ActLic.Hidden = false;
            }
            
            try
            {
                // These titles must match the strings that GetEncoding compares, character for
                // character. A title added here without a matching branch there keeps whatever
                // encoding was already set.
                EncodingPopUp.RemoveAllItems();
                EncodingPopUp.AddItem("Default");
                EncodingPopUp.AddItem("US-ASCII");
                EncodingPopUp.AddItem("Unicode");
                EncodingPopUp.AddItem("Unicode (Big endian)");
                EncodingPopUp.AddItem("Unicode (UTF-32 Big endian)");
                EncodingPopUp.AddItem("Unicode (UTF-8)");
                EncodingPopUp.AddItem("Unicode (UTF-7)");
                EncodingPopUp.AddItem("Unicode (UTF-32)");
                EncodingPopUp.AddItem("Cyrillic (DOS)");
                EncodingPopUp.AddItem("Cyrillic (Windows)");
                EncodingPopUp.AddItem("Cyrillic (Mac)");
                EncodingPopUp.AddItem("IBM EBCDIC (Cyrillic Russian)");
                EncodingPopUp.AddItem("IBM EBCDIC (Cyrillic Serbian-Bulgarian)");
                EncodingPopUp.AddItem("Central European (Windows)");
                EncodingPopUp.AddItem("Western European (Windows)");
                EncodingPopUp.AddItem("IBM EBCDIC (US-Canada)");
                EncodingPopUp.AddItem("OEM United States");
                EncodingPopUp.AddItem("IBM EBCDIC (International)");
                EncodingPopUp.AddItem("Japanese (Shift-JIS)");
                EncodingPopUp.AddItem("IBM EBCDIC (US-Canada-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Germany-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Denmark-Norway-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Finland-Sweden-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Italy-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Spain-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (UK-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (France-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (International-Euro)");
                EncodingPopUp.AddItem("IBM EBCDIC (Icelandic-Euro)");
                EncodingPopUp.SelectItem(0);
                // The initial selection and the stored encodings agree. GetEncoding reads the
                // popup again before each export, so later changes are picked up then.
                encoding = Encoding.Default;
                encoding1 = Encoding.Default;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.VWA06");
            }
        }

        /// <summary>
        /// Called from ViewWillAppear. It builds the synonym table, the Desktop log folder, the
        /// vCard field list and both property tables, creates the tab data sources, resets the
        /// wizard and scan state, and shows tab 1. Almost every step has its own try, so one
        /// failing control or list is logged and the remaining steps still run. It ends by
        /// selecting manual mapping and the first vCard type.
        /// </summary>
        public void initFunc()
        {
            try
            {
                try
                {
                    // Keys are compared ignoring case, so adding a key that differs from an
                    // existing one only by case throws. Because the whole table is built inside
                    // one try, such a throw would leave synonyms unset, and NormalizeInput would
                    // then return every header unchanged.
                    Dictionary<string, string> myDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    myDic.Add("Zip", "Postal Code");
                    myDic.Add("Zip Code", "Postal Code");
                    myDic.Add("Zipcode", "Postal Code");
                    myDic.Add("E-mail", "Email");
                    myDic.Add("Email", "Email");
                    myDic.Add("Email Address", "Email");
                    myDic.Add("E-mail Address", "Email");
                    myDic.Add("Electronic Mail", "Email");
                    myDic.Add("Mail", "Email");
                    myDic.Add("Inbox", "Email");
                    myDic.Add("Website URL", "Website");
                    myDic.Add("Web site", "Website");
                    myDic.Add("Webpage", "Website");
                    myDic.Add("Web page", "Website");
                    myDic.Add("URL", "Website");
                    myDic.Add("Link", "Website");
                    myDic.Add("Homepage", "Website");
                    myDic.Add("Site", "Website");
                    myDic.Add("Online address", "Website");
                    myDic.Add("Internet address", "Website");
                    myDic.Add("Web address", "Website");
                    myDic.Add("Business Phone", "Business Phone");
                    myDic.Add("Work Phone", "Business Phone");
                    myDic.Add("Office Phone", "Business Phone");
                    myDic.Add("Work Telephone", "Business Phone");
                    myDic.Add("Office Telephone", "Business Phone");
                    myDic.Add("Business Tel", "Business Phone");
                    myDic.Add("Work Tel", "Business Phone");
                    myDic.Add("Office Tel", "Business Phone");
                    myDic.Add("Business Contact Number", "Business Phone");
                    myDic.Add("Work Contact Number", "Business Phone");
                    myDic.Add("Home Phone", "Home Phone");
                    myDic.Add("Home Telephone", "Home Phone");
                    myDic.Add("House Phone", "Home Phone");
                    myDic.Add("Residence Phone", "Home Phone");
                    myDic.Add("Residential Phone", "Home Phone");
                    myDic.Add("Home Tel", "Home Phone");
                    myDic.Add("House Tel", "Home Phone");
                    myDic.Add("Home Contact Number", "Home Phone");
                    myDic.Add("Mobile", "Mobile Phone");
                    myDic.Add("Mobile Phone", "Mobile Phone");
                    myDic.Add("Cell", "Mobile Phone");
                    myDic.Add("Cell Phone", "Mobile Phone");
                    myDic.Add("Cellphone", "Mobile Phone");
                    myDic.Add("Cellular", "Mobile Phone");
                    myDic.Add("Mobile Tel", "Mobile Phone");
                    myDic.Add("Mobile Telephone", "Mobile Phone");
                    myDic.Add("Mobile Contact", "Mobile Phone");
                    myDic.Add("Mobile Number", "Mobile Phone");
                    myDic.Add("Business Address", "Business Address");
                    myDic.Add("Work Address", "Business Address");
                    myDic.Add("Office Address", "Business Address");
                    myDic.Add("Business Location", "Business Address");
                    myDic.Add("Work Location", "Business Address");
                    myDic.Add("Office Location", "Business Address");
                    myDic.Add("Business Street", "Business Address");
                    myDic.Add("Business Street Address", "Business Address");
                    myDic.Add("Business Mailing Address", "Business Address");
                    myDic.Add("Home Address", "Home Address");
                    myDic.Add("Residence Address", "Home Address");
                    myDic.Add("Residential Address", "Home Address");
                    myDic.Add("House Address", "Home Address");
                    myDic.Add("Home Location", "Home Address");
                    myDic.Add("Residence", "Home Address");
                    myDic.Add("Residential Location", "Home Address");
                    myDic.Add("House Location", "Home Address");
                    myDic.Add("Home Mailing Address", "Home Address");
                    myDic.Add("First Name", "First Name");
                    myDic.Add("Given Name", "First Name");
                    myDic.Add("Forename", "First Name");
                    myDic.Add("Christian Name", "First Name");
                    myDic.Add("Personal Name", "First Name");
                    myDic.Add("Last Name", "Last Name");
                    myDic.Add("Surname", "Last Name");
                    myDic.Add("Family Name", "Last Name");
                    myDic.Add("Middle Name", "Middle Name");
                    myDic.Add("Patronymic", "Last Name");
                    myDic.Add("Clan Name", "Last Name");
                    myDic.Add("Full Name", "Full Name");
                    myDic.Add("Complete Name", "Full Name");
                    // A bare "Name" header maps to Full Name. FindBestMatch then finds "full name"
                    // inside the "Full Name" entry of vcardFieldList.
                    myDic.Add("Name", "Full Name");
                    myDic.Add("Display Name", "Full Name");
                    myDic.Add("Proper Name", "Full Name");
                    myDic.Add("Official Name", "Full Name");
                    myDic.Add("Company", "Company");
                    myDic.Add("Corporation", "Company");
                    myDic.Add("Firm", "Company");
                    myDic.Add("Business", "Company");
                    myDic.Add("Enterprise", "Company");
                    myDic.Add("Organisation", "Company");
                    myDic.Add("Establishment", "Company");
                    myDic.Add("Agency", "Company");
                    myDic.Add("Partnership", "Company");
                    myDic.Add("Company Name", "Company");
                    synonyms = myDic;
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF010101");
                }

                try
                {
                    // This local hides the strConfigBasePath field. The log folder is created
                    // under the Desktop, not under the home folder that holds the config file.
                    // OnExportComplete and StopButtonClick open SavingLog.txt from this same
                    // folder.
                    string strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
                    strConfigBasePath = strConfigBasePath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
                    if (!Directory.Exists(strConfigBasePath))
                    {
                        Directory.CreateDirectory(strConfigBasePath);
                    }

                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF01");
                }


                try
                {
                    // Candidate names for FindBestMatch. The list is appended to, not replaced, so
                    // each call of initFunc adds another full copy of these names.
                    vcardFieldList.Add("Last Name");
                    vcardFieldList.Add("First Name");
                    vcardFieldList.Add("Middle Name");
                    vcardFieldList.Add("Title");
                    vcardFieldList.Add("Suffix");
                    vcardFieldList.Add("Full Name");
                    vcardFieldList.Add("Nickname");
                    vcardFieldList.Add("Birthday");
                    vcardFieldList.Add("Gender");
                    vcardFieldList.Add("Company");
                    vcardFieldList.Add("Department");
                    vcardFieldList.Add("Job Title");
                    vcardFieldList.Add("Business Phone");
                    vcardFieldList.Add("Business Fax");
                    vcardFieldList.Add("Mobile Phone");
                    vcardFieldList.Add("Email");
                    vcardFieldList.Add("Email-2");
                    vcardFieldList.Add("Business Street");
                    vcardFieldList.Add("Business City");
                    vcardFieldList.Add("Business State");
                    vcardFieldList.Add("Business Postal Code");
                    vcardFieldList.Add("Business Country");
                    vcardFieldList.Add("Business Address Complete");
                    vcardFieldList.Add("Website");
                    vcardFieldList.Add("Personal Website");
                    vcardFieldList.Add("Home Phone");
                    vcardFieldList.Add("Home Fax");
                    vcardFieldList.Add("Home Street");
                    vcardFieldList.Add("Home City");
                    vcardFieldList.Add("Home State");
                    vcardFieldList.Add("Home Postal Code");
                    vcardFieldList.Add("Home Country");
                    vcardFieldList.Add("Home Address");
                    vcardFieldList.Add("Notes");
                }
                catch
                {
                }


                try
                {
                    // Back and Stop start hidden on tab 1. NextButtonClick shows them as the
                    // wizard advances.
                    BackButton.Enabled = false;
                    BackButton.Hidden = true;
                    StopButton.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF04");
                }

                try
                {
                    // Tab 1's list starts empty. Tab1AddFilesClick and Tab1AddFolderClick fill it
                    // and bind it to the table.
                    Tab1DataSourceObj = new Tab1TableDataSource();
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF05");
                }

                try
                {
                    // Always starts on tab 1, whatever tab the storyboard opens on.
                    NSTabViewItem firstTab = TabView.Item(0);
                    TabView.Select(firstTab);
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF06");
                }

                // Clears the run and scan state an earlier pass may have left, including both stop
                // flags, the progress values and the tab 4 status labels.
                try
                {
                    strDestFilePathForDisplay = "";
                    StopFlag = false;
                    FirstProgressBar.Hidden = true;
                    Tab2WaitCursor.Hidden = true;
                    ProgressValue = 0;
                    Progress = 0;
                    iFileCountForDispaly = 0;
                    IntermediateProgressValue = 0;
                    IntermediateProgress = 0;
                    SelectedNamingCon = 0;
                    iTotCSVFilesCount = 0;
                    Tab4StatusText.StringValue = "";
                    Tab4StatusText3.StringValue = "";
                    Tab4FileStatusUpdateStr = "";
                    Tab4FilesCountStatusUpdateStr = "";
                    downButton = false;
                    strExpString = " ";
                    Tab2StopFlag = 0;
                    Tab2StatusUpdateStr = "";
                    StopFlag = false;
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF11");
                }

                try
                {
                    Tab4DataSourceObj = new Tab4TableDataSource();

                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF12");
                }

                try
                {
                    Tab3DataSourceObj = new Tab3TableDataSource();

                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF13");
                }

                try
                {
                    FirstProgressBar.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF14");
                }

                try
                {
                    Tab2WaitCursor.Hidden = true;
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF15");
                }

                try
                {
                    // The Desktop is the default for both the path shown on tab 2 and
                    // strDestFilePathTab3, which is the value the export actually uses.
                    // Tab2BrowseBTClick changes both together.
                    Tab2Destination.StringValue = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF16");
                }

                try
                {
                    strDestFilePathTab3 = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in VC.IF17");
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.IF21");
            }

            try
            {
                // Row order matters. Each "2" row is a part of the nearest "1" row above it, and
                // the converters join the parts with ";" in row order, so a full name gives
                // N:Doe;John;Q;Dr;Jr. getProperty(string) depends on rows 15, 18 and 19 being
                // Business Phone, Email and Email-2, and the Full Name fallback reads rows 2 and
                // 3, so inserting a row moves all of these. A column 3 alias is found only if it
                // equals the whole list or appears followed by a comma, hence the trailing commas.
                string[,] mPropArray = new string[39,4] {
                    { "0", "<empty>", "", "" },
                    { "1", "Name (structured)", "N:", "" },
                    { "2", "Last Name", "", "Family Name" },
                    { "2", "First Name", "", "Given Name" },
                    { "2", "Middle Name", "", "" },
                    { "2", "Title", "", "" },
                    { "2", "Suffix", "", "Name Suffix" },
                    { "0", "Full Name", "FN:", "Name,Full Name" },
                    { "0", "Nickname", "NICKNAME:", "" },
                    { "0", "Birthday", "BDAY;VALUE=text:", "" },
                    { "0", "Gender", "GENDER:", "" },
                    { "1", "Company (structured)", "ORG:", "" },
                    { "2", "Company", "", "Organization,Organization 1 - Name" },
                    { "2", "Department", "", "Organization 1 - Department" },
                    { "0", "Job Title", "TITLE:", "Organization 1 - Title,Occupation" },
                    { "0", "Business Phone", "TEL;TYPE=WORK;TYPE=VOICE:", "Phone," },
                    { "0", "Business Fax", "TEL;TYPE=FAX,WORK;VALUE=text:", "Fax" },
                    { "0", "Mobile Phone", "TEL;TYPE=CELL;TYPE=VOICE:", "Mobile,Business mobile," },
                    { "0", "Email", "EMAIL;TYPE=HOME,INTERNET,pref:", "E-mail 1 - Value,E-mail Address,E-mail,Business e-mail," },
                    { "0", "Email-2", "EMAIL;TYPE=WORK,INTERNET:", "E-mail 2 - Value,E-mail 2 Address," },
                    { "0", "Business Address","ADR;TYPE=WORK:","Organization 1 - Location,Address 1 - Formatted" },
                    { "1", "Business Address (structured)","ADR;TYPE=WORK:;;","" },
                    { "2", "Business Street","","Address 1 - Street,street," },
                    { "2", "Business City","","Address 1 - City,city," },
                    { "2", "Business State","","Address 1 - Region,state/province,state,province,Business state/province," },
                    { "2", "Business Postal Code","","Address 1 - Postal Code,postal/ZIP code,postal,ZIP code,Business postal/ZIP code," },
                    { "2", "Business Country", "", "Address 1 - Country,Business Country/Region,country/region,country,region,Business country/region," },
                    { "0", "Website", "URL;TYPE=WORK:", "Web Page,Webpage,Homepage,web address,Business web address," },
                    { "0", "Personal Website", "URL:", "Home web address" },
                    { "0", "Home Phone", "TEL;TYPE=HOME;TYPE=VOICE:", "" },
                    { "0", "Home Fax", "TEL;TYPE=FAX,HOME;VALUE=text:", "" },
                    { "0", "Home Address", "ADR;TYPE=HOME:", "" },
                    { "1", "Home Address (structured)", "ADR;TYPE=HOME:;;", "" },
                    { "2", "Home Street", "", "" },
                    { "2", "Home City", "", "" },
                    { "2", "Home State", "", "Home state/province" },
                    { "2", "Home Postal Code", "", "Home postal/ZIP code" },
                    { "2", "Home Country", "", "Home Country/Region" },
                    { "0", "Notes", "Note:", "" }
                    };
                arrayProperty = mPropArray;

            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.IF20");
            }

            try
            {
                // Same 39 rows in the same order as arrayProperty. Only the two EMAIL prefixes
                // differ: these separate TYPE and INTERNET with ";" and the first one has no pref.
                string[,] mPropArrayIC = new string[39, 4] {
                    { "0", "<empty>", "", "" },
                    { "1", "Name (structured)", "N:", "" },
                    { "2", "Last Name", "", "Family Name" },
                    { "2", "First Name", "", "Given Name" },
                    { "2", "Middle Name", "", "" },
                    { "2", "Title", "", "" },
                    { "2", "Suffix", "", "Name Suffix" },
                    { "0", "Full Name", "FN:", "Name,Full Name" },
                    { "0", "Nickname", "NICKNAME:", "" },
                    { "0", "Birthday", "BDAY;VALUE=text:", "" },
                    { "0", "Gender", "GENDER:", "" },
                    { "1", "Company (structured)", "ORG:", "" },
                    { "2", "Company", "", "Organization,Organization 1 - Name" },
                    { "2", "Department", "", "Organization 1 - Department" },
                    { "0", "Job Title", "TITLE:", "Organization 1 - Title,Occupation" },
                    { "0", "Business Phone", "TEL;TYPE=WORK;TYPE=VOICE:", "Phone," },
                    { "0", "Business Fax", "TEL;TYPE=FAX,WORK;VALUE=text:", "Fax" },
                    { "0", "Mobile Phone", "TEL;TYPE=CELL;TYPE=VOICE:", "Mobile,Business mobile," },
                    { "0", "Email", "EMAIL;TYPE=HOME;INTERNET:", "E-mail 1 - Value,E-mail Address,E-mail,Business e-mail," },
                    { "0", "Email-2", "EMAIL;TYPE=WORK;INTERNET:", "E-mail 2 - Value,E-mail 2 Address," },
                    { "0", "Business Address","ADR;TYPE=WORK:","Organization 1 - Location,Address 1 - Formatted" },
                    { "1", "Business Address (structured)","ADR;TYPE=WORK:;;","" },
                    { "2", "Business Street","","Address 1 - Street,street," },
                    { "2", "Business City","","Address 1 - City,city," },
                    { "2", "Business State","","Address 1 - Region,state/province,state,province,Business state/province," },
                    { "2", "Business Postal Code","","Address 1 - Postal Code,postal/ZIP code,postal,ZIP code,Business postal/ZIP code," },
                    { "2", "Business Country", "", "Address 1 - Country,Business Country/Region,country/region,country,region,Business country/region," },
                    { "0", "Website", "URL;TYPE=WORK:", "Web Page,Webpage,Homepage,web address,Business web address," },
                    { "0", "Personal Website", "URL:", "Home web address" },
                    { "0", "Home Phone", "TEL;TYPE=HOME;TYPE=VOICE:", "" },
                    { "0", "Home Fax", "TEL;TYPE=FAX,HOME;VALUE=text:", "" },
                    { "0", "Home Address", "ADR;TYPE=HOME:", "" },
                    { "1", "Home Address (structured)", "ADR;TYPE=HOME:;;", "" },
                    { "2", "Home Street", "", "" },
                    { "2", "Home City", "", "" },
                    { "2", "Home State", "", "Home state/province" },
                    { "2", "Home Postal Code", "", "Home postal/ZIP code" },
                    { "2", "Home Country", "", "Home Country/Region" },
                    { "0", "Notes", "Note:", "" }
                    };
                arrayPropertyIC = mPropArrayIC;

            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.IF20");
            }

            try
            {
                // Clears the custom field list held in Constants and disables its controls. No
                // custom fields are exported until the user checks the box and adds some.
                Constants.AddFieldList.Clear();
                AddFieldText.Enabled = false;
                AddFieldButton.Enabled = false;
                AddFieldCheck.State = NSCellStateValue.Off;
                AddFieldCheck.Enabled = false;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.IF20021");
            }

            try
            {
                // Turns manual mapping on and calls the radio handler directly, so iColFlag and
                // the add-field controls match the radio. vCardTypeFlag 1 goes with vCardRadio1,
                // which makes ConvertCSVVCFIC the default converter.
                Tab3ContactRadio.State = NSCellStateValue.On;
                Tab3ContactRadioClick(this);
                vCardRadio1.State = NSCellStateValue.On;
                vCardRadio2.State = NSCellStateValue.Off;
                vCardTypeFlag = 1;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.IF2001");
            }

        }
        /// <summary>
        /// Creates the tab 2 tree root before any scan can run and binds Tab2Table to a data source
        /// and delegate built over that root. The root is created once per view load;
        /// FillDataforTab2 and BackButtonClick later clear its NodeList but keep the same object.
        /// </summary>
        public override void ViewDidLoad()
        {
            try
            {
                nodeTree = new Node("Root", "Root", "Root", 101, 0, 0, 0, 0);
                nodeTreeRoot = nodeTree;
                // The root has no parent. ShowAllNodes uses a null Parent to recognise the root.
                nodeTree.Parent = null;
                nodeTree.State = 2;
                base.ViewDidLoad();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.VDL01");
            }

            try
            {
                Tab2DataSourceObj = new Tab2TableDataSource(nodeTree);
                Tab2Table.DataSource = Tab2DataSourceObj;
                Tab2Table.Delegate = new Tab2TableDelegate(Tab2DataSourceObj);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.AFN01");
            }
        }
        public void SetWindowTitle(string strTitle)
        {
            try
            {
                View.Window.Title = strTitle;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.SWT01");
            }
        }
        /// <summary>
        /// Looks the header up in the case-insensitive synonyms table. "e-mail address" returns
        /// "Email", and a header with no entry comes back unchanged with its original case. A null
        /// table throws inside the try; the error is logged and the input is also returned
        /// unchanged.
        /// </summary>
        string NormalizeInput(string input, Dictionary<string, string> synonyms)
        {
            try
            {
                // Try to find a matching synonym in the dictionary (case-insensitive)
                if (synonyms.TryGetValue(input, out string normalizedInput))
                {
                    return normalizedInput;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.NI001");
            }

            // If no synonym is found, return the original input (keeping its case)
            return input;
        }

        /// <summary>
        /// Normalizes and lowercases the header, then prefers options that contain it, taking the
        /// shortest; OrderBy keeps list order among equal lengths. For example, "Zip" becomes
        /// "postal code"; "Business Postal Code" (20 characters) and "Home Postal Code" (16) both
        /// contain it, so "Home Postal Code" wins. An empty header is contained in every option, so
        /// the first five-letter name, "Title", is returned. Only when no option contains the
        /// header is edit distance used.
        /// </summary>
        string FindBestMatch(string input, List<string> options, Dictionary<string, string> synonyms)
        {
            try
            {
                input = NormalizeInput(input.Trim(), synonyms).ToLower();

                // List all probable matches
                List<string> probableMatches = options
                    .Where(o => o.ToLower().Contains(input))
                    .ToList();

                if (probableMatches.Any())
                {
                    // Among the matches, find the smallest one
                    return probableMatches
                        .OrderBy(o => o.Length)
                        .First();
                }
                else
                {
                    // If no probable matches found, return the closest match based on Levenshtein distance
                    return options
                        .OrderBy(option => LevenshteinDistance(input, option.ToLower()))
                        .First();
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.FBM001");
                return input;
            }
        }
        /// <summary>
        /// Edit distance. d[i,j] holds the fewest single-character inserts, deletes or
        /// substitutions that turn the first i characters of s into the first j characters of t. It
        /// is filled row by row from the borders d[i,0] = i and d[0,j] = j; for example "kitten" to
        /// "sitting" gives 3. Characters are compared by exact value, so callers lowercase both
        /// sides. An exception is logged and returns 0, which would rank that option first in
        /// FindBestMatch.
        /// </summary>
        static int LevenshteinDistance(string s, string t)
        {
            try
            {
                int m = s.Length;
                int n = t.Length;

                int[,] d = new int[m + 1, n + 1];

                // An empty string on either side needs exactly as many edits as the other string
                // has characters, so the table is not filled.
                if (m == 0)
                {
                    return n;
                }

                if (n == 0)
                {
                    return m;
                }

                for (int i = 0; i <= m; i++)
                {
                    d[i, 0] = i;
                }

                for (int j = 0; j <= n; j++)
                {
                    d[0, j] = j;
                }

                for (int i = 1; i <= m; i++)
                {
                    for (int j = 1; j <= n; j++)
                    {
                        // Substitution costs 0 when the two characters already match. The cell
                        // takes the cheapest of deleting from s, inserting into s, or
                        // substituting.
                        int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                        d[i, j] = Math.Min(
                            Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                            d[i - 1, j - 1] + cost);
                    }
                }

                return d[m, n];
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.LSD001");
                return 0;
            }
        }
        /// <summary>
        /// Maps the popup title to an Encoding by the code page written next to each title. An
        /// unmatched title keeps whatever encoding already held, and encoding1 is then copied from
        /// it. The method has no try, so an exception from Encoding.GetEncoding reaches
        /// NextButtonClick's catch, which hides the first progress bar and shows the error instead
        /// of starting the export.
        /// </summary>
        public void GetEncoding()
        {
            if(EncodingPopUp.SelectedItem.Title=="Default")
            {
                encoding = Encoding.Default;
            }
            else if (EncodingPopUp.SelectedItem.Title == "US-ASCII")
            {
                encoding = Encoding.GetEncoding(20127);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode")
            {
                encoding = Encoding.GetEncoding(1200);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode (Big endian)")
            {
                encoding = Encoding.GetEncoding(1201);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode (UTF-32 Big endian)")
            {
                encoding = Encoding.GetEncoding(12001);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode (UTF-8)")
            {
                encoding = Encoding.GetEncoding(65001);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode (UTF-7)")
            {
                encoding = Encoding.GetEncoding(65000);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Unicode (UTF-32)")
            {
                encoding = Encoding.GetEncoding(12000);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Cyrillic (DOS)")
            {
                encoding = Encoding.GetEncoding(866);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Cyrillic (Windows)")
            {
                encoding = Encoding.GetEncoding(1251);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Cyrillic (Mac)")
            {
                encoding = Encoding.GetEncoding(10007);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Cyrillic Russian)")
            {
                encoding = Encoding.GetEncoding(20880);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Cyrillic Serbian-Bulgarian)")
            {
                encoding = Encoding.GetEncoding(21025);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Central European (Windows)")
            {
                encoding = Encoding.GetEncoding(1250);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Western European (Windows)")
            {
                encoding = Encoding.GetEncoding(1252);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (US-Canada)")
            {
                encoding = Encoding.GetEncoding(37);
            }
            else if (EncodingPopUp.SelectedItem.Title == "OEM United States")
            {
                encoding = Encoding.GetEncoding(437);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (International)")
            {
                encoding = Encoding.GetEncoding(500);
            }
            else if (EncodingPopUp.SelectedItem.Title == "Japanese (Shift-JIS)")
            {
                encoding = Encoding.GetEncoding(932);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (US-Canada-Euro)")
            {
                encoding = Encoding.GetEncoding(1140);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Germany-Euro)")
            {
                encoding = Encoding.GetEncoding(1141);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Denmark-Norway-Euro)")
            {
                encoding = Encoding.GetEncoding(1142);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Finland-Sweden-Euro)")
            {
                encoding = Encoding.GetEncoding(1143);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Italy-Euro)")
            {
                encoding = Encoding.GetEncoding(1144);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Spain-Euro)")
            {
                encoding = Encoding.GetEncoding(1145);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (UK-Euro)")
            {
                encoding = Encoding.GetEncoding(1146);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (France-Euro)")
            {
                encoding = Encoding.GetEncoding(1147);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (International-Euro)")
            {
                encoding = Encoding.GetEncoding(1148);
            }
            else if (EncodingPopUp.SelectedItem.Title == "IBM EBCDIC (Icelandic-Euro)")
            {
                encoding = Encoding.GetEncoding(1149);
            }
            encoding1 = encoding;
        }

        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
            }
        }
        /// <summary>
        /// Returns true when any listed path contains fileName as a substring, not only when it is
        /// equal. For example, with "/x/d/a.csv" listed, "/d/a.csv" counts as already added and is
        /// not added again. An empty list returns false.
        /// </summary>
        public bool FindFileInInputList(string fileName)
        {
            try
            {
                bool fileAdded = true;
                if (inputList.Count == 0)
                {
                    fileAdded = false;
                }
                else if (inputList.Find(x => x.Contains(fileName)) == null)
                {
                    fileAdded = false;
                }
                return fileAdded;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.FFIIL01");
                return false;
            }
        }
        /// <summary>
        /// Exact-match counterpart of FindFileInInputList, over inputListFin.
        /// </summary>
        public bool FindFileInInputListFin(string fileName)
        {
            try
            {
                bool fileAdded = true;
                if (inputListFin.Count == 0)
                {
                    fileAdded = false;
                }
                else if (inputListFin.Find(x => x == fileName) == null)
                {
                    fileAdded = false;
                }
                return fileAdded;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.FFIILF01");
                return false;
            }
        }

        /// <summary>
        /// Shown by the scan worker when FillDataforTab2 returns 1.
        /// </summary>
        public void ShowAlert()
        {
            var alert1 = new NSAlert
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed (NSImageName.Caution),
                MessageText = "Ctitical error in initializing page 2 data."
            };
            alert1.RunModal();
        }

        /// <summary>
        /// Shown by the scan worker when FillDataforTab2 returns 2, meaning no CSV file was found
        /// in any input.
        /// </summary>
        public void ShowAlertNoValidInput()
        {
            string strAlert = "No valid " +
                                            Constants.FILEEXT +
                                            " file found.";
            var alert1 = new NSAlert
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed (NSImageName.Caution),
                MessageText = strAlert
            };
            alert1.RunModal();
        }
        /// <summary>
        /// Runs FillDataforTab2 on a BackgroundWorker thread, then queues main-thread work in
        /// order: stop the spinner, enable Next only when the result is 0, and post the completed
        /// or aborted message. Result 1 shows the initialisation alert and result 2 the no-file
        /// alert; both return with Next still disabled, as NextButtonClick left it. An exception
        /// from the scan still stops the spinner and posts the status.
        /// </summary>
        void bkThreadTab1Next_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                int iRetVal;

                iRetVal = FillDataforTab2();
                if (iRetVal == 1)
                {
                    BeginInvokeOnMainThread(() =>
                    {
                        ShowAlert();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2StopBusyCursor();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2UIStatusUpdatePostCSVScan();
                    });
                    return;
                }
                else if (iRetVal == 2)
                {
                    BeginInvokeOnMainThread(() =>
                    {
                        ShowAlertNoValidInput();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2StopBusyCursor();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab2UIStatusUpdatePostCSVScan();
                    });
                    return;
                }

                BeginInvokeOnMainThread(() =>
                {
                    Tab2StopBusyCursor();
                });
                BeginInvokeOnMainThread(() =>
                {
                    EnableNextButton();
                });
                BeginInvokeOnMainThread(() =>
                {
                    Tab2UIStatusUpdatePostCSVScan();
                });
            }
            catch (Exception ex)
            {
                BeginInvokeOnMainThread(() =>
                {
                    Tab2StopBusyCursor();
                });
                BeginInvokeOnMainThread(() =>
                {
                    Tab2UIStatusUpdatePostCSVScan();
                });
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.bkThreadTab1Next_DoWork func");
            }
        }
        public void EnableNextButton()
        {
            try
            {
                NextButton.Enabled = true;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.EnableNextButton func");
            }
        }
        public bool GetRawFileEncoding()
        {
            Encoding vEncoding = ViewController.GetFileEncoding(inputListFin[0]);
            return true;
        }
        /// <summary>
        /// Reads up to five leading bytes and checks for a byte order mark. EF BB BF gives UTF-8,
        /// FE FF big-endian UTF-16, 00 00 FE FF big-endian UTF-32, and 2B 2F 76 UTF-7. Any other
        /// start, or an I/O error, keeps Encoding.Default. The little-endian FF FE forms are not
        /// checked, so such files also get the default.
        /// </summary>
        public static Encoding GetFileEncoding(string srcFile)
        {
            // *** Use Default of Encoding.Default (Ansi CodePage)
            Encoding enc = Encoding.Default;

            // *** Detect byte order mark if any - otherwise assume default
            try
            {
                byte[] buffer = new byte[5];
                FileStream file = new FileStream(srcFile, FileMode.Open);
                file.Read(buffer, 0, 5);
                file.Close();
                if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
                    enc = Encoding.UTF8;
                else if (buffer[0] == 0xfe && buffer[1] == 0xff)
                    enc = Encoding.BigEndianUnicode;
                else if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
                    enc = new UTF32Encoding(true, true);
                else if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
                    enc = Encoding.UTF7;
            }
            catch { }

            return enc;
        }
        /// <summary>
        /// Reads only the header line and the first data row of the first selected file (columne
        /// true limits ReadCsv to two lines). It then fills tab 3 with one row per column, pairing
        /// the header with FindBestMatch's guess. It returns false without rebinding the table when
        /// the file cannot be read or yields no rows; the old table object's list has already been
        /// cleared by then.
        /// </summary>
        public bool getColums()
        {
            string filepath = "";
            try
            {
                Tab3DataSourceObj.Tab3TableList.Clear();
                dataTable = ReadCsv(inputListFin[0], false, true);
                if (dataTable == null)
                {
                    return false;
                }

                if (dataTable.Rows.Count == 0)
                {
                    return false;
                }
                // A new data source replaces the old one, and the table and a new delegate are
                // bound to it, so tab 3 shows only this file's columns.
                Tab3DataSourceObj = new Tab3TableDataSource();
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    string bestMatch = FindBestMatch(dataTable.Columns[i].ColumnName, vcardFieldList, synonyms);
                    Tab3DataSourceObj.Tab3TableList.Add(new Tab3Table(dataTable.Columns[i].ColumnName, bestMatch, ""));
                }

                Tab3Table.DataSource = Tab3DataSourceObj;
                Tab3Table.Delegate = new Tab3TableDelegate(Tab3DataSourceObj);
                Tab3Table.ReloadData();
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                return true;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.GC.01");
                if (File.Exists(filepath))
                {
                    File.Delete(filepath);
                }
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the tab 2 tree from inputList. A plain file becomes a direct child of the root.
        /// A "_D" folder becomes a child node whose subtree mirrors every non-empty *.csv file
        /// beneath it, with intermediate folder nodes created as needed. Folder nodes take ids from
        /// a counter starting at 102 and record their parent's id. Returns 0 when at least one CSV
        /// node was added, 2 when none was, and 1 when a relative path cannot be computed or the
        /// scan throws.
        /// </summary>
        public int FillDataforTab2()
        {
            try
            {
                // Clearing the root's children makes a repeated scan start from an empty tree
                // while the outline keeps the same root object.
                nodeTree.NodeList.Clear();
                nodeTree.State = 2;
                iTotCSVFilesCount = 0;
                long _id = 102;
                long superPid = 101;
                long pid = 0;
                foreach (string filter in inputList)
                {
                    
                    if (Tab2StopFlag == 1)
                    {
                        break;
                    }
                    // Tab1AddFolderClick appends "_D" to folder paths. Removing the last two
                    // characters recovers the real folder, so "/Users/me/Data_D" becomes
                    // "/Users/me/Data".
                    if (filter.EndsWith("_D", StringComparison.Ordinal))
                    {
                        int lenth = filter.Length;
                        string filename = filter.Remove(lenth - 2);
                        int iIndex = -1;
                        // filenamepath is the folder's parent, for example "/Users/me" for
                        // "/Users/me/Data". It is stored as the root of every file node under this
                        // folder, so the export later recreates "Data/..." under the destination.
                        iIndex = filename.LastIndexOf("/");
                        string filenamepath = "";
                        if (iIndex != -1)
                        {
                            filenamepath = filename.Substring(0, iIndex);
                        }

                        string strExt = "*.csv";
                        // Enumeration is lazy and recursive. An error while advancing it happens
                        // in the foreach header, outside the per-file try, so it ends the whole
                        // scan through the outer catch with result 1.
                        IEnumerable<string> files = Directory.EnumerateFiles(filename, strExt, SearchOption.AllDirectories);

                        Node nn = new Node(filename, filename, "", _id, superPid, 1, 0, 0)
                        {
                            State = 2,
                            Parent = nodeTree
                        };
                        nodeTree.NodeList.Add(nn);
                        pid = _id;
                        _id++;
                        long curPid = pid;
                        // Folders that FindNode does not find are attached under this folder's own
                        // node, starting from lastNode.
                        Node lastNode = nn;

                        foreach (string _file in files)
                        {
                            try
                            {
                                if (Tab2StopFlag == 1)
                                {
                                    break;
                                }

                                // Repeats the extension filter ignoring case. LastIndexOf accepts
                                // ".csv" anywhere in the path, not only at the end.
                                if (_file.LastIndexOf(".csv", StringComparison.CurrentCultureIgnoreCase) == -1)
                                {
                                    continue;
                                }

                                FileInfo iFile = new FileInfo(_file);
                                // Zero-length files are left out and get no node, so they are
                                // neither shown nor counted.
                                if (iFile.Length <= 0)
                                {
                                    continue;
                                }
                                Node nodeDir = nodeTree;
                                int ilevel = 0;

                                // FindNode searches the tree for the file's folders by name,
                                // starting at the root. It returns 1 with nodeDir set to the
                                // deepest folder found, and ilevel tells how many leading folders
                                // matched.
                                int iret = FindNode(ref nodeDir, filename, _file, ref ilevel);
                                Node nodeNow = nn;
                                // arr1 is the path below the scanned folder, split on "/" and
                                // ending with the file name. For example,
                                // "/Users/me/Data/sub/deeper/c.csv" gives
                                // ["sub","deeper","c.csv"].
                                string[] arr1 = getSubDirInfo(filename, _file);

                                if (arr1 == null)
                                {
                                    return 1;
                                }

                                // Found branch: only the folders after the first ilevel are
                                // created, under the node FindNode returned. If "sub" already
                                // exists and arr1 is ["sub","deeper","c.csv"], ilevel is 1 and a
                                // single "deeper" node is added beneath "sub".
                                if (iret == 1)
                                {
                                    pid = curPid;
                                    nodeNow = nodeDir;
                                    for (int i = ilevel; i < (arr1.Length - 1); i++)
                                    {
                                        nodeDir = new Node(arr1[i], arr1[i], "", _id, pid, 1, 0, 0);
                                        nodeDir.State = 2;
                                        nodeDir.Parent = nodeNow;
                                        nodeNow.NodeList.Add(nodeDir);
                                        pid = _id;
                                        _id++;
                                        nodeNow = nodeDir;
                                    }
                                }
                                else
                                {
                                    // Not-found branch: every folder segment becomes a new node,
                                    // starting under the scanned folder's node. The loop stops at
                                    // the segment equal to the file name, so a file that sits
                                    // directly in the scanned folder adds no folder nodes.
                                    pid = curPid;
                                    nodeNow = lastNode;
                                    foreach (string dir in arr1)
                                    {
                                        if (dir == iFile.Name)
                                        {
                                            break;
                                        }
                                        nodeDir = new Node(dir, dir, "", _id, pid, 1, 0, 0);
                                        nodeDir.State = 2;
                                        nodeDir.Parent = nodeNow;
                                        nodeNow.NodeList.Add(nodeDir);
                                        pid = _id;
                                        _id++;
                                        nodeNow = nodeDir;
                                    }
                                }
                            
                                // The file node carries the absolute path, which GetSelectedItems
                                // copies into inputListFin, and the scanned folder's parent as its
                                // root.
                                Node nn1 = new Node(iFile.Name, _file, filenamepath, _id, pid, 2, 0, 0);
                                iTotCSVFilesCount++;
                                nn1.State = 2;
                                nn1.Parent = nodeNow;
                                nodeNow.NodeList.Add(nn1);

                                // Queues a full outline reload on the main thread after each file
                                // is added, so the tree grows on screen during the scan.
                                BeginInvokeOnMainThread(() =>
                                {
                                    RefreshTab2();
                                });
                            }
                            catch (Exception ex)
                            {
                                string strExp = $"{ex} exception caught";
                                Log.WriteErrorLog(" " + strExp + " in VC.FillDataforTab2-8 func");
                            }
                        }
                        
                    }
                    else
                    {

                        // A directly added file hangs off the root with "file" as its root. The
                        // export worker checks for that value and writes the output straight into
                        // the run folder.
                        Node nn = new Node(filter, filter, "file", _id, superPid, 2, 0, 0)
                        {
                            State = 2,
                            Parent = nodeTree
                        };
                        iTotCSVFilesCount++;
                        nodeTree.NodeList.Add(nn);
                       
                        BeginInvokeOnMainThread(() =>
                        {
                            RefreshTab2();
                        });
                    }

                }
                // Nonzero iTotCSVFilesCount means success even when Tab2StopFlag cut the scan
                // short.
                if (iTotCSVFilesCount > 0)
                {
                    return 0;
                }
                else
                {
                    return 2;
                }
   
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.FillDataforTab2-6 func");
                return 1;
            }
        }
        /// <summary>
        /// Removes the root and the "/" after it from the file path and splits the rest on "/".
        /// Root "/a/Data" and file "/a/Data/x/c.csv" give ["x","c.csv"]. A path shorter than the
        /// root plus one character makes Remove throw; the error is logged and null is returned,
        /// which FillDataforTab2 turns into result 1.
        /// </summary>
        public string[] getSubDirInfo(string root, string file)
        {
            try
            {
                int lenth = root.Length;
                string[] info = file.Remove(0, lenth + 1).Split('/');
                return info;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.getSubDirInfo func");
                return null;
            }
        }
        /// <summary>
        /// Runs on the main thread after the scan. The message depends on whether Tab2StopFlag
        /// ended the scan, and tab 2's Stop button is disabled in both cases until BackButtonClick
        /// enables it again.
        /// </summary>
        public void Tab2UIStatusUpdatePostCSVScan()
        {
            try
            {
                if (Tab2StopFlag == 1)
                {
                    Tab2WaitMessage2.StringValue = Constants.FILEEXT + " files scanning is aborted";
                }
                else
                {
                    Tab2WaitMessage2.StringValue = Constants.FILEEXT + " files scanning is complete";
                }
                Tab2StopButton.Enabled = false;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab2UIStatusUpdatePostCSVScan func");
            }
        }
        public void Tab2ScanInProgressStatusUpdate()
        {
            try
            {
                Tab2WaitMessage.StringValue = Tab2StatusUpdateStr;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }
        /// <summary>
        /// Main-thread half of the per-contact status. The converters set Tab4ItemNameStr and
        /// iTotContactConvertedPerFile on the worker thread and queue this method to show them.
        /// </summary>
        public void Tab4ItemStatusUpdate()
        {
            try
            {
                Tab4StatusText3.StringValue = Tab4ItemNameStr;
                Tab4ItemCountStatusText.StringValue = iTotContactConvertedPerFile.ToString();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }
        /// <summary>
        /// Shows the file path and "n/total" strings that the export worker prepared before queuing
        /// this call.
        /// </summary>
        public void Tab4FileStatusUpdate()
        {
            try
            {
                Tab4StatusText.StringValue = Tab4FileStatusUpdateStr;
                Tab4FileCountStatusText.StringValue = Tab4FilesCountStatusUpdateStr;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab2ScanInProgressStatusUpdate func");
            }
        }
        /// <summary>
        /// Reloads the outline, then expands the root and each node in its leaf collection one
        /// level deep; false means their children are not expanded recursively.
        /// </summary>
        public void RefreshTab2()
        {
            try
            {
                Tab2OutlineView.ReloadData();
                Tab2OutlineView.ExpandItem(nodeTree, false);
                if (nodeTree.HasChildren)
                {
                    foreach (Node n in nodeTree.leaf)
                    {
                        Tab2OutlineView.ExpandItem(n, false);
                    }
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.RefreshTab2 func");
            }
        }
        public void ShowAllNodes(Node node)
        {
            try
            {
                if (node.HasChildren && (node.Parent!=null))
                {
                    foreach (Node n in node.leaf)
                    {
                        ShowAllNodes(n);
                    }
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.ShowAllNodes func");
            }
        }
        /// <summary>
        /// Splits the path below root into folder names and looks each one up with searchFolder,
        /// starting each search from the node found for the previous name. The last element, the
        /// file name, is not searched, and the first miss stops the walk. foundLevel counts the
        /// hits and node ends on the deepest hit. Returns 1 when at least the first folder was
        /// found, otherwise 0 with node left null. Because searchFolder recurses, a later folder
        /// may be found below any descendant of the previous one.
        /// </summary>
        public int FindNode(ref Node node, string root, string folder, ref int foundLevel)
        {
            try
            {
                int lenth = root.Length;
                string[] arr = folder.Remove(0, lenth + 1).Split('/');
                int szarr = arr.Length;
                int found = 0;
                int ilevel = 0;
                foundLevel = 0;
                Node tempNode = null;
                for (int i = 0; i < szarr - 1; i++)
                {
                    found = 0;
                    node = searchFolder(node, arr[i], ref found);
                    if (node == null)
                    {
                        found = 0;
                        break;
                    }
                    else
                    {
                        tempNode = node;
                    }
                    foundLevel++;
                    ilevel++;
                }
                if (foundLevel > 0)
                {
                    node = tempNode;
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.FindNode func");
                return 0;
            }
        }
        /// <summary>
        /// Depth-first, pre-order search by Name that returns the first node named folder,
        /// including node itself, and sets found to 1. found must be 0 on entry, because the child
        /// loop returns as soon as it reads 1; a leftover 1 would make it return the first child's
        /// result even when that result is null.
        /// </summary>
        public Node searchFolder(Node node, string folder, ref int found)
        {
            try
            {
                if (node == null)
                {
                    return null;
                }
                if (node.Name == folder)
                {
                    found = 1;
                    return node;
                }
                else
                {
                    if (node.HasChildren)
                    {
                        foreach (Node n in node.leaf)
                        {
                            Node temp = searchFolder(n, folder, ref found);
                            if (found == 1)
                            {
                                return temp;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.searchFolder func");
                return null;
            }
        }
        /// <summary>
        /// Recursively appends every node with State 2 and itemFlag 2 to inputListFin, and its root
        /// to inputListFinRoot, in tree order. A node with children and State 1 is skipped together
        /// with its subtree; leaves are checked one by one. The root stops early when its State is
        /// 1, or when it is 2 and has no children. The method only appends, so callers clear both
        /// lists first.
        /// </summary>
        public void GetSelectedItems(Node node)
        {
            try
            {
                if (node.Name == "Root")
                {
                    if (node.State == 1)
                    {
                        return;
                    }
                    if ((node.State == 2) && (!node.HasChildren))
                    {
                        return;
                    }
                }
                else
                {
                    if (node.HasChildren)
                    {
                        if (node.State == 1)
                        {
                            return;
                        }
                        if ((node.State == 2) && (node.itemFlag == 2))
                        {
                            inputListFin.Add(node.FullName);
                            inputListFinRoot.Add(node.root);
                        }
                    }
                    else
                    {
                        if ((node.State == 2) && (node.itemFlag == 2))
                        {
                            inputListFin.Add(node.FullName);
                            inputListFinRoot.Add(node.root);
                        }
                        return;
                    }
                }
                foreach (Node n in node.leaf)
                {
                    GetSelectedItems(n);
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.GetSelectedItems func");
            }
        }
        /// <summary>
        /// Rebuilds tab 4's table from the five parallel per-file lists and scrolls to the newest
        /// row. Until any converted count exists it shows one row for the first file. After that it
        /// shows iFileCountForDispaly rows and skips any index at which one of the lists is still
        /// too short, since the worker fills them from another thread. Remove(0,1) drops the
        /// leading "/" of each path for display.
        /// </summary>
        public void UpdateExportStatus()
        {
            try
            {
                Tab4DataSourceObj.Tab4TableList.Clear();
                if (CurConvertedContactsCountList.Count == 0)
                {
                    Tab4DataSourceObj.Tab4TableList.Add(
                    new Tab4Table(inputListFin[0].Remove(0,1), TotContactsCountList[0].ToString(), "0", "0", ExportedStatusList[0]));
                }
                else
                {
                    for (int iLoop = 0; iLoop < iFileCountForDispaly; iLoop++)
                    {
                        if ((inputListFin.Count >= iLoop + 1)
                        && (TotContactsCountList.Count >= iLoop + 1)
                        && (CurConvertedContactsCountList.Count >= iLoop + 1)
                        && (FailedContactsCountList.Count >= iLoop + 1)
                        && (ExportedStatusList.Count >= iLoop + 1))
                        {
                            Tab4DataSourceObj.Tab4TableList.Add(
                            new Tab4Table(inputListFin[iLoop].Remove(0,1), TotContactsCountList[iLoop].ToString(), CurConvertedContactsCountList[iLoop].ToString(),
                            
                            FailedContactsCountList[iLoop].ToString(), ExportedStatusList[iLoop]));
                        }
                    }
                }
                Tab4Table.DataSource = Tab4DataSourceObj;
                Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
                Tab4Table.ReloadData();
                Tab4Table.ScrollRowToVisible(iFileCountForDispaly - 1);
                // Tab4FileCount shows the number of files finished, not the number started.
                Tab4FileCount.DoubleValue = iCurCSVFilesCount;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in UpdateExportStatus func");
            }
        }
        /// <summary>
        /// Adds one contact's share of the bar to the running total. With 4 files, ProgressValue is
        /// 25; a file with 49 contacts then adds 25/49, about 0.51, per call, and moves the bar by
        /// 25 in all.
        /// </summary>
        public void UpdateProgressBar(double dContactProgress)
        {
            try
            {
                Progress += dContactProgress;
                Tab4ProgressBar.DoubleValue = Progress;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in UpdateProgressBar func");
            }
        }
        /// <summary>
        /// Shows IntermediateProgress, which the worker raises by one file's share before
        /// converting it. This replaces whatever per-contact total the bar showed until the next
        /// UpdateProgressBar call.
        /// </summary>
        public void UpdateIntermediateProgressBar()
        {
            try
            {
                Tab4ProgressBar.DoubleValue = IntermediateProgress;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in UpdateIntermediateProgressBar func");
            }
        }
        /// <summary>
        /// Same effect as UpdateIntermediateProgressBar; this is the one the export worker queues.
        /// </summary>
        public void UpdateIntermediateProgressBarLevel2()
        {
            try
            {
                Tab4ProgressBar.DoubleValue = IntermediateProgress;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in UpdateIntermediateProgressBar func");
            }
        }
 
        /// <summary>
        /// Shows strExpString in a critical alert. Like every NSAlert here it has to run on the
        /// main thread.
        /// </summary>
        public void OnExceptionRaisedInThread()
        {
            var alert2 = new NSAlert
            {
                AlertStyle = NSAlertStyle.Critical,
                Icon = NSImage.ImageNamed (NSImageName.Caution),
                MessageText = strExpString
            };
            alert2.RunModal();
        }


        /// <summary>
        /// Main-thread end of an export. It shows the close button again, turns Stop into "Show
        /// Report", fills the bar and shows an aborted or completed alert according to StopFlag. In
        /// demo mode a second alert about the five-contact limit follows. The first button, "Ok"
        /// (1000), opens SavingLog.txt from the Desktop log folder; either way the run folder is
        /// opened afterwards.
        /// </summary>
        public void OnExportComplete()
        {
            try
            {
                ShowXButton();
                BackButton.Enabled = true;
                StopButton.Title = "Show Report";
                Tab4ProgressBar.DoubleValue = 100;
                NSAlert alertme;
                if (StopFlag)
                {
                    alertme = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = Constants.FILEEXT + " file conversion aborted. Please check destination folder " +
                         strDestFilePath,
                        Icon = NSImage.ImageNamed (NSImageName.Caution),
                        MessageText = "Conversion Aborted"
                    };
                }
                else
                {
                    alertme = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = Constants.FILEEXT + " file conversion completed successfully. Please check destination folder " +
                         strDestFilePath,
                        Icon = NSImage.ImageNamed (NSImageName.Info),
                        MessageText = "Conversion Complete"
                    };
                }
                alertme.AddButton("Ok");
                alertme.AddButton("Cancel");
                nint returnValue = alertme.RunModal();
                if (strProductType == "1")
                {
                    var alert2 = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "This will convert first 5 contacs in trial edition. Purchase licensed edition for converting all data.",
                        Icon = NSImage.ImageNamed (NSImageName.Info),
                        MessageText = "Trial version"
                    };
                    alert2.RunModal();
                }
                if (returnValue == 1000)
                {
                    string strSToplogPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strSToplogPath = strSToplogPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
                    try
                    {
                        Process.Start(strSToplogPath);
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in OEC01");
                    }

                }
                
                // strDestFilePathForDisplay is the run folder created in NextButtonClick, or the
                // destination root if that folder could not be created.
                Process.Start(strDestFilePathForDisplay);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in OEC02");
            }
        }

        /// <summary>
        /// End path for an export worker whose loop threw. It shows the same controls and prompts
        /// as OnExportComplete with an "Aborted" alert, then also opens strDestFilePathTab3 through
        /// the open command.
        /// </summary>
        public void OnExportCompleteInCaseOfError()
        {
            try
            {
                ShowXButton();
                BackButton.Enabled = true;
                StopButton.Title = "Show Report";
                Tab4ProgressBar.DoubleValue = 100;
               
                var alertme = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = Constants.FILEEXT +" file conversion is not complete due to some error. Please check destination folder " +
                    strDestFilePath,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = "Aborted"
                };
                alertme.AddButton("Ok");
                alertme.AddButton("Cancel");
                nint returnValue = alertme.RunModal();

                if (strProductType == "1")
                {
                    var alert2 = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "This will convert first 5 contacts in trial edition. Purchase licensed edition for converting all data.",
                        Icon = NSImage.ImageNamed (NSImageName.Info),
                        MessageText = "Trial version"
                    };
                    alert2.RunModal();
                }
                if (returnValue == 1000)
                {
                    string strSToplogPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strSToplogPath = strSToplogPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
                    try
                    {
                        Process.Start(strSToplogPath);
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in OECICOE01");
                    }
                   
                }
                Process.Start(strDestFilePathForDisplay);
                Process.Start("open", strDestFilePathTab3);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in OECICOE02");
            }
        }

        public void Tab2ShowBusyCursor()
        {
            Tab2WaitCursor.Hidden = false;
            Tab2WaitCursor.StartAnimation(this);
        }
        /// <summary>
        /// Stops the spinner's animation but leaves it visible.
        /// </summary>
        public void Tab2StopBusyCursor()
        {
            Tab2WaitCursor.StopAnimation(this);
        }
        public void ShowFirstProgressBar()
        {
            FirstProgressBar.Hidden = false;
            FirstProgressBar.StartAnimation(this);
        }
        public void HideFirstProgressBar()
        {
            FirstProgressBar.StopAnimation(this);
            FirstProgressBar.Hidden = true;
        }
        /// <summary>
        /// The close button stays hidden from the start of an export until OnExportComplete or
        /// OnExportCompleteInCaseOfError shows it again.
        /// </summary>
        public void HideXButton()
        {
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
        }
        public void ShowXButton()
        {
            View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = false;
        }
        /// <summary>
        /// Clears per-run state at the start of the export worker. TotContactsCountList and
        /// FailedContactsCountList are not cleared; the worker inserts at each file's index, so
        /// entries from an earlier run move to later positions instead of being removed.
        /// </summary>
        public void ThreadInitializaion()
        {
            iFileCountForDispaly = 0;
            TotOtherCountList.Clear();
            ExportedStatusList.Clear();
            CurConvertedContactsCountList.Clear();
            iCurCSVFilesinFolderCount = 0;
            iTotContactConvertedPerFile = 0;
            iTotContactConvertedOverAll = 0;
            Tab4ItemNameStr = "";
            iTotContactOverAll = 0;
        }
        public void EnableTab4BackButton()
        {
            BackButton.Enabled = true;
            StopButton.Enabled = false;
        }
        /// <summary>
        /// Overload that splits a path on "/". "/a/b" yields ["", "a", "b"], the empty first entry
        /// coming from the leading slash.
        /// </summary>
        public string[] getSubDirInfo(string dir)
        {
            try
            {
                string[] info = dir.Split('/');
                return info;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.GSDI01");
                return null;
            }
        }

        /// <summary>
        /// Export worker started from tab 3. For each path in inputListFin it seeds the per-file
        /// lists at iFileIndex, skips empty files, chooses an output .vcf name that mirrors the
        /// source folder layout under strDestFilePath, runs the converter chosen by vCardTypeFlag,
        /// and logs the status and counts. StopFlag is checked only before each file. UI changes
        /// are queued with BeginInvokeOnMainThread, ending in OnExportComplete, or
        /// OnExportCompleteInCaseOfError if an exception escapes the loop.
        /// </summary>
        void bkThreadTab4Next_DoWork(object sender, DoWorkEventArgs eArgs)
        {
            try
            {
                Log.WriteLog("\n\n");
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("Start Date & Time : " + DateTime.Now.ToString());
                Log.WriteLog("----------------------------------------------");
                Log.WriteLog("\n");
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Thread01");
            }
            try
            {
                Log.WriteLog("Saving Type : vCard");
                Log.WriteLog("\n");
                ThreadInitializaion();
                int iFileIndex = 0;
                BeginInvokeOnMainThread(() =>
                {
                    HideFirstProgressBar();
                });
                IntermediateProgress = 0;
                iCurCSVFilesCount = 0;
                // strDestFilePath is reset from this copy at the start of each file, so no file's
                // path is built on top of the previous one's.
                string strDestFilePathStart = strDestFilePath;
                foreach (string strCSVFileWithPath in inputListFin)
                {
                    if (StopFlag)
                    {
                        break;
                    }
                    string strOutputvCardFile = string.Empty;
                    string strTempFile = string.Empty;
                    strDestFilePath = strDestFilePathStart;

                    // After this increment iFileCountForDispaly equals iFileIndex + 1, the index
                    // at which the converters write their counts.
                    iFileCountForDispaly++;
                    Tab4FilesCountStatusUpdateStr = (iCurCSVFilesCount + 1).ToString() + "/" + iTotCSVFilesCount.ToString();
                    // Insert, not assign: each list gets this file's entry at iFileIndex, so the
                    // lists grow together and UpdateExportStatus finds matching entries.
                    ExportedStatusList.Insert(iFileIndex, "in progress");
                    try
                    {
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateExportStatus();
                        });
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in VC.Thread03");
                    }
                    iCurCSVFilesinFolderCount = 0;//compare with total before increminting 
                    CurConvertedContactsCountList.Insert(iFileIndex, 0);
                    TotContactsCountList.Insert(iFileIndex, 0);
                    int iInter;
                    // TotContactsCountList[iFileIndex] was set to 0 just above, so iInter is 1 at
                    // this point and IntermediateProgressValue equals ProgressValue.
                    if (TotContactsCountList[iFileIndex] <= 0)
                    {
                        iInter = 1;
                    }
                    else
                    {
                        iInter = TotContactsCountList[iFileIndex];
                    }
                    IntermediateProgressValue = ProgressValue / iInter;
                    FailedContactsCountList.Insert(iFileIndex, 0);
                    // Skip empty files
                    try//may be directory
                    {
                        // A zero-length file is marked Skipped and counted neither in
                        // iCurCSVFilesCount nor by a converter. If reading Length throws, the
                        // error is logged and the file is still converted.
                        FileInfo iFile = new FileInfo(strCSVFileWithPath);
                        if (iFile.Length <= 0)
                        {
                            ExportedStatusList[iFileIndex] = "Skipped";
                            iFileIndex++;
                            continue;
                        }
                    }
                    catch(Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in VC.Thread19");
                    }

                    Tab4FilesCountStatusUpdateStr = (iCurCSVFilesCount + 1).ToString() + "/" + iTotCSVFilesCount.ToString();
                    Tab4FileStatusUpdateStr = strCSVFileWithPath;
                    BeginInvokeOnMainThread(() =>
                    {
                        Tab4FileStatusUpdate();
                    });
                    BeginInvokeOnMainThread(() =>
                    {
                        UpdateExportStatus();
                    });
                    IntermediateProgress += IntermediateProgressValue;
                    BeginInvokeOnMainThread(() =>
                    {
                        UpdateIntermediateProgressBarLevel2();
                    });
                    int iIndex = -1;
                    string strDestFile = "";
                    // strDestFile starts as the source file's folder, for example
                    // "/Users/me/Data/sub" for "/Users/me/Data/sub/c.csv".
                    iIndex = strCSVFileWithPath.LastIndexOf("/");
                    if (iIndex != -1)
                    {
                        strDestFile = strCSVFileWithPath.Substring(0, iIndex);
                    }

                    string strDestFileFinal = "";

                    // Folder input: the source folder's path below the scanned folder's parent
                    // becomes a subfolder of the run folder. Root "/Users/me" and folder
                    // "/Users/me/Data/sub" give "Data/sub", so the output is
                    // <run>/Data/sub/Contacts.vcf, or Contacts_<n>.vcf when that name exists,
                    // where n is the number of files already done.
                    if (inputListFinRoot[iFileIndex] != "file")//folder
                    {
                        string strSubFolder = strDestFile.Substring(inputListFinRoot[iFileIndex].Length + 1);
                        strDestFileFinal = strDestFilePath + "/" + strSubFolder;
                        System.IO.Directory.CreateDirectory(strDestFileFinal);
                        strOutputvCardFile = strDestFileFinal + "/" + "Contacts.vcf";
                        if (System.IO.File.Exists(strOutputvCardFile))
                        {
                            strOutputvCardFile = string.Empty;
                            strOutputvCardFile = strDestFileFinal + "/" + "Contacts_" + iCurCSVFilesCount.ToString() + ".vcf";
                        }
                    }
                    else//csv_file
                    {
                        strDestFileFinal = strDestFilePath;
                        // Plain file: the name between the last "/" and the last four characters
                        // (".csv") is kept. For "/a/People.csv", Length is 13 and iIndex is 2, so
                        // Substring(3, 6) gives "People" and the output is <run>/People.vcf, with
                        // _<n> added when that name exists.
                        strDestFile = strCSVFileWithPath.Substring(iIndex + 1,strCSVFileWithPath.Length - iIndex -5);//remove last 4 char
                        strOutputvCardFile = strDestFileFinal + "/" + strDestFile + "." + "vcf";
                        if (System.IO.File.Exists(strOutputvCardFile))
                        {
                            strOutputvCardFile = string.Empty;
                            strOutputvCardFile = strDestFileFinal + "/" + strDestFile + "_" + iCurCSVFilesCount.ToString() + ".vcf";
                        }
                    }


                    // A leftover tmp.csv in the output folder is deleted before the conversion and
                    // again after it.
                    strTempFile = strDestFileFinal + "/" + "tmp.csv";
                    if(File.Exists(strTempFile))
                    {
                        File.Delete(strTempFile);
                    }

                    // Last collision check. iCurCSVFilesinFolderCount was reset to 0 for this
                    // file, so this fallback name is Contacts_0.vcf.
                    if (System.IO.File.Exists(strOutputvCardFile))
                    {
                        strOutputvCardFile = string.Empty;
                        strOutputvCardFile = strDestFileFinal + "/" + "Contacts_" + iCurCSVFilesinFolderCount.ToString() + ".vcf";
                    }
                    iTotContactConvertedPerFile = 0;
                    bool bConverted = false;
                    try
                    {
                        // Only flags 1 and 2 run a converter. Any other value leaves bConverted
                        // false and the file is marked Failed.
                        if(vCardTypeFlag==1)
                        {
                            bConverted = ConvertCSVVCFIC(strCSVFileWithPath, strOutputvCardFile, strTempFile);
                        }
                        else if(vCardTypeFlag == 2)
                        {
                            bConverted = ConvertCSVVCF(strCSVFileWithPath, strOutputvCardFile, strTempFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in VC.Thread19001");
                    }
                    if (File.Exists(strTempFile))
                    {
                        File.Delete(strTempFile);
                    }
                    iCurCSVFilesCount++;
                    iCurCSVFilesinFolderCount++;
                    // When fewer cards were written than there are rows, the difference is
                    // recorded as failed. In demo mode a file with more than five contacts stops
                    // at five by design, so it is not counted: 12 contacts give converted 5 and
                    // failed 0. A demo file with five or fewer contacts, or any file in full mode,
                    // counts every shortfall.
                    if (TotContactsCountList[iFileIndex] > CurConvertedContactsCountList[iFileIndex])
                    {
                        if (strProductType == "1")//Demo
                        {
                            if (TotContactsCountList[iFileIndex] > 5)
                            {
                                if (CurConvertedContactsCountList[iFileIndex] < 5)
                                {
                                    FailedContactsCountList[iFileIndex] = TotContactsCountList[iFileIndex] - CurConvertedContactsCountList[iFileIndex];
                                }
                            }
                            else
                            {
                                FailedContactsCountList[iFileIndex] = TotContactsCountList[iFileIndex] - CurConvertedContactsCountList[iFileIndex];
                            }
                        }
                        else
                        {
                            FailedContactsCountList[iFileIndex] = TotContactsCountList[iFileIndex] - CurConvertedContactsCountList[iFileIndex];
                        }

                    }
                    // A stop request marks the file aborted even if its conversion finished,
                    // because StopFlag may have been set while it ran. Otherwise a false result
                    // means Failed.
                    if (StopFlag)
                    {
                        ExportedStatusList[iFileIndex] = "aborted";
                    }
                    else if (!bConverted)
                    {
                        ExportedStatusList[iFileIndex] = "Failed";
                    }
                    else
                    {
                        ExportedStatusList[iFileIndex] = "Complete";
                    }

                    // The log uses the same index as the count lists. Remove(0,1) drops the
                    // leading "/".
                    Log.WriteLog("File: " + inputListFin[iFileIndex].Remove(0,1));
                    Log.WriteLog("Total contacts count: " + TotContactsCountList[iFileIndex].ToString());
                    Log.WriteLog("Converted contacts Count: " + CurConvertedContactsCountList[iFileIndex].ToString());
                    Log.WriteLog("Failed contacts Count: " + FailedContactsCountList[iFileIndex].ToString());
                    Log.WriteLog("\n");
                    iFileIndex++;
                }
                // Run summary. The file counter's denominator is the scan total, which includes
                // any files skipped for being empty.
                Log.WriteLog("Destination Path :" + strDestFilePath);
                Log.WriteLog("\n");
                Log.WriteLog("Total Files Processed :" + iCurCSVFilesCount.ToString() + "/" + iTotCSVFilesCount.ToString());
                Log.WriteLog("Total Contacts Converted : " + iTotContactConvertedOverAll.ToString() + "/" + iTotContactOverAll.ToString());
                Log.WriteLog("\n");
                if (StopFlag)
                {
                    Log.WriteLog("Conversion aborted.");
                }
                else
                {
                    Log.WriteLog("Conversion completed successfully");
                }
                Log.WriteLog("----------------------------------------------");
                BeginInvokeOnMainThread(() =>
                {
                    UpdateExportStatus();
                });
                BeginInvokeOnMainThread(() =>
                {
                    OnExportComplete();
                });
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Thread78");
                BeginInvokeOnMainThread(() =>
                {
                    OnExportCompleteInCaseOfError();
                });
            }

            return;
        }

        /// <summary>
        /// Converts one file in two passes. The first reads the header and first data row and
        /// builds CSVToVCFList: getProperty's field for each header, the tab 3 choice when iColFlag
        /// is 1, or a guess from a neighbouring "Phone n - Type" or "Website n - Type" column. The
        /// second reads the whole file and writes one vCard 3.0 block per data row from
        /// arrayProperty, then saves all blocks at once. Returns false when the file cannot be
        /// read, has no rows, or its first contact yields no fields.
        /// </summary>
        private bool ConvertCSVVCF(string strSourceFile, string strOutputFile, string strCSVFile)
        {
            try
            {
                // dataTable is shared. The previous table, possibly getColums' two-line table, is
                // disposed before this read.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                    dataTable = null;
                }
                dataTable = ReadCsv(strSourceFile, false, true);

                if (dataTable == null)
                {
                    return false;
                }

                if (dataTable.Rows.Count == 0)
                {
                    return false;
                }
                CSVToVCFList.Clear();
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    // Automatic field for the header. A non-empty ColmList entry at the same index
                    // replaces it when iColFlag is 1.
                    string s1 = getProperty(dataTable.Columns[i].ColumnName);
                    if (iColFlag == 1)
                    {
                        if (i < ColmList.Count && ColmList[i] != null && ColmList[i].Length > 0)
                        {
                            s1 = ColmList[i];
                        }
                    }

                    structCVC stx;
                    stx.col0 = dataTable.Columns[i].ColumnName;
                    // col0 also takes the tab 3 choice, so it may differ from the header text.
                    if (iColFlag == 1)
                    {
                        if (i < ColmList.Count && ColmList[i] != null && ColmList[i].Length > 0)
                        {
                            stx.col0 = ColmList[i];
                        }
                    }
                    stx.col1 = s1;
                    stx.col2 = "select";
                    // An unmapped column from the third onward can take its field from the column
                    // to its left. If this column is "Phone n - Value" and the left one "Phone n -
                    // Type" (n from 1 to 9), the type cell in the first data row decides: "Mobile"
                    // maps it to Mobile Phone, "Work Fax" to Business Fax. Website pairs map
                    // "Blog" to Personal Website, and any other type, only for n = 1, to Website.
                    // With iColFlag 1 the names compared are the ColmList entries.
                    if ((s1 == "") && (dataTable.Rows.Count > 0) && (i > 1))
                    {
                        try
                        {
                            if (dataTable.Rows.Count > 1)
                            {
                                // The type is read only from the first data row, so every row of
                                // the file uses this mapping.
                                string strType = dataTable.Rows[1][i - 1].ToString();
                                for (int iLoop = 1; iLoop < 10; iLoop++)
                                {
                                    string str1 = dataTable.Columns[i].ColumnName;
                                    string str2 = dataTable.Columns[i - 1].ColumnName;
                                    if (iColFlag == 1 && i < ColmList.Count)
                                    {
                                        str1 = ColmList[i];
                                        str2 = ColmList[i - 1];
                                    }
                                    if (str1 == "Phone " + iLoop.ToString() + " - Value")
                                    {
                                        if (str2 == "Phone " + iLoop.ToString() + " - Type")
                                        {
                                            if (string.Equals(strType, "Mobile", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Mobile Phone";
                                            }
                                            if (string.Equals(strType, "Home", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Home Phone";
                                            }
                                            if (string.Equals(strType, "Work", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Business Phone";
                                            }
                                            if (string.Equals(strType, "Home Fax", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Home Fax";
                                            }
                                            if (string.Equals(strType, "Work Fax", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Business Fax";
                                            }
                                        }
                                    }
                                }
                                for (int iLoop = 1; iLoop < 10; iLoop++)
                                {
                                    string str1 = dataTable.Columns[i].ColumnName;
                                    string str2 = dataTable.Columns[i - 1].ColumnName;
                                    if (iColFlag == 1 && i < ColmList.Count)
                                    {
                                        str1 = ColmList[i];
                                        str2 = ColmList[i - 1];
                                    }
                                    if (str1 == "Website " + iLoop.ToString() + " - Value")
                                    {
                                        if (str2 == "Website " + iLoop.ToString() + " - Type")
                                        {
                                            if (string.Equals(strType, "Blog", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Personal Website";
                                            }
                                            else
                                            {
                                                if (iLoop == 1)
                                                {
                                                    stx.col1 = "Website";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string strExp = $"{ex} exception caught";
                            Log.WriteErrorLog(" " + strExp + " in CCSV.01 ");
                        }
                    }
                    // Inserting at i keeps CSVToVCFList aligned with the DataTable columns, which
                    // getProperty(row, key) depends on.
                    CSVToVCFList.Insert(i, stx);
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CCSV.02 ");
            }
            try
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                    dataTable = null;
                }
                // Full read: with multiline and columne both false, ReadCsv parses with the CSV
                // library and handles quoted commas. Row 0 is the header line, so contacts start
                // at iLoop 1.
                dataTable = ReadCsv(strSourceFile, false, false);

                if (dataTable != null)
                {
                    var headerLines = new List<string>();
                    string str1 = "";
                    int iLoop = 1;
                    // The file's total is the row count minus the header line; 51 rows give 50
                    // contacts. dContactProgress splits the file's share of the bar across them,
                    // and Math.Max makes a header-only file use a divisor of 1.
                    TotContactsCountList[iFileCountForDispaly - 1] = dataTable.Rows.Count - 1;
                    double dContactProgress = ProgressValue / Math.Max(1, dataTable.Rows.Count - 1);
                    iTotContactOverAll += dataTable.Rows.Count - 1;
                    while (iLoop < dataTable.Rows.Count)
                    {
                        // The demo license stops each file after five written cards.
                        if (strProductType == "1")//Demo Version
                        {
                            if (iTotContactConvertedPerFile >= 5)
                            {
                                break;
                            }
                        }
                        // headerLines collects every card of the file. Nothing is written to disk
                        // until the loop ends.
                        headerLines.Add("BEGIN:VCARD");
                        headerLines.Add("VERSION:3.0");
                        string sclone = "";
                        string sappend = "";
                        string sFullName = "";
                        // One pass over the property table per row. A "1" row opens a structured
                        // line and stores its prefix in sclone. Each following "2" row appends its
                        // value, with ";" put in front once the joined text is non-empty. The next
                        // row of another kind, or the end of the table, closes the line, and it is
                        // written only if its text has something besides quotes and spaces.
                        for (int p = 0; p < arrayProperty.GetLength(0); p++)
                        {
                            if (arrayProperty[p, 0] != "2")
                            {
                                if (sclone != "")
                                {
                                    if (sappend.Replace("\"", "").Trim() != "")
                                        headerLines.Add(sclone + sappend);
                                    sclone = "";
                                    sappend = "";
                                }
                            }
                            // A "0" row with a prefix becomes one line when its value is non-empty
                            // after each ";" is replaced by a space. GENDER "Unspecified" and BDAY
                            // "0/0/00" are dropped. A Full Name value also updates the tab 4
                            // current-item label.
                            if (arrayProperty[p, 0] == "0")
                            {
                                if (arrayProperty[p, 2] != "")
                                {
                                    str1 = getProperty(dataTable.Rows[iLoop], arrayProperty[p, 1]);
                                    if (str1 != "")
                                    {
                                        str1 = str1.Replace(";", " ").Trim();
                                        if (arrayProperty[p, 1] == "Full Name")
                                        {
                                            sFullName = str1;
                                            Tab4ItemNameStr = sFullName;
                                            BeginInvokeOnMainThread(() =>
                                            {
                                                Tab4ItemStatusUpdate();
                                            });
                                        }
                                        if ((arrayProperty[p, 2] == "GENDER:") && (str1 == "Unspecified"))//sys
                                        {
                                            str1 = "";

                                        }
                                        if ((arrayProperty[p, 2] == "BDAY;VALUE=text:") && (str1 == "0/0/00"))//sys
                                        {
                                            str1 = "";
                                        }
                                        if (str1 != "")
                                        {
                                            headerLines.Add(arrayProperty[p, 2] + str1);
                                        }
                                    }
                                    else
                                    {
                                        // No Full Name value: FN is built from First, Middle and
                                        // Last (rows 3 and 2), with Last falling back to a "Family
                                        // Name" lookup. "John" and "Doe" with no middle name give
                                        // "John  Doe", which the two Replace passes reduce to
                                        // "John Doe". Nothing is written if all three are empty.
                                        if (arrayProperty[p, 1] == "Full Name")
                                        {
                                            str1 = getProperty(dataTable.Rows[iLoop], arrayProperty[2, 1]);
                                            if (str1 == "")
                                            {
                                                str1 = getProperty(dataTable.Rows[iLoop], "Family Name");
                                            }
                                            str1 = getProperty(dataTable.Rows[iLoop], arrayProperty[3, 1]) + " " + getProperty(dataTable.Rows[iLoop], "Middle Name") + " " + str1;
                                            str1 = str1.Trim();
                                            if (str1 != "")
                                            {
                                                str1 = str1.Replace(";", " ").Replace("  ", " ").Replace("  ", " ").Trim();
                                                headerLines.Add(arrayProperty[p, 2] + str1);
                                                sFullName = str1;
                                                Tab4ItemNameStr = sFullName;
                                                BeginInvokeOnMainThread(() =>
                                                {
                                                    Tab4ItemStatusUpdate();
                                                });
                                            }
                                        }
                                    }
                                }
                            }

                            // A "1" row only stores its prefix; its own name is never looked up in
                            // the row.
                            if (arrayProperty[p, 0] == "1")
                            {
                                if (arrayProperty[p, 2] != "")
                                {
                                    sclone = arrayProperty[p, 2];
                                    sappend = "";
                                }
                            }
                            if (arrayProperty[p, 0] == "2")
                            {
                                if (sclone != "")
                                {
                                    str1 = getProperty(dataTable.Rows[iLoop], arrayProperty[p, 1]);
                                    if (sappend != "")
                                        sappend = sappend + ";";
                                    sappend = sappend + str1;

                                }
                            }
                        }
                        // Closes a structured line still open when the table ends, which here is
                        // the Home Address group.
                        if (sclone != "")
                        {
                            if (sappend.Replace("\"", "").Trim() != "")
                                headerLines.Add(sclone + sappend);
                            sclone = "";
                            sappend = "";
                        }

                        // Each custom field from tab 3 is looked up like any field and written as
                        // "<name>:<value>" when non-empty. A value is found only if the name
                        // equals a col1 entry, or starts one followed by a space.
                        if (Constants.AddFieldList.Count > 0)
                        {
                            foreach (string s in Constants.AddFieldList)
                            {
                                string s1 = getProperty(dataTable.Rows[iLoop], s);
                                if (s1.Length > 0)
                                {
                                    headerLines.Add(s + ":" + s1);
                                }
                            }
                        }
                        // If the first contact yields only the BEGIN and VERSION lines, the
                        // mapping is taken to have found nothing and the method returns false
                        // without writing a file. Later contacts are not checked and can produce
                        // empty cards.
                        if (iLoop == 1)
                        {
                            if (headerLines.Count == 2)
                            {
                                return false;
                            }
                        }
                        headerLines.Add("END:VCARD");
                        iLoop++;
                        iTotContactConvertedPerFile++;
                        iTotContactConvertedOverAll++;
                        // Per-card bookkeeping. The converted count is stored at this file's
                        // index, and the table and bar are refreshed through queued main-thread
                        // calls.
                        CurConvertedContactsCountList[iFileCountForDispaly - 1] = iTotContactConvertedPerFile;
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateExportStatus();
                        });
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateProgressBar(dContactProgress);
                        });
                    }


                    // Overwrites the output file (append false) using the encoding chosen on tab
                    // 3. Each entry becomes one line ending with the platform newline.
                    using (var outputFile = new StreamWriter(strOutputFile, false, encoding))
                    {
                        foreach (string str in headerLines)
                        {
                            outputFile.WriteLine(str);
                        }
                        outputFile.Close();
                    }
                    headerLines.Clear();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CCSV.03");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same two-pass conversion as ConvertCSVVCF, but driven by arrayPropertyIC with
        /// getPropertyIC doing the lookups. Since the tables differ only in the two EMAIL prefixes,
        /// the output differs only in those lines, and a change to the logic has to be made in both
        /// methods.
        /// </summary>
        private bool ConvertCSVVCFIC(string strSourceFile, string strOutputFile, string strCSVFile)
        {
            try
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                    dataTable = null;
                }
                // First pass reads the header and one data row, as in ConvertCSVVCF.
                dataTable = ReadCsv(strSourceFile, false, true);

                if (dataTable == null)
                {
                    return false;
                }

                if (dataTable.Rows.Count == 0)
                {
                    return false;
                }
                CSVToVCFList.Clear();
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    string s1 = getPropertyIC(dataTable.Columns[i].ColumnName);
                    if (iColFlag == 1)
                    {
                        if (i < ColmList.Count && ColmList[i] != null && ColmList[i].Length > 0)
                        {
                            s1 = ColmList[i];
                        }
                    }

                    structCVC stx;
                    stx.col0 = dataTable.Columns[i].ColumnName;
                    if (iColFlag == 1)
                    {
                        if (i < ColmList.Count && ColmList[i] != null && ColmList[i].Length > 0)
                        {
                            stx.col0 = ColmList[i];
                        }
                    }
                    stx.col1 = s1;
                    stx.col2 = "select";
                    if ((s1 == "") && (dataTable.Rows.Count > 0) && (i > 1))
                    {
                        try
                        {
                            if (dataTable.Rows.Count > 1)
                            {
                                string strType = dataTable.Rows[1][i - 1].ToString();
                                for (int iLoop = 1; iLoop < 10; iLoop++)
                                {
                                    string str1 = dataTable.Columns[i].ColumnName;
                                    string str2 = dataTable.Columns[i - 1].ColumnName;
                                    if (iColFlag == 1 && i < ColmList.Count)
                                    {
                                        str1 = ColmList[i];
                                        str2 = ColmList[i - 1];
                                    }
                                    if (str1 == "Phone " + iLoop.ToString() + " - Value")
                                    {
                                        if (str2 == "Phone " + iLoop.ToString() + " - Type")
                                        {
                                            if (string.Equals(strType, "Mobile", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Mobile Phone";
                                            }
                                            if (string.Equals(strType, "Home", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Home Phone";
                                            }
                                            if (string.Equals(strType, "Work", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Business Phone";
                                            }
                                            if (string.Equals(strType, "Home Fax", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Home Fax";
                                            }
                                            if (string.Equals(strType, "Work Fax", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Business Fax";
                                            }
                                        }
                                    }
                                }
                                for (int iLoop = 1; iLoop < 10; iLoop++)
                                {
                                    string str1 = dataTable.Columns[i].ColumnName;
                                    string str2 = dataTable.Columns[i - 1].ColumnName;
                                    if (iColFlag == 1 && i < ColmList.Count)
                                    {
                                        str1 = ColmList[i];
                                        str2 = ColmList[i - 1];
                                    }
                                    if (str1 == "Website " + iLoop.ToString() + " - Value")
                                    {
                                        if (str2 == "Website " + iLoop.ToString() + " - Type")
                                        {
                                            if (string.Equals(strType, "Blog", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                stx.col1 = "Personal Website";
                                            }
                                            else
                                            {
                                                if (iLoop == 1)
                                                {
                                                    stx.col1 = "Website";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string strExp = $"{ex} exception caught";
                            Log.WriteErrorLog(" " + strExp + " in CCSV.01 ");
                        }
                    }
                    CSVToVCFList.Insert(i, stx);
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CCSV.02 ");
            }
            try
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                    dataTable = null;
                }
                // Second pass reads the whole file with the CSV library. Row 0 is again the header
                // line.
                dataTable = ReadCsv(strSourceFile, false, false);

                if (dataTable != null)
                {
                    var headerLines = new List<string>();
                    string str1 = "";
                    int iLoop = 1;
                    TotContactsCountList[iFileCountForDispaly - 1] = dataTable.Rows.Count - 1;
                    double dContactProgress = ProgressValue / Math.Max(1, dataTable.Rows.Count - 1);
                    iTotContactOverAll += dataTable.Rows.Count - 1;
                    while (iLoop < dataTable.Rows.Count)
                    {
                        if (strProductType == "1")//Demo Version
                        {
                            if (iTotContactConvertedPerFile >= 5)
                            {
                                break;
                            }
                        }
                        headerLines.Add("BEGIN:VCARD");
                        headerLines.Add("VERSION:3.0");
                        string sclone = "";
                        string sappend = "";
                        string sFullName = "";
                        for (int p = 0; p < arrayPropertyIC.GetLength(0); p++)
                        {
                            if (arrayPropertyIC[p, 0] != "2")
                            {
                                if (sclone != "")
                                {
                                    if (sappend.Replace("\"", "").Trim() != "")
                                        headerLines.Add(sclone + sappend);
                                    sclone = "";
                                    sappend = "";
                                }
                            }
                            if (arrayPropertyIC[p, 0] == "0")
                            {
                                if (arrayPropertyIC[p, 2] != "")
                                {
                                    str1 = getPropertyIC(dataTable.Rows[iLoop], arrayPropertyIC[p, 1]);
                                    if (str1 != "")
                                    {
                                        str1 = str1.Replace(";", " ").Trim();
                                        if (arrayPropertyIC[p, 1] == "Full Name")
                                        {
                                            sFullName = str1;
                                            Tab4ItemNameStr = sFullName;
                                            BeginInvokeOnMainThread(() =>
                                            {
                                                Tab4ItemStatusUpdate();
                                            });
                                        }
                                        if ((arrayPropertyIC[p, 2] == "GENDER:") && (str1 == "Unspecified"))//sys
                                        {
                                            str1 = "";

                                        }
                                        if ((arrayPropertyIC[p, 2] == "BDAY;VALUE=text:") && (str1 == "0/0/00"))//sys
                                        {
                                            str1 = "";
                                        }
                                        if (str1 != "")
                                        {
                                            headerLines.Add(arrayPropertyIC[p, 2] + str1);
                                        }
                                    }
                                    else
                                    {
                                        if (arrayPropertyIC[p, 1] == "Full Name")
                                        {
                                            str1 = getPropertyIC(dataTable.Rows[iLoop], arrayPropertyIC[2, 1]);
                                            if (str1 == "")
                                            {
                                                str1 = getPropertyIC(dataTable.Rows[iLoop], "Family Name");
                                            }
                                            str1 = getPropertyIC(dataTable.Rows[iLoop], arrayPropertyIC[3, 1]) + " " + getPropertyIC(dataTable.Rows[iLoop], "Middle Name") + " " + str1;
                                            str1 = str1.Trim();
                                            if (str1 != "")
                                            {
                                                str1 = str1.Replace(";", " ").Replace("  ", " ").Replace("  ", " ").Trim();
                                                headerLines.Add(arrayPropertyIC[p, 2] + str1);
                                                sFullName = str1;
                                                Tab4ItemNameStr = sFullName;
                                                BeginInvokeOnMainThread(() =>
                                                {
                                                    Tab4ItemStatusUpdate();
                                                });
                                            }
                                        }
                                    }
                                }
                            }

                            if (arrayPropertyIC[p, 0] == "1")
                            {
                                if (arrayPropertyIC[p, 2] != "")
                                {
                                    sclone = arrayPropertyIC[p, 2];
                                    sappend = "";
                                }
                            }
                            if (arrayPropertyIC[p, 0] == "2")
                            {
                                if (sclone != "")
                                {
                                    str1 = getPropertyIC(dataTable.Rows[iLoop], arrayPropertyIC[p, 1]);
                                    if (sappend != "")
                                        sappend = sappend + ";";
                                    sappend = sappend + str1;

                                }
                            }
                        }
                        if (sclone != "")
                        {
                            if (sappend.Replace("\"", "").Trim() != "")
                                headerLines.Add(sclone + sappend);
                            sclone = "";
                            sappend = "";
                        }

                        if (Constants.AddFieldList.Count > 0)
                        {
                            foreach (string s in Constants.AddFieldList)
                            {
                                string s1 = getPropertyIC(dataTable.Rows[iLoop], s);
                                if (s1.Length > 0)
                                {
                                    headerLines.Add(s + ":" + s1);
                                }
                            }
                        }
                        // The same empty-first-contact rule as ConvertCSVVCF: a first card with
                        // only BEGIN and VERSION returns false and no file is written.
                        if (iLoop == 1)
                        {
                            if (headerLines.Count == 2)
                            {
                                return false;
                            }
                        }
                        headerLines.Add("END:VCARD");
                        iLoop++;
                        iTotContactConvertedPerFile++;
                        iTotContactConvertedOverAll++;
                        CurConvertedContactsCountList[iFileCountForDispaly - 1] = iTotContactConvertedPerFile;
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateExportStatus();
                        });
                        BeginInvokeOnMainThread(() =>
                        {
                            UpdateProgressBar(dContactProgress);
                        });
                    }


                    using (var outputFile = new StreamWriter(strOutputFile, false, encoding))
                    {
                        foreach (string str in headerLines)
                        {
                            outputFile.WriteLine(str);
                        }
                        outputFile.Close();
                    }
                    headerLines.Clear();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CCSV.03");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Loads a CSV file into a DataTable. The columns come from the first line split on plain
        /// commas, with quotes removed and the four surname spellings renamed to "Last Name". Row 0
        /// of the table is that header line, because every branch starts reading from the first
        /// line. columne true reads only the header and first data row through GetRow; otherwise,
        /// unless multiline is set, the CSV library parses the whole file. If the file cannot be
        /// read, null is returned; a bad row is logged and left out.
        /// </summary>
        static DataTable ReadCsv(string filepath, bool multiline = false,bool columne=false)
        {
            DataRow drow;
            DataTable dataTable = new DataTable("NewTable");
            try
            {
                // The file is always read as UTF-8; the encoding popup only affects the output.
                string[] lines = System.IO.File.ReadAllLines(filepath,Encoding.UTF8);
                // The header is split on bare commas, so a quoted header that contains a comma
                // becomes two columns.
                string[] header = lines[0].Split(',');
                int szheader = header.Length;
                List<int> dupColumnList = new List<int>();

                for (int k = szheader, m = 0; m < k; m++)
                {
                    // Quotes become spaces before Trim, so a quoted header loses its quotes; a
                    // quote inside a name leaves a space there.
                    string sHeader = header[m].Replace("\"", " ").Trim();
                    if (sHeader.ToLower().IndexOf("name") != -1)
                    {
                        if (sHeader.ToLower() == "sirname")
                        {
                            sHeader = "Last Name";
                        }
                        else if (sHeader.ToLower() == "sir name")
                        {
                            sHeader = "Last Name";
                        }
                        else if (sHeader.ToLower() == "surname")
                        {
                            sHeader = "Last Name";
                        }
                        else if (sHeader.ToLower() == "sur name")
                        {
                            sHeader = "Last Name";
                        }
                    }
                    try
                    {
                        // A duplicate name throws. Its position is recorded in dupColumnList so
                        // that cell is removed from every row, and szheader drops to the real
                        // column count. The exception is recognised by its text containing
                        // "DuplicateNameException".
                        dataTable.Columns.Add(sHeader);
                    }
                    catch (Exception ex)
                    {
                        String strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in RCSV.01023");
                        if (strExp.IndexOf("DuplicateNameException") != -1)
                        {
                            szheader--;
                            dupColumnList.Add(m);
                        }
                    }

                }
                int lengthcsv = lines.Length;
                // Limits the read to the header plus the first data row, or to one line for a
                // one-line file.
                if (columne == true)
                {
                    lengthcsv = Math.Min(2, lines.Length);
                }
                if (multiline == true)
                {
                    string[] cut = new string[0];
                    for (int i = 0; i < lengthcsv; i++)
                    {
                        try
                        {
                            string[] substr = lines[i].Split(',');
                            //for single multi combined
                            if (substr.Length >= szheader)
                            {
                                substr = GetRow(lines[i], szheader);
                            }

                            if (cut.Length != 0)
                            {
                                for (int m = 0; m < substr.Length; m++)
                                {
                                    if (m != 0)
                                    {
                                        Array.Resize(ref cut, cut.Length + 1);
                                        cut[cut.Length - 1] = substr[m];
                                    }
                                    else
                                    {
                                        cut[cut.Length - 1] = cut[cut.Length - 1] + substr[0];
                                    }
                                }
                            }
                            else
                            {
                                cut = substr;
                            }

                            if (cut.Length >= szheader)
                            {
                                cut = RemoveQuotes(cut);
                                drow = dataTable.NewRow();
                                drow.ItemArray = cut;

                                dataTable.Rows.Add(drow);

                                cut = new string[0];
                            }
                        }
                        catch (Exception ex)
                        {
                            string strExp = $"{ex} exception caught";
                            Log.WriteErrorLog(" " + strExp + " in RCSV.01");
                            cut = new string[0];
                        }
                    }
                }
                else if (columne == true)
                {
                    // Blank lines are skipped. Every other line is split by GetRow to
                    // header.Length cells, and cells at duplicate header positions are removed. A
                    // line with more cells than the table has columns makes the ItemArray
                    // assignment throw; it is logged and the row is left out.
                    for (int i = 0; i < lengthcsv; i++)
                    {
                        if (!String.IsNullOrWhiteSpace(lines[i]))
                        {
                            try
                            {
                                drow = dataTable.NewRow();
                                drow.ItemArray = GetRow(lines[i], header.Length).Where((strCell, iCell) => !dupColumnList.Contains(iCell)).ToArray();
                                dataTable.Rows.Add(drow);
                               
                            }
                            catch (Exception ex)
                            {
                                string strExp = $"{ex} exception caught";
                                Log.WriteErrorLog(" " + strExp + " in RCSV.02");
                            }
                        }
                    }
                }
                else
                {
                    using (var sr = new StreamReader(filepath,Encoding.UTF8))
                    {
                        // The library parses quoted fields across the whole file with a 5 MiB
                        // buffer. Each record's cells go through GetRow1 with the header's width
                        // and lose the duplicate positions before they become a row.
                        var reader = new NReco.Csv.CsvReader(sr, ",") { BufferSize = 1024 * 1024 * 5 };
                        while (reader.Read())
                        {
                            List<String> cellslist = new List<String>();
                            for (int i = 0; i < reader.FieldsCount; i++)
                            {
                                string cell = reader[i];
                                cellslist.Add(cell);
                            }
                            
                            try
                            {
                                drow = dataTable.NewRow();
                                drow.ItemArray = GetRow1(cellslist, header.Length).Where((strCell, iCell) => !dupColumnList.Contains(iCell)).ToArray();
                                dataTable.Rows.Add(drow);
                            }
                            catch (Exception ex)
                            {
                                string strExp = $"{ex} exception caught";
                                Log.WriteErrorLog(" " + strExp + " in RCSV.02");
                            }
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in RCSV.03");
                dataTable = null;
            }
            return dataTable;
        }
        /// <summary>
        /// Copies the parsed cells into an array. When their count equals cnt they only go through
        /// RemoveQuotes. Otherwise they get the same quote-rejoining pass as GetRow, and pieces at
        /// position cnt or later are dropped. An empty record returns an empty array.
        /// </summary>
        private static string[] GetRow1(List<string> strList, int cnt)
        {
            if (strList.Count < 1)
            {
                return new string[0];
            }
            string[] strArr = new string[strList.Count];
            int idx = 0;
            foreach (var item in strList)
            {
                strArr[idx] = item;
                idx++;
            }

            #region 
            if (strArr.Length == cnt)
            {
                return RemoveQuotes(strArr);
            }
            List<string> lst = new List<string>();
            int quateCount = 0;
            int index = 0;
            bool flag = false;

            for (int i = 0; i < strArr.Length; i++)
            {
                try
                {
                    if ((strArr[i].IndexOf("\"") == -1) || ((flag == false) && (strArr[i][0] != '"')))
                    {
                        if (i < cnt)
                        {
                            lst.Add(strArr[i]);
                        }
                    }
                    else
                    {
                        quateCount = 0;

                        var str = strArr[i];

                        for (int j = 0; j < str.Length; j++)
                        {
                            if (str[j] == '"')
                            {
                                quateCount++;
                            }
                        }
                        if (quateCount % 2 != 0)
                        {
                            flag = true;
                            index = i;
                            i = index + 1;
                            while (i < strArr.Length)
                            {
                                var tmpstr = strArr[i];
                                for (int j = 0; j < tmpstr.Length; j++)
                                {
                                    if (tmpstr[j] == '"')
                                    {
                                        quateCount++;
                                    }
                                }
                                if (strArr[i][strArr[i].Length - 1] == '"' && (quateCount % 2 == 0))
                                {
                                    StringBuilder sb = new StringBuilder();
                                    for (; index <= i; index++)
                                    {
                                        sb.Append(strArr[index]);
                                        if (index != i)
                                            sb.Append(",");
                                    }
                                    if (i >= cnt)
                                    {
                                        break;
                                    }
                                    lst.Add(sb.ToString());
                                    break;
                                }
                                else 
                                {
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            if (i < cnt)
                            {
                                lst.Add(strArr[i]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in GROW.01");
                }
            }
            return RemoveQuotes(lst.ToArray());
            #endregion
        }
        /// <summary>
        /// Splits a line on every comma and returns the pieces, after RemoveQuotes, when there are
        /// exactly cnt of them. Otherwise it rejoins pieces that belong to one quoted field. A
        /// piece that starts with a quote and holds an odd number of quotes opens a field;
        /// following pieces are added until one ends with a quote and the running quote count is
        /// even, and that span is joined with commas. A piece is kept only while its position in
        /// the split is below cnt.
        /// </summary>
        private static string[] GetRow(string line, int cnt)
        {
            string[] strArr = line.Split(',');
            if (strArr.Length == cnt)
            {
                return RemoveQuotes(strArr);
            }
            List<string> lst = new List<string>();
            int quateCount = 0;
            int index = 0;
            bool flag = false;

            for (int i = 0; i < strArr.Length; i++)
            {
                try
                {
                    // A piece with no quote, or one that does not start with a quote before any
                    // quoted field has been seen, is taken as is.
                    if ((strArr[i].IndexOf("\"") == -1) || ((flag == false) && (strArr[i][0] != '"')))
                    {
                        if (i < cnt)
                        {
                            lst.Add(strArr[i]);
                        }
                    }
                    else
                    {
                        quateCount = 0;

                        var str = strArr[i];

                        for (int j = 0; j < str.Length; j++)
                        {
                            if (str[j] == '"')
                            {
                                quateCount++;
                            }
                        }
                        if (quateCount % 2 != 0)
                        {
                            flag = true;
                            index = i;
                            i = index + 1;
                            while (i < strArr.Length)
                            {
                                var tmpstr = strArr[i];
                                for (int j = 0; j < tmpstr.Length; j++)
                                {
                                    if (tmpstr[j] == '"')
                                    {
                                        quateCount++;
                                    }
                                }
                                if (strArr[i][strArr[i].Length - 1] == '"' && (quateCount % 2 == 0))
                                {
                                    StringBuilder sb = new StringBuilder();
                                    for (; index <= i; index++)
                                    {
                                        sb.Append(strArr[index]);
                                        if (index != i)
                                            sb.Append(",");
                                    }
                                    if (i >= cnt)
                                    {
                                        break;
                                    }
                                    lst.Add(sb.ToString());
                                    break;
                                }
                                else
                                {
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            if (i < cnt)
                            {
                                lst.Add(strArr[i]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in GROW.01");
                }
            }
            return RemoveQuotes(lst.ToArray());
        }
        /// <summary>
        /// Edits the array in place and returns it. A cell of exactly "" (two quote characters)
        /// becomes empty. A cell longer than two characters that starts and ends with a quote loses
        /// both, and each doubled quote inside becomes one. For example, the cell "say ""hi""" with
        /// its outer quotes becomes say "hi". A null cell throws, which is logged, and the cell
        /// stays null.
        /// </summary>
        private static string[] RemoveQuotes(string[] strs)
        {
            for (int i = 0; i < strs.Length; i++)
            {
                try
                {
                    if (strs[i] != "\"\"")
                    {
                        if (strs[i].Length > 2 && strs[i][0] == '"' && strs[i][strs[i].Length - 1] == '"')
                        {
                            strs[i] = strs[i].Substring(1, strs[i].Length - 2);
                        }
                        strs[i] = strs[i].Replace("\"\"", "\"");
                    }
                    else
                    {
                        strs[i] = "";
                    }
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in RemQu.01");
                }

            }
            return strs;
        }

        /// <summary>
        /// Returns the cell of the first column whose col1 equals key, or starts with key plus a
        /// space, ignoring case. Commas in the value are escaped as "\," and surrounding spaces
        /// trimmed; "" means no column matched. Under the prefix rule, key "Business Address" also
        /// matches a column mapped to "Business Address Complete". When two columns map to the same
        /// field, the leftmost one wins.
        /// </summary>
        private string getProperty(DataRow row, string key)
        {
            for (int i = 0; i < CSVToVCFList.Count; i++)
            {
                try
                {
                    if (string.Equals(CSVToVCFList[i].col1, key, StringComparison.CurrentCultureIgnoreCase) || CSVToVCFList[i].col1.StartsWith(key + " ", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return row[i].ToString().Replace(",", "\\,").Trim();
                    }
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in GProp.01");
                }
            }
            return "";
        }
        /// <summary>
        /// Identical to getProperty(row, key); ConvertCSVVCFIC calls this one.
        /// </summary>
        private string getPropertyIC(DataRow row, string key)
        {
            for (int i = 0; i < CSVToVCFList.Count; i++)
            {
                try
                {
                    if (string.Equals(CSVToVCFList[i].col1, key, StringComparison.CurrentCultureIgnoreCase) || CSVToVCFList[i].col1.StartsWith(key + " ", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return row[i].ToString().Replace(",", "\\,").Trim();
                    }
                }
                catch (Exception ex)
                {
                    string strExp = $"{ex} exception caught";
                    Log.WriteErrorLog(" " + strExp + " in GProp.01");
                }
            }
            return "";
        }
        /// <summary>
        /// Maps a CSV header to a field name from arrayProperty column 1, or "" when nothing fits,
        /// ignoring case. Rows are tried from the top and the first hit wins. Within a row the
        /// checks are: the fixed aliases at rows 15, 18 and 19, equality with the field name,
        /// equality with the whole alias list, and the header followed by a comma inside the list;
        /// then the last three again with a lowercased copy that drops a leading "general ". For
        /// example, "Name" matches "Name," in row 7's aliases and returns "Full Name".
        /// </summary>
        private string getProperty(string name)
        {
            string name2 = name.ToLower();
            if (name2.StartsWith("general ", StringComparison.CurrentCultureIgnoreCase))
            {
                // Substring(8) removes "general " and its space, so "General Email" becomes
                // "email", which then equals row 18's field name.
                name2 = name2.Substring(8).Trim();
            }
            for (int i = 0; i < arrayProperty.GetLength(0); i++)
            {
                if (arrayProperty[i, 1] != "<empty>")
                {
                    if (i == 15)
                    {
                        if (string.Equals(name, "Work Phone", StringComparison.CurrentCultureIgnoreCase))
                            return arrayProperty[i, 1];
                    }
                    else if (i == 18)
                    {
                        if (string.Equals(name, "Primary Email", StringComparison.CurrentCultureIgnoreCase))
                            return arrayProperty[i, 1];
                    }
                    else if (i == 19)
                    {
                        if (string.Equals(name, "Secondary Email", StringComparison.CurrentCultureIgnoreCase))
                            return arrayProperty[i, 1];
                    }
                    if (string.Equals(arrayProperty[i, 1], name, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayProperty[i, 1];
                    }
                    if (string.Equals(arrayProperty[i, 3], name, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayProperty[i, 1];
                    }
                    if (arrayProperty[i, 3].IndexOf(name + ",", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {

                        return arrayProperty[i, 1];
                    }
                    if (string.Equals(arrayProperty[i, 1], name2, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayProperty[i, 1];
                    }
                    if (string.Equals(arrayProperty[i, 3], name2, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayProperty[i, 1];
                    }
                    if (arrayProperty[i, 3].IndexOf(name2 + ",", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {

                        return arrayProperty[i, 1];
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Same lookup as getProperty(string), over arrayPropertyIC. The rows match, so it returns
        /// the same names.
        /// </summary>
        private string getPropertyIC(string name)
        {
            string name2 = name.ToLower();
            if (name2.StartsWith("general ", StringComparison.CurrentCultureIgnoreCase))
            {
                name2 = name2.Substring(8).Trim();
            }
            for (int i = 0; i < arrayPropertyIC.GetLength(0); i++)
            {
                if (arrayPropertyIC[i, 1] != "<empty>")
                {
                    if (i == 15)
                    {
                        if (string.Equals(name, "Work Phone", StringComparison.CurrentCultureIgnoreCase))
                            return arrayPropertyIC[i, 1];
                    }
                    else if (i == 18)
                    {
                        if (string.Equals(name, "Primary Email", StringComparison.CurrentCultureIgnoreCase))
                            return arrayPropertyIC[i, 1];
                    }
                    else if (i == 19)
                    {
                        if (string.Equals(name, "Secondary Email", StringComparison.CurrentCultureIgnoreCase))
                            return arrayPropertyIC[i, 1];
                    }
                    if (string.Equals(arrayPropertyIC[i, 1], name, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayPropertyIC[i, 1];
                    }
                    if (string.Equals(arrayPropertyIC[i, 3], name, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayPropertyIC[i, 1];
                    }
                    if (arrayPropertyIC[i, 3].IndexOf(name + ",", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {

                        return arrayPropertyIC[i, 1];
                    }
                    if (string.Equals(arrayPropertyIC[i, 1], name2, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayPropertyIC[i, 1];
                    }
                    if (string.Equals(arrayPropertyIC[i, 3], name2, StringComparison.CurrentCultureIgnoreCase))
                    {

                        return arrayPropertyIC[i, 1];
                    }
                    if (arrayPropertyIC[i, 3].IndexOf(name2 + ",", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {

                        return arrayPropertyIC[i, 1];
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Creates or truncates the named file in the config folder and writes one marker line
        /// passed through Security.Encrypt. AddEntryInToConfigFile appends further lines to
        /// CONFIGFILENAMEWITHPATH the same way. Each line is processed on its own, which lets the
        /// readers decode the file line by line.
        /// </summary>
        public void CreateConfigFile(string strFileName)
        {
            try
            {
                if (!Directory.Exists(CONFIGFILEPATH))
                    Directory.CreateDirectory(CONFIGFILEPATH);


                FileStream fsConfg = new FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Create, FileAccess.ReadWrite);
                StreamWriter swConfig = new StreamWriter(fsConfg);
                string strTemp = Security.Encrypt(Constants.PRODUCTNAMEDIR + " config File", Constants.SECURITY_KEY);
                swConfig.WriteLine(strTemp);
                swConfig.Close();
                fsConfg.Close();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CreateConfigFile func");
            }
        }
        public void AddEntryInToConfigFile(string strData)
        {
            try
            {
                FileStream fsConfg = new FileStream(CONFIGFILENAMEWITHPATH, FileMode.Append, FileAccess.Write);
                StreamWriter swConfig = new StreamWriter(fsConfg);
                string strTemp = Security.Encrypt(strData, Constants.SECURITY_KEY);
                swConfig.WriteLine(strTemp);
                swConfig.Close();
                fsConfg.Close();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in AddEntryInToConfigFile func");
            }
        }
        /// <summary>
        /// Decodes the file line by line and returns the text after strDataToRead on the first line
        /// that contains it; a line "PType:2" with key "PType:" gives "2". The cut is made at the
        /// key's length, so the key has to start the line. A missing file returns "1", a read or
        /// decode error shows an alert and returns "1", and a file with no matching line returns
        /// "".
        /// </summary>
        public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
        {
            string strRetVal = "";
            try
            {
                string strFilePath = CONFIGFILEPATH + "/" + strFileName;
                if (!File.Exists(strFilePath))
                {
                    strRetVal = "1";
                    return strRetVal;
                }
                FileStream fsConfg = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                StreamReader srConfig = new StreamReader(fsConfg);
                string strLine;
                while (true)
                {
                    strLine = srConfig.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    string strTemp = Security.Decrypt(strLine, Constants.ENC_DEC_KEY);
                    if (strTemp.Contains(strDataToRead))
                    {
                        strRetVal = strTemp.Substring(strDataToRead.Length);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in RConfig");
                NSAlert alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "ErrorCode008: Error in reading product config file. ",
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
                strRetVal = "1";
            }
            return strRetVal;
        }
        /// <summary>
        /// Returns 3 when the config file is missing, after an alert and with the activate button
        /// shown. Otherwise it reads from the start and returns 1 or 2 for the first line
        /// containing "PType:" whose text after the first six characters ("PType:") is "1" or "2";
        /// other PType values are passed over. No such line returns 0, and any error returns 1.
        /// </summary>
        public int CheckProductType()
        {
            int iRetVal;
            try
            {
                iRetVal = 0;
                if (!File.Exists(CONFIGFILENAMEWITHPATH))
                {

                    NSAlert alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "Product config file is missing. You have to re-activate your product.",
                        Icon = NSImage.ImageNamed (NSImageName.Caution)
                    };
                    alert.RunModal();
                    ActLic.Hidden = false;
                    ActLic.Enabled = true;
                    iRetVal = 3;
                    return iRetVal;
                }

                FileStream fsConfg = new FileStream(CONFIGFILENAMEWITHPATH, FileMode.Open, FileAccess.Read);
                StreamReader srConfig = new StreamReader(fsConfg);
                string strLine;
                while (true)
                {
                    strLine = srConfig.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    string strTemp = Security.Decrypt(strLine, Constants.SECURITY_KEY);
                    if (strTemp.Contains("PType:"))
                    {
                        string strRetVal = strTemp.Substring(6);
                        if (strRetVal == "1")
                        {
                            iRetVal = 1;
                            break;
                        }
                        else if (strRetVal == "2")
                        {
                            iRetVal = 2;
                            break;
                        }
                    }
                }
                return iRetVal;
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in CheckProductType func");
                return 1;
            }
        }
        /// <summary>
        /// Wires up the license and about dialogs. When the license dialog raises HideActButton,
        /// the license type is read from the config file again and the title and activate button
        /// are set as in ViewWillAppear. Both dialogs get this controller as Presentor.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            base.PrepareForSegue(segue, sender);
            switch (segue.Identifier)
            {
                case "LicModalSegue":
                    var controller = segue.DestinationController as ActivateLicDlg;
                    controller.HideActButton += (s, e) =>
                    {
                        ActLic.Hidden = true;
                        strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
                        if (strProductType == "2")//Activated
                        {
                            ActLic.Enabled = false;
                            ActLic.Hidden = true;
                            SetWindowTitle(Constants.PRODUCTNAME);
                        }
                        else if (strProductType == "1")//Demo
                        {
                            ActLic.Enabled = true;
                            ActLic.Hidden = false;
                            SetWindowTitle(Constants.PRODUCTNAMEDEMO);
                        }
                    };
                    controller.Presentor = this;
                    break;
                case "AbtModalSegue":
                    var aboutUsController = segue.DestinationController as AboutUsDlg;
                    aboutUsController.Presentor = this;
                    break;

            }
        }
        partial void AboutUsButtonClick(Foundation.NSObject sender)
        {
        }
        /// <summary>
        /// The text box and Add button follow the checkbox. Tab3ContactRadioClick calls this to
        /// restore them when manual mapping is turned back on.
        /// </summary>
        partial void AddFieldCheckClick(Foundation.NSObject sender)
        {
            if (AddFieldCheck.State == NSCellStateValue.On)
            {
                AddFieldText.Enabled = true;
                AddFieldButton.Enabled = true;
            }
            else
            {
                AddFieldText.Enabled = false;
                AddFieldButton.Enabled = false;
            }
        }
        /// <summary>
        /// Appends the typed text to the shared AddFieldList as it stands, with no check for empty
        /// or repeated text, and sets iAddFieldFlag. Both converters then write
        /// "&lt;text&gt;:&lt;value&gt;" for each entry that finds a value.
        /// </summary>
        partial void AddFieldClick(Foundation.NSObject sender)
        {
            string strField = AddFieldText.StringValue;
            Constants.AddFieldList.Add(strField);
            AddFieldText.StringValue = "";
            Constants.iAddFieldFlag = 1;
            Tab3Table.ReloadData();
        }
        /// <summary>
        /// Steps back one tab from the one showing. Leaving tab 2 empties the tree, enables tab 2's
        /// Stop again and clears Tab2StopFlag, but keeps inputList. Leaving tab 3 or tab 4 restores
        /// Next, titled "Export" on the way back to tab 3, and resets Stop's title. Each handled
        /// tab returns or ends the method, so one click moves one tab.
        /// </summary>
        partial void BackButtonClick (Foundation.NSObject sender)
        {
            try
            {
                if (TabView.Selected == Tab2)
                {
                    NSTabViewItem firstTab = TabView.Item(0);
                    TabView.Select(firstTab);
                    BackButton.Enabled = false;
                    BackButton.Hidden = true;
                    StopButton.Hidden = true;
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";
                    Tab2StopButton.Enabled = true;
                    Tab2StopFlag = 0;
                    nodeTree.NodeList.Clear();
                    Tab2OutlineView.ReloadData();
                    return;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.BackButtonClick01 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab3)
                {
                    NSTabViewItem secondTab = TabView.Item(1);
                    TabView.Select(secondTab);
                    NextButton.Title = "Next";
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    StopButton.Title = "Stop";
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.BackButtonClick03 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab4)
                {
                    NSTabViewItem thirdTab = TabView.Item(2);
                    TabView.Select(thirdTab);
                    NextButton.Title = "Export";
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    StopButton.Title = "Stop";
                    NextButton.Enabled = true;
                    NextButton.Hidden = false;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.BackButtonClick03 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
            }
        }
        partial void BuyButtonClick (Foundation.NSObject sender)
        {
            try
            {
                Process.Start(Constants.BUYURL);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.BBC01");
            }
        }
        partial void HelpButtonClick (Foundation.NSObject sender)
        {
            try
            {
                Process.Start(Constants.HELPURL);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.HBC01");
            }
        }
        /// <summary>
        /// Advances from the selected tab. From tab 1 it needs at least one input, switches to tab
        /// 2 and starts the scan worker with Next disabled. From tab 2 it needs a destination and
        /// at least one selected file, collects the selection and builds tab 3 from the first file.
        /// From tab 3 it copies the mapping into ColmList, resets tab 4, creates a time-named run
        /// folder and starts the export worker.
        /// </summary>
        partial void NextButtonClick (Foundation.NSObject sender)
        {
            try
            {
                if (TabView.Selected == Tab1)
                {
                    if (Tab1DataSourceObj.Tab1TableList.Count == 0)
                    {
                        var alert = new NSAlert
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            MessageText = "You have not selected any files or folders.",
                            Icon = NSImage.ImageNamed (NSImageName.Caution)
                        };
                        alert.RunModal();
                        return;
                    }
                    NextButton.Enabled = false;
                    Tab2WaitCursor.Hidden = false;
                    Tab2WaitMessage2.StringValue = Constants.FILEEXT + " files scanning is in progress";
                    Tab2ShowBusyCursor();
                    NSTabViewItem secondTab = TabView.Item(1);
                    TabView.Select(secondTab);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Enabled = true;
                    StopButton.Hidden = true;
                    NextButton.Enabled = false;
                    NextButton.Hidden = false;
                    NextButton.Title = "Next";
                    // A new worker is created for each click. Its DoWork handler runs on a
                    // thread-pool thread, which is why that handler routes UI work through
                    // BeginInvokeOnMainThread.
                    BackgroundWorker bkThreadTab1Next = new BackgroundWorker();
                    bkThreadTab1Next.DoWork += bkThreadTab1Next_DoWork;
                    bkThreadTab1Next.RunWorkerAsync();
                    return;
                }
            }
            catch (Exception ex)
            {
                Tab2StopBusyCursor();
                NextButton.Enabled = true;
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.NextButtonClick01 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab2)
                {
                    if (Tab2Destination.StringValue.Length == 0)
                    {
                        var alert = new NSAlert
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed (NSImageName.Caution),
                            MessageText = "You have not selected destination path."
                        };
                        alert.RunModal();
                        return;
                    }
                    inputListFin.Clear();
                    inputListFinRoot.Clear();
                    // GetSelectedItems only appends, so both lists are cleared first. The order it
                    // produces is the export order.
                    GetSelectedItems(nodeTree);
                    if (inputListFin.Count <= 0)
                    {
                        var alert = new NSAlert
                        {
                            AlertStyle = NSAlertStyle.Warning,
                            Icon = NSImage.ImageNamed (NSImageName.Caution),
                            MessageText = "You have not selected any files or folders."
                        };
                        alert.RunModal();
                        return;
                    }
                    // Builds tab 3 from the first selected file only. The switch to tab 3 below
                    // happens whatever it returns.
                    getColums();
                    NextButton.Enabled = true;
                    Tab2WaitCursor.Hidden = false;
                    NSTabViewItem thirdTab = TabView.Item(2);
                    TabView.Select(thirdTab);
                    BackButton.Enabled = true;
                    BackButton.Hidden = false;
                    StopButton.Hidden = true;
                    NextButton.Hidden = false;
                    NextButton.Title = "Export";
                    return;
                }
            }
            catch (Exception ex)
            {
                Tab2StopBusyCursor();
                NextButton.Enabled = true;
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.NextButtonClick01 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
                return;
            }

            try
            {
                if (TabView.Selected == Tab3)
                {
                    // With manual mapping on, ColmList gets one choice per tab 3 row, in column
                    // order. With it off, ColmList keeps its previous contents, but iColFlag 0
                    // stops the converters from reading it.
                    if (Tab3ContactRadio.State == NSCellStateValue.On)
                    {
                        ColmList.Clear();
                        foreach (var row in Tab3DataSourceObj.Tab3TableList)
                        {
                            ColmList.Add(row.SecondColumn);
                        }
                    }
                    Tab4DataSourceObj.Tab4TableList.Clear();
                    Tab4Table.DataSource = Tab4DataSourceObj;
                    Tab4Table.Delegate = new Tab4TableDelegate(Tab4DataSourceObj);
                    Tab4Table.ReloadData();
                    NSTabViewItem fourthTab = TabView.Item(3);
                    TabView.Select(fourthTab);
                    FirstProgressBar.Hidden = false;
                    FirstProgressBar.StartAnimation(this);
                    BackButton.Enabled = false;
                    BackButton.Hidden = false;
                    StopButton.Hidden = false;
                    StopButton.Enabled = true;
                    NextButton.Enabled = false;
                    NextButton.Hidden = true;
                    Tab4ProgressBar.DoubleValue = 0;
                    Tab4FileCount.DoubleValue = 0;
                    Tab4StatusText.StringValue = "";
                    Progress = 0;
                    IntermediateProgress = 0;
                    // Each file's share of the 0 to 100 bar; 4 files give 25 each. Tab 2 does not
                    // advance without at least one selected file, so the count is not 0 here.
                    ProgressValue = 100.0 / inputListFin.Count;
                    StopFlag = false;
                    DateTime now = DateTime.Now;
                    // The run folder is named with the 16th entry of the current culture's
                    // date-time format list for the current time, so the name depends on the
                    // locale. If the folder cannot be created, the export writes straight into the
                    // destination root.
                    string strDateTime = now.GetDateTimeFormats()[15];
                    strDestFilePath = strDestFilePathTab3 + "/" + strDateTime;
                    try
                    {
                        Directory.CreateDirectory(strDestFilePath);
                    }
                    catch (Exception ex)
                    {
                        string strExp = $"{ex} exception caught";
                        Log.WriteErrorLog(" " + strExp + " in VC.NextButtonClick03 func");
                        strDestFilePath = strDestFilePathTab3;
                    }
                    // The encoding is read from the popup here, on the main thread, before the
                    // worker starts.
                    GetEncoding();
                    strDestFilePathForDisplay = strDestFilePath;
                    HideXButton();
                    BackgroundWorker bkThreadTab4Next = new BackgroundWorker();
                    bkThreadTab4Next.DoWork += bkThreadTab4Next_DoWork;
                    bkThreadTab4Next.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                HideFirstProgressBar();
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.NextButtonClick04 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
            }
        }
        /// <summary>
        /// The button has two roles, told apart by its title. During an export, "Stop" asks for
        /// confirmation and sets StopFlag when the first button is chosen; the worker sees it
        /// before its next file. After the export, "Show Report" opens SavingLog.txt from the
        /// Desktop log folder.
        /// </summary>
        partial void StopButtonClick (Foundation.NSObject sender)
        {
            try
            {
                if (StopButton.Title == "Stop")
                {
                    var alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Informational,
                        InformativeText = "Are you sure, you want to stop ?",
                        Icon = NSImage.ImageNamed (NSImageName.Caution),
                        MessageText = "Aborted"
                    };
                    alert.AddButton("Ok");
                    alert.AddButton("Cancel");
                    if (alert.RunModal() == 1000)
                    {
                        StopFlag = true;
                    }
                }
                else if (StopButton.Title == "Show Report")
                {
                    Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt");
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.T4StopButtonClick func");
            }
        }
        partial void SuportBottonClick (Foundation.NSObject sender)
        {
            try
            {
                Process.Start(Constants.SUPPORTURL);
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.SBC01");
            }
        }
        /// <summary>
        /// Lets the user choose several .csv files; a RunModal result of 1 is OK. Each path that
        /// FindFileInInputList does not already match is appended to inputList and to the table's
        /// list at the same position, keeping them aligned for Tab1RemoveClick.
        /// </summary>
        partial void Tab1AddFilesClick (Foundation.NSObject sender)
        {
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = true;
                dlg.AllowsMultipleSelection = true;
                dlg.CanChooseDirectories = false;
                dlg.AllowedFileTypes = new string[] { "csv" };
                if (dlg.RunModal() == 1)
                {
                    NSUrl[] urls = dlg.Urls;
                    foreach (NSUrl url in urls)
                    {
                        string path = url.Path;
                        if (!FindFileInInputList(path))
                        {
                            inputList.Add(path);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(path));
                        }
                    }
                    Tab1Table.DataSource = Tab1DataSourceObj;
                    Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    Tab1Table.ReloadData();
                }
            }
            catch (NullReferenceException ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFilesClick01 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
            }
            catch (ArgumentNullException ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFilesClick02 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFilesClick03 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed (NSImageName.Caution),
                    MessageText = strExp
                };
                alert.RunModal();
            }
        }
        /// <summary>
        /// Folders are stored in inputList with "_D" appended, which is how FillDataforTab2 knows
        /// to scan them, while the table shows the plain path. The duplicate check runs on the
        /// marked path.
        /// </summary>
        partial void Tab1AddFolderClick (Foundation.NSObject sender)
        {
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = false;
                dlg.AllowsMultipleSelection = true;
                dlg.CanChooseDirectories = true;
                if (dlg.RunModal() == 1)
                {
                    foreach (NSUrl url in dlg.Urls)
                    {
                        string path = url.Path;
                        string displayPath = path;
                        path += "_D";
                        if (!FindFileInInputList(path))
                        {
                            inputList.Add(path);
                            Tab1DataSourceObj.Tab1TableList.Add(new Tab1Table(displayPath));
                        }
                    }
                    Tab1Table.DataSource = Tab1DataSourceObj;
                    Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                    Tab1Table.ReloadData();
                }
            }
            catch (NullReferenceException ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFolderClick01 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp,
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
            }
            catch (ArgumentNullException ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFolderClick02 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp,
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1AddFolderClick03 func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp,
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
            }
        }
        /// <summary>
        /// Empties both tab 1 lists together so they stay aligned.
        /// </summary>
        partial void Tab1RemoveAllClick (Foundation.NSObject sender)
        {
            try
            {
                Tab1DataSourceObj.Tab1TableList.Clear();
                Tab1Table.DataSource = Tab1DataSourceObj;
                Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                Tab1Table.ReloadData();
                inputList.Clear();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1RemoveAllClick func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp,
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
            }
        }
        /// <summary>
        /// Removes the selected rows from both aligned lists. The index set is walked in ascending
        /// order, and each removal shifts the later rows up by one, so subtracting iRemoved
        /// corrects for it. Selecting rows 1 and 3 removes index 1, then index 2, which holds the
        /// old row 3.
        /// </summary>
        partial void Tab1RemoveClick (Foundation.NSObject sender)
        {
            try
            {
                NSIndexSet selectedRows = Tab1Table.SelectedRows;
                if (selectedRows.Count == 0)
                {
                    var alert = new NSAlert
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "You have not selected any files or folders.",
                        Icon = NSImage.ImageNamed (NSImageName.Caution)
                    };
                    alert.RunModal();
                    return;
                }
                int iRemoved = 0;
                foreach (nuint index in selectedRows)
                {
                    int iRow = (int)index;
                    inputList.RemoveAt(iRow - iRemoved);
                    Tab1DataSourceObj.Tab1TableList.RemoveAt(iRow - iRemoved);
                    iRemoved++;
                }
                Tab1Table.DataSource = Tab1DataSourceObj;
                Tab1Table.Delegate = new Tab1TableDelegate(Tab1DataSourceObj);
                Tab1Table.ReloadData();
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in VC.Tab1RemoveClick func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = strExp,
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
            }
        }
        /// <summary>
        /// Keeps the path shown on tab 2 and strDestFilePathTab3 in step. If choosing fails, both
        /// fall back to the Desktop after the alert.
        /// </summary>
        partial void Tab2BrowseBTClick (Foundation.NSObject sender)
        {
            try
            {
                NSOpenPanel dlg = NSOpenPanel.OpenPanel;
                dlg.CanChooseFiles = false;
                dlg.AllowsMultipleSelection = false;
                dlg.CanChooseDirectories = true;
                if (dlg.RunModal() == 1)
                {
                    string path = dlg.Url.Path;
                    Tab2Destination.StringValue = path;
                    strDestFilePathTab3 = path;
                }
            }
            catch (Exception ex)
            {
                string strExp = $"{ex} exception caught";
                Log.WriteErrorLog(" " + strExp + " in BrowseButtonClick func");
                var alert = new NSAlert
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = "Error003: Error occured during destination folder selection. " + strExp + " Desktop has been set as a destination folder.",
                    Icon = NSImage.ImageNamed (NSImageName.Caution)
                };
                alert.RunModal();
                Tab2Destination.StringValue = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                strDestFilePathTab3 = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }
        /// <summary>
        /// A confirmed stop sets Tab2StopFlag, which the scan worker reads before each input and
        /// each file.
        /// </summary>
        partial void Tab2StopButtonClick (Foundation.NSObject sender)
        {
            var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Informational,
                InformativeText = "Are you sure, you want to stop ?",
                Icon = NSImage.ImageNamed (NSImageName.Caution),
                MessageText = "Aborted"
            };
            alert.AddButton("Ok");
            alert.AddButton("Cancel");
            if (alert.RunModal() == 1000)
            {
                Tab2StopFlag = 1;
            }
        }
        /// <summary>
        /// Turns manual mapping on or off. It enables or disables the mapping table and sets
        /// iColFlag both here and in Constants. Turning it off also disables the add-field
        /// controls; turning it on lets the checkbox state decide whether the text box and Add
        /// button are enabled.
        /// </summary>
        partial void Tab3ContactRadioClick(Foundation.NSObject sender)
        {
            if (Tab3ContactRadio.State == NSCellStateValue.Off)
            {
                Tab3Table.Enabled = false;
                iColFlag = 0;
                Constants.iColFlagCons = 0;
                AddFieldCheck.Enabled = false;
                AddFieldText.Enabled = false;
                AddFieldButton.Enabled = false;
            }
            else
            {
                Tab3Table.Enabled = true;
                iColFlag = 1;
                Constants.iColFlagCons = 1;
                AddFieldCheck.Enabled = true;
                AddFieldCheckClick(this);
            }
            Tab3Table.ReloadData();
        }
        /// <summary>
        /// Radio 1 selects ConvertCSVVCFIC and radio 2 ConvertCSVVCF. When neither reads On, the
        /// flag keeps its previous value.
        /// </summary>
        partial void vCardRadioClick(Foundation.NSObject sender)
        {
            try
            {
                if (vCardRadio1.State == NSCellStateValue.On)
                {
                    vCardTypeFlag = 1;
                }
                else if (vCardRadio2.State == NSCellStateValue.On)
                {
                    vCardTypeFlag = 2;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Outlet properties filled from the storyboard when the view loads. AwakeFromNib and the
        /// later methods read them directly, so each one used above must be connected there.
        /// </summary>
        [Outlet]
        NSButton ActLic { get; set; }

        [Outlet]
        NSButton AddFieldButton { get; set; }

        [Outlet]
        NSButton AddFieldCheck { get; set; }

        [Outlet]
        NSTextField AddFieldText { get; set; }

        [Outlet]
        NSButton BackButton { get; set; }

        [Outlet]
        NSButton CheckPST1 { get; set; }

        [Outlet]
        NSButton CheckPst2 { get; set; }

        [Outlet]
        NSPopUpButton CheckPST3 { get; set; }

        [Outlet]
        NSTableColumn Column1 { get; set; }

        [Outlet]
        NSTableColumn Column2 { get; set; }

        [Outlet]
        NSTableColumn Column3 { get; set; }

        [Outlet]
        NSComboBox ComboExportType { get; set; }

        [Outlet]
        NSComboBox ComboNameCon { get; set; }

        [Outlet]
        NSTextField DestPathField { get; set; }

        [Outlet]
        NSPopUpButton EncodingPopUp { get; set; }

        [Outlet]
        NSProgressIndicator FirstProgressBar { get; set; }

        [Outlet]
        NSButton NextButton { get; set; }

        [Outlet]
        NSPopUpButtonCell PopupCellExportType { get; set; }

        [Outlet]
        NSPopUpButton PopupExportType { get; set; }

        [Outlet]
        NSPopUpButton PopupNameCon { get; set; }

        [Outlet]
        NSTextField ProdNameLabelText1 { get; set; }

        [Outlet]
        NSTextField ProdNameLabelText2 { get; set; }

        [Outlet]
        NSButton StopButton { get; set; }

        [Outlet]
        NSTabViewItem Tab1 { get; set; }

        [Outlet]
        NSButton Tab1AddFiles { get; set; }

        [Outlet]
        NSButton Tab1AddFolder { get; set; }

        [Outlet]
        NSProgressIndicator Tab1BusyCursor { get; set; }

        [Outlet]
        NSButton Tab1Remove { get; set; }

        [Outlet]
        NSButton Tab1RemoveAll { get; set; }

        [Outlet]
        NSTableView Tab1Table { get; set; }

        [Outlet]
        NSTableColumn Tab1TableColumn1 { get; set; }

        [Outlet]
        NSTabViewItem Tab2 { get; set; }

        [Outlet]
        NSTextField Tab2Destination { get; set; }

        [Outlet]
        NSOutlineView Tab2OutlineView { get; set; }

        [Outlet]
        NSButton Tab2StopButton { get; set; }

        [Outlet]
        NSOutlineView Tab2Table { get; set; }

        [Outlet]
        NSTableColumn Tab2TableColumn1 { get; set; }

        [Outlet]
        NSProgressIndicator Tab2WaitCursor { get; set; }

        [Outlet]
        NSTextField Tab2WaitMessage { get; set; }

        [Outlet]
        NSTextField Tab2WaitMessage2 { get; set; }

        [Outlet]
        NSTabViewItem Tab3 { get; set; }

        [Outlet]
        NSBox Tab3Box2 { get; set; }

        [Outlet]
        NSButton Tab3Box2DestBrowseButton { get; set; }

        [Outlet]
        NSTextField Tab3Box2DestEdit { get; set; }

        [Outlet]
        NSTextField Tab3Box2DestText { get; set; }

        [Outlet]
        NSButton Tab3Box2THelp { get; set; }

        [Outlet]
        NSBox Tab3Box3 { get; set; }

        [Outlet]
        NSPopUpButton Tab3Box3C2 { get; set; }

        [Outlet]
        NSTextField Tab3Box3Text { get; set; }

        [Outlet]
        NSBox Tab3Box4 { get; set; }

        [Outlet]
        NSButton Tab3ContactRadio { get; set; }

        [Outlet]
        NSButton Tab3SingleVCF { get; set; }

        [Outlet]
        NSTableView Tab3Table { get; set; }

        [Outlet]
        NSTabViewItem Tab4 { get; set; }

        [Outlet]
        NSTextField Tab4FileCount { get; set; }

        [Outlet]
        NSTextField Tab4FileCountStatusText { get; set; }

        [Outlet]
        NSTextField Tab4ItemCountStatusText { get; set; }

        [Outlet]
        NSProgressIndicator Tab4ProgressBar { get; set; }

        [Outlet]
        NSTextField Tab4StatusText { get; set; }

        [Outlet]
        NSTextField Tab4StatusText3 { get; set; }

        [Outlet]
        NSTableView Tab4Table { get; set; }

        [Outlet]
        NSTableColumn Tab4TableColumn1 { get; set; }

        [Outlet]
        NSTableColumn Tab4TableColumn2 { get; set; }

        [Outlet]
        NSTableColumn Tab4TableColumn3 { get; set; }

        [Outlet]
        NSTableColumn Tab4TableColumn4 { get; set; }

        [Outlet]
        NSTabView TabView { get; set; }

        [Outlet]
        NSButton vCardRadio1 { get; set; }

        [Outlet]
        NSButton vCardRadio2 { get; set; }
    }
}
