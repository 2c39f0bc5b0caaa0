/*
 * Drives the app through one scripted run per user job, each starting from a cleaned state in the
 * trial. Each run's transcript and the files it leaves behind are then checked. Run takes a list
 * of steps and returns a transcript in which each step is echoed as a "> " line, with alerts and
 * "show" dumps following in order. A step that follows a click opening a dialog serves as that
 * dialog's reply. People and Contacts write the CSV inputs; the vCards, the SavingLog report and
 * the error log are read back afterwards.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static MacMBoxExport.Tests.ProgramRun;

namespace MacMBoxExport.Tests
{
    // One test a job of ../shared/JOBS.md, each from the start, in the trial (no activation).
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Clean runs before each one and no test
        /// sees files, logs or config left by another.
        /// </summary>
        public JobTests()
        {
            Clean();
        }

        private static string People()
        {
            // Ann's note holds doubled quotes and a comma, and Bob's holds a line break, so both
            // quoting rules of CSV reach the converter; Job13 checks how each comes out.
            return Csv("people.csv", "Name,Email,Phone,Notes", "Ann Lee,ann@x.org,123,\"says \"\"hi\"\", twice\"", "Bob Ray,bob@x.org,456,\"line1\nline2\"");
        }

        private static string Contacts(string strName, int iCount)
        {
            return Csv(strName, new[] { "Full Name,E-mail" }.Concat(Enumerable.Range(1, iCount).Select(i => "P" + i + ",p" + i + "@x.org")).ToArray());
        }

        [Fact]
        public void Job01_OpensTheMainWindowInTheTrial()
        {
            // The first show dumps the window as it opens, which is where the Files tab and the
            // 29-item encoding list are checked.
            string strOut = Run("show", ToMapping(People()), "show");
            Assert.Contains("window: TalsaTix CSV to vCard Converter v25.9.1 (Demo)\nProdNameLabelText1: TalsaTix CSV to vCard Converter\n"
                + "ProdNameLabelText2: CONVERT CSV FILES to vCard\nActLic: Activate\n", strOut);
            Assert.Contains("tab: Files\n", strOut);
            Assert.Contains("EncodingPopUp: Default (29 items)\n", strOut);
            Assert.True(Directory.Exists(Logs));
        }

        [Fact]
        public void Job02_AddsEachCsvFileOnce()
        {
            string strA = People(), strB = Contacts("b.csv", 1);
            // The two paths joined by ';' answer the first Add Files dialog as one multi-file
            // choice; adding strA a second time must not make a third row.
            string strOut = Run("click Add Files", strA + ";" + strB, "click Add Files", strA, "show");
            // The expected text runs straight from row 1 into the Add Files button, so any extra
            // row fails the match.
            Assert.Contains("Tab1Table:\n  0: " + strA + "\n  1: " + strB + "\nAdd Files", strOut);
        }

        [Fact]
        public void Job03_AddsAFolder()
        {
            // Add Folder receives the directory that Contacts created, and the table lists the
            // folder itself, not its files.
            string strDir = Path.GetDirectoryName(Contacts("dir/a.csv", 1));
            string strOut = Run("click Add Folder", strDir, "show");
            Assert.Contains("Tab1Table:\n  0: " + strDir + "\nAdd Files", strOut);
        }

        [Fact]
        public void Job04_RemovesSelectedRowsAndAll()
        {
            string strA = Contacts("a.csv", 1), strB = Contacts("b.csv", 1), strC = Contacts("c.csv", 1);
            // The first Remove runs on an empty table to draw the warning. Rows 0 and 2 are then
            // removed, leaving strB, which the Scan tree confirms. Back, Remove All and a final
            // Next then run with nothing listed.
            string strOut = Run("click Remove", "click Add Files", string.Join(";", strA, strB, strC), "select Tab1Table 0 2", "click Remove",
                "click Next", "wait", "show", "click Back", "click Remove All", "show", "click Next");
            Assert.StartsWith("> click Remove\nalert Warning: You have not selected any files or folders.\n", strOut);
            // Tree rows read index, two spaces of indent per level under Root, name, then tick
            // state.
            Assert.Contains("  0: Root [x]\n  1:   " + strB + " [x]\nTab2Destination", strOut);
            Assert.Contains("Tab1Table:\nAdd Files", strOut);
            Assert.EndsWith("> click Next\nalert Warning: You have not selected any files or folders.\n", strOut);
        }

        [Fact]
        public void Job05_ScansFilesAndFoldersIntoATree()
        {
            string strOne = Contacts("one.csv", 1);
            string strDir = Path.GetDirectoryName(Contacts("dir/top.csv", 1));
            Contacts("dir/sub/deep.csv", 1);
            // An empty CSV and a non-CSV file sit beside the real ones; neither may appear in the
            // scanned tree.
            File.WriteAllText(Path.Combine(strDir, "empty.csv"), "");
            File.WriteAllText(Path.Combine(strDir, "notes.txt"), "Name\nA\n");
            string strOut = Run("click Add Files", strOne, "click Add Folder", strDir, "click Next", "wait", "show");
            // Top-level entries keep full paths; entries found inside a scanned folder show only
            // their names, one level deeper each.
            Assert.Contains("  0: Root [x]\n  1:   " + strOne + " [x]\n  2:   " + strDir + " [x]\n", strOut);
            Assert.Contains(":     top.csv [x]\n", strOut);
            Assert.Contains(":     sub [x]\n", strOut);
            Assert.Contains(":       deep.csv [x]\n", strOut);
            Assert.DoesNotContain("empty.csv", strOut);
            Assert.DoesNotContain("notes.txt", strOut);
            Assert.Contains("Tab2WaitMessage2: csv files scanning is complete\n", strOut);
        }

        [Fact]
        public void Job06_StopsAScan()
        {
            // A thousand files keep the scan busy long enough for Stop, sent right after Next with
            // no wait, to land before it ends.
            for (int i = 0; i < 1000; i++)
            {
                Contacts("big/f" + i + ".csv", 1);
            }
            string strOut = Run("click Add Folder", Path.Combine(Data, "big"), "click Next", "click Stop", "wait", "show");
            Assert.Contains("alert Informational: Aborted | Are you sure, you want to stop ?\n", strOut);
            Assert.Contains("Tab2WaitMessage2: csv files scanning is aborted\n", strOut);
            // Where the scan stops varies, so the check only needs fewer than all 1000 files
            // listed.
            Assert.True(Regex.Matches(strOut, @"f\d+\.csv \[x\]").Count < 1000);
        }

        [Fact]
        public void Job07_ChoosesTheDestination()
        {
            // Show runs before and after Browse, so the destination is seen moving from the
            // Desktop default to Dest.
            string strOut = Run("click Add Files", People(), "click Next", "wait", "show", "click Browse", Dest, "show", "click Next", Export);
            Assert.Contains("Tab2Destination: " + Desktop + "\n", strOut);
            Assert.Contains("Tab2Destination: " + Dest + "\n", strOut);
            Assert.Contains("FN:Ann Lee", Vcf("people.vcf"));
        }

        [Fact]
        public void Job08_LeavesOutUntickedFilesAndFolders()
        {
            string strOne = People();
            string strDeep = Contacts("dir/sub/deep.csv", 1);
            // Row 2 is the dir folder, whose box is toggled off; after going back, row 0, Root, is
            // unticked too, leaving nothing selected.
            string strOut = Run("click Add Files", strOne, "click Add Folder", Path.Combine(Data, "dir"), "click Next", "wait",
                "cell Tab2Table 2 Files", "show", "click Browse", Dest, "click Next", Export, "click Back", "click Back", "cell Tab2Table 0 Files", "click Next");
            // Unticking a folder clears every row below it as well.
            Assert.Contains("  2:   " + Path.Combine(Data, "dir") + " [ ]\n  3:     sub [ ]\n  4:       deep.csv [ ]\n", strOut);
            // Conversion rows read path, total, converted, failed and status, with the path shown
            // minus its first character, hence Substring(1).
            Assert.Contains("Tab4Table:\n  0: " + strOne.Substring(1) + " | 2 | 2 | 0 | Complete\nTab4ProgressBar", strOut);
            Assert.DoesNotContain(strDeep.Substring(1), strOut);
            // With Root unticked no file remains, so Next warns just as for an empty list.
            Assert.EndsWith("> click Next\nalert Warning: You have not selected any files or folders.\n", strOut);
        }

        [Fact]
        public void Job09_MapsEachColumnToItsBestVCardField()
        {
            // Name maps to Full Name and Phone to Home Phone, while Email and Notes match fields
            // of their own name; every popup offers 36 items.
            string strOut = Run(ToMapping(People()), "show");
            Assert.Contains("tab: Mapping\nTab3ContactRadio: Contact field mapping [x]\nTab3Table:\n"
                + "  0: Name | Full Name | Select (36 items)\n  1: Email | Email | Select (36 items)\n"
                + "  2: Phone | Home Phone | Select (36 items)\n  3: Notes | Notes | Select (36 items)\n", strOut);
            // A header that equals a field name exactly, here Middle Name, maps to that field.
            strOut = Run(ToMapping(Csv("names.csv", "First Name,Middle Name,Last Name", "Ann,Marie,Lee")), "show");
            Assert.Contains("  1: Middle Name | Middle Name | Select (36 items)\n", strOut);
        }

        [Fact]
        public void Job10_ChangesAMapping()
        {
            // Row 2 is the Phone column; choosing Mobile Phone turns the written TEL type from
            // HOME to CELL.
            string strOut = Run(ToMapping(People()), "cell Tab3Table 2 Select Mobile Phone", "wait", "show", Export);
            Assert.Contains("  2: Phone | Mobile Phone | Select (36 items)\n", strOut);
            Assert.Contains("TEL;TYPE=CELL;TYPE=VOICE:123\n", Vcf("people.vcf"));
            Assert.DoesNotContain("TEL;TYPE=HOME", Vcf("people.vcf"));
        }

        [Fact]
        public void Job11_AddsACustomField()
        {
            // AddFieldCheck enables the text box. Once X-CODE is added and Phone is mapped to it,
            // the number is written as an X-CODE line and no TEL line is written.
            string strOut = Run(ToMapping(People()), "click AddFieldCheck", "type AddFieldText X-CODE", "click Add", "show",
                "cell Tab3Table 2 Select X-CODE", "wait", Export);
            // One added field grows every popup from 36 to 37 items, so all 4 rows must show it.
            Assert.Equal(4, Regex.Matches(strOut, @"\| Select \(37 items\)").Count);
            Assert.Contains("X-CODE:123\n", Vcf("people.vcf"));
            Assert.DoesNotContain("TEL;", Vcf("people.vcf"));
        }

        [Fact]
        public void Job12_WritesTheChosenFormInTheChosenEncoding()
        {
            // vCardRadio2 picks the other vCard form, whose EMAIL line joins its types with commas
            // and adds pref, unlike the one in Job13.
            Run(ToMapping(People()), "click vCardRadio2", "select EncodingPopUp Unicode", Export);
            // Single() requires the export to have made exactly one folder under Dest; the file is
            // read raw there to see its first bytes.
            string strDated = Directory.GetDirectories(Dest).Single();
            byte[] bVcf = File.ReadAllBytes(Path.Combine(strDated, "people.vcf"));
            // FF FE is the UTF-16 little-endian byte-order mark that Encoding.Unicode writes, so
            // the same encoding decodes the text.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, bVcf.Take(2));
            Assert.Contains("EMAIL;TYPE=HOME,INTERNET,pref:ann@x.org\n", Encoding.Unicode.GetString(bVcf));
        }

        [Fact]
        public void Job13_ConvertsFilesAndFoldersWithinTheTrial()
        {
            string strPeople = People();
            string strSeven = Contacts("dir/seven.csv", 7);
            string strTwo = Contacts("dir/sub/two.csv", 2);
            string strOut = Run("click Add Files", strPeople, "click Add Folder", Path.Combine(Data, "dir"), "click Next", "wait",
                "click Browse", Dest, "click Next", Export);
            Assert.Contains("alert Informational: Conversion Complete | csv file conversion completed successfully.", strOut);
            Assert.Contains("alert Informational: Trial version |", strOut);
            // The trial converts at most five contacts per file: people.csv and two.csv convert
            // fully, while seven.csv gives 7 total, 5 converted, 0 failed.
            Assert.Contains("Tab4Table:\n  0: " + strPeople.Substring(1) + " | 2 | 2 | 0 | Complete\n", strOut);
            Assert.Contains(strSeven.Substring(1) + " | 7 | 5 | 0 | Complete\n", strOut);
            Assert.Contains(strTwo.Substring(1) + " | 2 | 2 | 0 | Complete\n", strOut);
            Assert.Contains("Tab4ProgressBar: 100\n", strOut);
            // Ann's doubled quotes collapse to one and her comma is escaped as \,; Bob's line
            // break is kept inside the note, as the next check shows.
            Assert.Contains("BEGIN:VCARD\nVERSION:3.0\nFN:Ann Lee\nEMAIL;TYPE=HOME;INTERNET:ann@x.org\nTEL;TYPE=HOME;TYPE=VOICE:123\n"
                + "Note:says \"hi\"\\, twice\nEND:VCARD\n", Vcf("people.vcf"));
            Assert.Contains("Note:line1\nline2\nEND:VCARD\n", Vcf("people.vcf"));
            // CSVs found inside an added folder go to Contacts.vcf in a matching folder, not to a
            // file named after the CSV; dir's holds five cards.
            Assert.Equal(5, Regex.Matches(Vcf("dir/Contacts.vcf"), "BEGIN:VCARD").Count);
            Assert.Contains("FN:P2\nEMAIL;TYPE=HOME;INTERNET:p2@x.org\n", Vcf("dir/sub/Contacts.vcf"));
            string strReport = File.ReadAllText(Path.Combine(Logs, "SavingLog.txt"));
            Assert.Contains("File: " + strSeven.Substring(1) + "\nTotal contacts count: 7\nConverted contacts Count: 5\nFailed contacts Count: 0\n", strReport);
            Assert.Contains("Conversion completed successfully", strReport);

            // A destination that takes no new folder (/proc, even for root): the export ends and says so.
            strOut = Run("click Add Folder", Path.Combine(Data, "dir"), "click Next", "wait", "click Browse", "/proc", "click Next", Export);
            // When the output folder cannot be made, the run ends on the Aborted alert with Back
            // still shown.
            Assert.Contains("alert Informational: Aborted | csv file conversion is not complete due to some error.", strOut);
            Assert.Contains("BackButton: Back\n", strOut);
        }

        [Fact]
        public void Job14_StopsAConversionAndShowsTheReport()
        {
            // 200000 rows keep the first file converting long enough for Stop, sent after the
            // pause, to catch it.
            string strHuge = Contacts("huge.csv", 200000);
            string strPeople = People();
            string strOut = Run(ToMapping(strHuge, strPeople), "click Export", "pause 300", "click Stop", "wait", "show", "click Show Report");
            Assert.Contains("alert Informational: Aborted | Are you sure, you want to stop ?\n", strOut);
            Assert.Contains("alert Informational: Conversion Aborted |", strOut);
            // The huge file stops at five converted and is marked aborted; people.csv, next in
            // line, never starts.
            Assert.Contains("  0: " + strHuge.Substring(1) + " | 200000 | 5 | 0 | aborted\nTab4ProgressBar", strOut);
            Assert.DoesNotContain(strPeople.Substring(1) + " |", strOut);
            Assert.Contains("Conversion aborted.", File.ReadAllText(Path.Combine(Logs, "SavingLog.txt")));
            Assert.Contains("in VC.T4StopButtonClick func", ErrorLog());
        }

        [Fact]
        public void Job15_GoesBackTabByTab()
        {
            // Each Back moves one tab: from the Export result to Mapping, then to Scan, then to
            // Files.
            string strOut = Run(ToMapping(People()), Export, "click Back", "show", "click Back", "show", "click Back", "show");
            Assert.Contains("tab: Mapping\n", strOut);
            Assert.Contains("BackButton: Back\nNextButton: Export\nStopButton: Stop (hidden)\n> click Back\n", strOut);
            Assert.Contains("tab: Scan\n", strOut);
            Assert.Contains("BackButton: Back\nNextButton: Next\nStopButton: Stop (hidden)\n> click Back\n", strOut);
            // On the first tab Back is both hidden and disabled, and the file added by ToMapping
            // is still listed.
            Assert.EndsWith("tab: Files\nTab1Table:\n  0: " + Path.Combine(Data, "people.csv") + "\nAdd Files\nAdd Folder\nRemove\nRemove All\n"
                + "FirstProgressBar: 0 (hidden)\nBackButton: Back (hidden) (disabled)\nNextButton: Next\nStopButton: Stop (hidden)\n", strOut);
        }

        [Fact]
        public void Job16_ShowsAboutWithItsLinks()
        {
            // Website, Buy and Support each leave one AUD.001 entry in the error log; OK closes
            // About and returns to the main window.
            string strOut = Run("click About", "show", "click Website", "click Buy", "click Support", "click OK", "show");
            Assert.Contains("window: About\nProdNameLabelText: TalsaTix CSV to vCard Converter\n"
                + "Text1: TalsaTix CSV to vCard Converter v25.9.1 (Demo)\nText2: Copyright (C) 2025 TalsaTix\n", strOut);
            Assert.Equal(3, Regex.Matches(ErrorLog(), "in AUD.001 func").Count);
            Assert.Contains("> click OK\n> show\nwindow: TalsaTix CSV to vCard Converter v25.9.1 (Demo)\n", strOut);
        }

        [Fact]
        public void Job17_ActivationWarnsOnMissingOrWrongDetails()
        {
            // Apply runs three times as the form fills: empty, email only, then email with a
            // made-up key. Each run draws one warning, in that order.
            string strOut = Run("click Activate", "show", "click Apply", "type EmailText ann@x.org", "click Apply",
                "type LicText 0123456789ABCDEF", "click Apply", "click Cancel", "show");
            Assert.Contains("window: Activate\nProdNameLabelText: TalsaTix CSV to vCard Converter\nEmailText: \nLicText: \n", strOut);
            Assert.Contains("> click Apply\nalert Warning: Email id is missing. Please enter Email id.\n"
                + "> type EmailText ann@x.org\n> click Apply\nalert Warning: License key is missing. Please enter License key.\n"
                + "> type LicText 0123456789ABCDEF\n> click Apply\nalert Warning: Wrong Email id or License key. Please enter the correct details.\n", strOut);
            Assert.Contains("> click Cancel\n> show\nwindow: TalsaTix CSV to vCard Converter v25.9.1 (Demo)\n", strOut);
            Assert.Contains("ActLic: Activate\n", strOut);
            // A failed activation writes no config file, so the app stays in the trial.
            Assert.False(File.Exists(Config));
        }

        [Fact]
        public void Job18_HandsHelpBuyAndSupportToTheOpener()
        {
            // Only the error-log entry each button leaves is checked, with one tag per button.
            Run("click Help", "click Buy", "click Support");
            string strErrors = ErrorLog();
            Assert.Contains("in VC.HBC01", strErrors);
            Assert.Contains("in VC.BBC01", strErrors);
            Assert.Contains("in VC.SBC01", strErrors);
        }
    }
}
