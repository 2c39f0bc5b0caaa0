/*
 * Provides two modal dialogs that another view controller presents; that controller must set
 * Presentor before either dialog is dismissed. ActivateLicDlg takes an email and a license key. It
 * XORs each email character with a constant, hashes the result with MD5 and compares the uppercase
 * hex with the key. On a match, ActivateLic writes an encrypted config file under the user's home
 * folder, going through a temporary file and a .bkp copy when a config already exists. The path
 * fields used by the file methods are only filled in ViewWillAppear, so those methods rely on it
 * having run first. AboutUsDlg shows a product name chosen by Constants.strProdTypeG and opens web
 * pages from its buttons.
 */
using Foundation;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Data;
using AppKit;

namespace MacMBoxExport
{
    #region DIALOG CONTROLLERS

	/// <summary>
	/// Dialog that checks an email/license key pair and records a license type in the config file;
	/// on success it raises HideActButton and dismisses itself.
	/// </summary>
	[Register ("ActivateLicDlg")]
    public class ActivateLicDlg : NSViewController
    {
		/// <summary>
		/// Set by the presenting controller; OKButtonClick and a successful activation call
		/// DismissViewController on it, which throws NullReferenceException if it was never set.
		/// </summary>
		private NSViewController _presentor;	
		public NSViewController Presentor { get { return _presentor; } set { _presentor = value; } }
        /// <summary>
        /// Home folder path, filled in ViewWillAppear; null until then, like the two paths built
        /// from it.
        /// </summary>
        string strConfigBasePath;
        /// <summary>
        /// Product folder under the home folder; CreateConfigFile creates it on demand, and every
        /// config file name is resolved inside it.
        /// </summary>
        string CONFIGFILEPATH;
        /// <summary>
        /// Full path of the live config file, for example
        /// &lt;home&gt;/&lt;PRODUCTNAMEDIR&gt;/&lt;CONFIGFILE&gt;; ActivateLic tests it, moves it
        /// to a .bkp copy and replaces it.
        /// </summary>
        string CONFIGFILENAMEWITHPATH;
        /// <summary>
        /// Raised by RaiseHideActButton after a successful activation, with this dialog as sender
        /// and EventArgs.Empty.
        /// </summary>
        public EventHandler HideActButton;
				
        public ActivateLicDlg(IntPtr handle) : base(handle)
        {
        }

        [Outlet]
        AppKit.NSTextField EmailText { get; set; }

        [Outlet]
        AppKit.NSTextField LicText { get; set; }

        [Outlet]
        AppKit.NSTextField ProdNameLabelText { get; set; }

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
			// Mode 2 switches the product label to white text; a failure such as an unconnected
			// outlet is logged instead of stopping the dialog from loading.
			if (Constants.iBKModeG == 2) {
				try {
                    ProdNameLabelText.TextColor = NSColor.White;
				} catch (Exception ex){
					string strEx = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog (" " + strEx + " in VC.AFN01021");
				}
            }
		}

		public override void ViewWillAppear()
		{
            base.ViewWillAppear();

            try
            {
                ProdNameLabelText.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                // Hides the window's close button, so the dialog is closed through its own
                // buttons.
                View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;

                // The three paths are rebuilt each time the view appears; any exception is logged,
                // and the fields keep their previous values, which are null the first time.
                strConfigBasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
                CONFIGFILENAMEWITHPATH = CONFIGFILEPATH + "/" + Constants.CONFIGFILE;
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.ViewWillAppear");
            }
        }

        internal void RaiseHideActButton()
        {
            // The null test is needed because the delegate is null while nothing is subscribed.
            if (HideActButton != null)
                HideActButton(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the MD5 digest as 32 uppercase hex characters, two per byte; "X2" pads, so byte
        /// 10 gives "0A". Returns "" on failure, which GetEncryptedEmail treats as an error.
        /// </summary>
        public string GetMD5Hash(byte[] byteInput)
        {
            try
            {
                System.Security.Cryptography.MD5 hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hash = hasher.ComputeHash(byteInput);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.GetHashByte");
                return "";
            }
        }

        /// <summary>
        /// Same digest format as the byte overload, but the input is first encoded as ASCII, so any
        /// non-ASCII character becomes '?' before hashing.
        /// </summary>
        public string GetMD5Hash(string strInput)
        {
            try
            {
                byte[] sourceBytes = System.Text.Encoding.ASCII.GetBytes(strInput);

                System.Security.Cryptography.MD5 hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] hash = hasher.ComputeHash(sourceBytes);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.GetHashStr");
                return "";
            }
        }

        /// <summary>
        /// The cast keeps only the low 16 bits of iHashCode, and each UTF-16 char of the email is
        /// XORed with it; for example, with iHashCode 5 the char 'a' (0x61) becomes 'd' (0x64). The
        /// XORed chars are then UTF-8 encoded, so any char above 0x7F contributes two or more bytes
        /// to the hash input. A null email throws, and ApplyButtonClick's catch logs it.
        /// </summary>
        public string GetEncryptedEmail(string strEmailAdd, int iHashCode)
        {
            char cHashChar = (char)iHashCode;

            int iStrLen = strEmailAdd.Length;
            char[] strArray = new char[iStrLen];
            for (int i = 0; i < iStrLen; i++)
            {
                strArray[i] = (Char)(strEmailAdd[i] ^ cHashChar);
            }
            var inputBytes1 = System.Text.Encoding.UTF8.GetBytes(strArray);
            string strResult = GetMD5Hash(inputBytes1);
            // An empty digest means hashing failed: the user sees ErrorCode003 and gets "", which
            // can never equal a key that ApplyButtonClick has already checked is non-empty.
            if (strResult.Length <= 0)
            {
                NSAlert alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed("NSCaution"),
                    MessageText = "ErrorCode003: Error in product activation."
                };
                alert.RunModal();
                return "";
            }
            else
            {
                return strResult;
            }
        }

        /// <summary>
        /// Writes license type iLicType into the config file, then, once that succeeds, shows the
        /// success alert, raises HideActButton and dismisses the dialog, in that order. Relies on
        /// ViewWillAppear having set the path fields.
        /// </summary>
        public void ActivateLic(int iLicType)
        {
            // On first activation the config file is created directly; when that reports 1, the
            // helper has already shown its own alert and nothing more is done.
            if (!System.IO.File.Exists(CONFIGFILENAMEWITHPATH))
            {
                if (CreateNewConfigFileWithLicKey(Constants.CONFIGFILE, iLicType) == 1)
                {
                    return;
                }
            }
            else
            {
                // When a config already exists, a complete new file is written as Config1.plist
                // first, so the live file is untouched until the new one exists.
                if (CreateNewConfigFileWithLicKey("Config1.plist", iLicType) == 0)
                {
                    try
                    {
                        // Any older backup is removed first because File.Move throws when the
                        // destination already exists; a failure here is logged and activation
                        // stops.
                        if (System.IO.File.Exists(CONFIGFILENAMEWITHPATH + ".bkp"))
                        {
                            System.IO.File.Delete(CONFIGFILENAMEWITHPATH + ".bkp");
                        }
                    }
                    catch (Exception ex)
                    {
                        string strEx = String.Format("{0} exception caught", ex);
                        Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.Apply");
                        return;
                    }
                    // The live config becomes the .bkp copy; an exception from this Move is not
                    // caught here and reaches ApplyButtonClick's catch, which logs it.
                    System.IO.File.Move(CONFIGFILENAMEWITHPATH, (CONFIGFILENAMEWITHPATH + ".bkp"));

                    // After a successful move the live path is free, so the temporary
                    // Config1.plist is renamed into its place.
                    if (!System.IO.File.Exists(CONFIGFILENAMEWITHPATH))
                    {
                        System.IO.File.Move((CONFIGFILEPATH + "/Config1.plist"), CONFIGFILENAMEWITHPATH);
                    }
                    else
                    {
                        // If the live file is somehow still present, it is deleted and rewritten
                        // in place; a failed delete shows ErrorCode011 and stops before any
                        // success message.
                        try
                        {
                            System.IO.File.Delete(CONFIGFILENAMEWITHPATH);
                        }
                        catch (Exception ex)
                        {
                            string strEx = String.Format("{0} exception caught", ex);
                            NSAlert alert = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "ErrorCode011: Error in product activation.",
                                Icon = NSImage.ImageNamed("NSCaution"),
                            };
                            alert.RunModal();
                            return;
                        }

                        // Rewrites the live file directly; a failure shows ErrorCode007 and
                        // returns without raising HideActButton.
                        if (CreateNewConfigFileWithLicKey(Constants.CONFIGFILE, iLicType) != 0)
                        {
                            NSAlert alert1 = new NSAlert()
                            {
                                AlertStyle = NSAlertStyle.Warning,
                                MessageText = "ErrorCode007: Error in product activation.",
                                Icon = NSImage.ImageNamed("NSCaution")
                            };
                            alert1.RunModal();
                            return;
                        }
                    }
                }
            }
            // The success path: HideActButton is raised before the dialog is dismissed, so
            // subscribers run while the dialog is still presented.
            NSAlert alert2 = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                MessageText = "Success",
                InformativeText = "Your product activation is successful.",
                Icon = NSImage.ImageNamed("NSActionTemplate")
            };
            alert2.RunModal();
            RaiseHideActButton();
            Presentor.DismissViewController(this);
        }

        /// <summary>
        /// Builds a two-line config file: an encrypted header line from CreateConfigFile, then an
        /// encrypted "PType:n" line. Returns 0 on success or 1 on failure, after showing
        /// ErrorCode005 or ErrorCode006 or logging an exception.
        /// </summary>
        public int CreateNewConfigFileWithLicKey(string strFile, int iLicType)
        {
            try
            {
                int iresult = CreateConfigFile(strFile);
                if (iresult == 1)
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "ErrorCode005: Error in product activation.",
                        Icon = NSImage.ImageNamed("NSCaution")
                    };
                    alert.RunModal();
                    return 1;
                }

                string strPrType = "";
                // Types 1, 2 and 3 map to "PType:1", "PType:2" and "PType:3"; any other value
                // leaves "", which is still encrypted and appended as a line.
                if(iLicType == 1)
                {
                    strPrType = "PType:1";
                }
                if (iLicType == 2)
                {
                    strPrType = "PType:2";
                }
                else if (iLicType == 3)
                {
                    strPrType = "PType:3";
                }

                iresult = AddEntryInToConfigFile(strFile, strPrType);
                if (iresult == 1)
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = "ErrorCode006: Error in product activation.",
                        Icon = NSImage.ImageNamed("NSCaution")
                    };
                    alert.RunModal();
                    return 1;
                }

                return 0;
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.CreateNewConfigFileWithLicKey");
                return 1;
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so any earlier content of strFileName is
        /// replaced by the single encrypted header line. Returns 0 on success or 1 after logging.
        /// </summary>
        public int CreateConfigFile(string strFileName)
        {
            try
            {
                if (!System.IO.Directory.Exists(CONFIGFILEPATH))
                {
                    System.IO.Directory.CreateDirectory(CONFIGFILEPATH);
                }

                // The writer is closed before the stream; both are closed explicitly because no
                // using block is used here.
                System.IO.FileStream pFile = new System.IO.FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Create, FileAccess.ReadWrite);
                System.IO.StreamWriter sw = new System.IO.StreamWriter((pFile));
                string strText = Security.Encrypt((Constants.PRODUCTNAMEDIR + " config File"), Constants.ENC_DEC_KEY);
                sw.WriteLine(strText);
                sw.Close();
                pFile.Close();
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.CConfig");
                return 1;
            }

            return 0;
        }

        public int AddEntryInToConfigFile(string strFileName, string strData)
        {
            try
            {
                // FileMode.Append creates the file if it does not exist and otherwise adds
                // strData, encrypted, as a new last line. Returns 0 on success or 1 after logging.
                System.IO.FileStream pFile = new System.IO.FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Append, FileAccess.Write);
                System.IO.StreamWriter sw = new StreamWriter((pFile));
                string strText = Security.Encrypt(strData, Constants.ENC_DEC_KEY);
                sw.WriteLine(strText);
                sw.Close();
                pFile.Close();
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.AConfig");
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Decrypts the file line by line and returns the text that follows strDataToRead in the
        /// first line containing it. Returns "" when no line matches, and "1" after logging and
        /// showing an alert when opening, reading or decrypting fails.
        /// </summary>
        public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
        {
            string strTextDecrypted = "";
            try
            {

                System.IO.FileStream pFile1 = new System.IO.FileStream(CONFIGFILEPATH + "/" + strFileName, FileMode.Open, FileAccess.Read);
                System.IO.StreamReader sr = new System.IO.StreamReader(pFile1);
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string strLineDecrypted = Security.Decrypt(line, Constants.ENC_DEC_KEY);

                    // The match may be anywhere in the line, but the cut assumes strDataToRead is
                    // a prefix: the line "PType:2" with key "PType:" gives "2".
                    if (strLineDecrypted.Contains(strDataToRead))
                    {
                        strTextDecrypted = strLineDecrypted.Substring(strDataToRead.Length);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.RConfig");
                NSAlert alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    Icon = NSImage.ImageNamed("NSCaution"),
                    MessageText = "Product config file is missing. " + strEx
                };
                alert.RunModal();
                strTextDecrypted = "1";
            }

            return strTextDecrypted;
        }

        [Action("ApplyButtonClick:")]
        void ApplyButtonClick(Foundation.NSObject sender)
        {
            try
            {
                // Checks run in order: email present, key present, then hash match; each failure
                // shows its own alert and leaves the dialog open.
                string strEmail = EmailText.StringValue;
                if (strEmail.Length <= 0)
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed("NSCaution"),
                        MessageText = "Email id is missing. Please enter Email id."
                    };
                    alert.RunModal();
                    return;
                }

                string strLic = LicText.StringValue;
                if (strLic.Length <= 0)
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed("NSCaution"),
                        MessageText = "License key is missing. Please enter License key."
                    };
                    alert.RunModal();
                    return;
                }

                // The key is uppercased because GetMD5Hash produces uppercase hex, so a key typed
                // in lowercase is still accepted.
                string strLicUpper = strLic.ToUpper();
                // A matching key activates license type 2, which is written as "PType:2".
                if (GetEncryptedEmail(strEmail, Constants.HASHCODE1) == strLicUpper)
                {
                    ActivateLic(2);
                }
                else
                {
                    NSAlert alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        Icon = NSImage.ImageNamed("NSCaution"),
                        MessageText = "Wrong Email id or License key. Please enter the correct details."
                    };
                    alert.RunModal();
                }
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in ActivateLicDlg.Apply1");
            }
        }

        [Action("OKButtonClick:")]
        void OKButtonClick(Foundation.NSObject sender)
        {
            // Closes the dialog without writing anything.
            Presentor.DismissViewController(this);
        }

        /// <summary>
        /// Disposes each outlet that is still set and nulls it, so a second call skips it.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (EmailText != null)
            {
                EmailText.Dispose();
                EmailText = null;
            }

            if (LicText != null)
            {
                LicText.Dispose();
                LicText = null;
            }

            if (ProdNameLabelText != null)
            {
                ProdNameLabelText.Dispose();
                ProdNameLabelText = null;
            }
        }
    }

	[Register ("AboutUsDlg")]
    public class AboutUsDlg : NSViewController
    {
		private NSViewController _presentor;	
		public NSViewController Presentor { get { return _presentor; } set { _presentor = value; } }
				
        public AboutUsDlg(IntPtr handle) : base(handle)
        {
        }

        [Outlet]
        AppKit.NSTextField ProdNameLabelText { get; set; }

        [Outlet]
        AppKit.NSButton sales { get; set; }

        [Outlet]
        AppKit.NSButton support { get; set; }

        [Outlet]
        AppKit.NSTextField Text1 { get; set; }

        [Outlet]
        AppKit.NSTextField Text2 { get; set; }

        [Outlet]
        AppKit.NSTextField Text3 { get; set; }

        [Outlet]
        AppKit.NSButton website { get; set; }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // Same mode-2 white label handling as ActivateLicDlg.
            if (Constants.iBKModeG == 2)
            {
                try
                {
                    ProdNameLabelText.TextColor = NSColor.White;
                }
                catch (Exception ex)
                {
                    string strEx = String.Format("{0} exception caught", ex);
                    Log.WriteErrorLog(" " + strEx + " in VC.AFN01021");
                }
            }
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            try
            {
                ProdNameLabelText.StringValue = Constants.PRODUCTNAMEFORIMAGE1;
                View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;

                // The demo name is the default, so any strProdTypeG other than "2" or "3" shows
                // the demo name.
                string prodname = Constants.PRODUCTNAMEDEMO;
                if(Constants.strProdTypeG == "1")
                {
                    prodname = Constants.PRODUCTNAMEDEMO;
                }
                if (Constants.strProdTypeG == "2")
                {
                    prodname = Constants.STANDARD_PRODUCTNAME;
                }
                if (Constants.strProdTypeG == "3")
                {
                    prodname = Constants.PRO_PRODUCTNAME;
                }
                Text1.StringValue = prodname;
                Text2.StringValue = Constants.ABOUTUS_COPYRIGHT;
            }
            catch
            {
            }
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
        }

        #region Actions

        [Action("AboutBoxURL1:")]
        void AboutBoxURL1(Foundation.NSObject sender)
        {
            try
            {
                // Hands the website address to Process.Start; a failure is only logged.
                System.Diagnostics.Process.Start(Constants.WEBSITE);
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in AUD.001 func");
            }
        }

        [Action("AboutBoxURL2:")]
        void AboutBoxURL2(Foundation.NSObject sender)
        {
            try
            {
                // Hands the purchase address to Process.Start; a failure is only logged.
                System.Diagnostics.Process.Start(Constants.BUYURL);
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in AUD.001 func");
            }
        }

        [Action("AboutBoxURL3:")]
        void AboutBoxURL3(Foundation.NSObject sender)
        {
            try
            {
                // Hands the support address to Process.Start; a failure is only logged.
                System.Diagnostics.Process.Start(Constants.SUPPORTURL);
            }
            catch (Exception ex)
            {
                string strEx = String.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strEx + " in AUD.001 func");
            }
        }

        /// <summary>
        /// OK Button Click
        /// </summary>
        [Action("OkButtonClick:")]
        void OkButtonClick(Foundation.NSObject sender)
        {
            // Requires Presentor to have been set by the presenting controller.
            Presentor.DismissViewController(this);
        }

        #endregion

        /// <summary>
        /// Disposes each outlet that is still set and nulls it, so a second call skips it.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (ProdNameLabelText != null)
            {
                ProdNameLabelText.Dispose();
                ProdNameLabelText = null;
            }

            if (Text1 != null)
            {
                Text1.Dispose();
                Text1 = null;
            }

            if (Text2 != null)
            {
                Text2.Dispose();
                Text2 = null;
            }

            if (Text3 != null)
            {
                Text3.Dispose();
                Text3 = null;
            }

            if (website != null)
            {
                website.Dispose();
                website = null;
            }

            if (support != null)
            {
                support.Dispose();
                support = null;
            }

            if (sales != null)
            {
                sales.Dispose();
                sales = null;
            }
        }
    }
    #endregion
}
