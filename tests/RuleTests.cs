/*
 * Checks rules the jobs depend on, some by calling classes directly and some through scripted
 * runs. Security must round-trip a line and reject plain text. Ticks in the scan tree decide what
 * GetSelectedItems collects. A folder without CSVs and an unreadable config each draw an alert,
 * after which the app carries on.
 */
using System;
using System.IO;
using AppKit;
using Xunit;
using static MacMBoxExport.Tests.ProgramRun;

namespace MacMBoxExport.Tests
{
    // The rules and error paths the jobs rest on.
    public class RuleTests
    {
        /// <summary>
        /// A fresh instance per test means Clean runs before each one.
        /// </summary>
        public RuleTests()
        {
            Clean();
        }

        [Fact]
        public void SecurityGivesTheTextBackAndRefusesALineThatIsNoCipherText()
        {
            string strLine = Security.Encrypt("PType:2", Constants.ENC_DEC_KEY);
            // The cipher text must not show the plain text, and decrypting with the same key
            // returns it.
            Assert.DoesNotContain("PType", strLine);
            Assert.Equal("PType:2", Security.Decrypt(strLine, Constants.ENC_DEC_KEY));
            // A line that was never encrypted makes Decrypt throw.
            Assert.ThrowsAny<Exception>(() => Security.Decrypt("PType:2", Constants.ENC_DEC_KEY));
        }

        [Fact]
        public void UntickingAFolderLeavesOutItsFilesAndTickingAFileBringsItBack()
        {
            // A small tree is built by hand: Root, folder /d and its two files, each with State 2.
            Node root = new Node("Root", "Root", "Root", 101, 0, 0, 0, 0) { State = 2 };
            Node folder = Child(root, "/d", 1);
            Node fileA = Child(folder, "/d/a.csv", 2);
            Child(folder, "/d/b.csv", 2);
            Tab2TableDelegate tickDelegate = new Tab2TableDelegate(new Tab2TableDataSource(root));
            NSOutlineView outline = new NSOutlineView();

            ((NSButton)tickDelegate.GetView(outline, new NSTableColumn(), folder)).PerformClick(null);
            Assert.Empty(Selected(root).inputListFin);

            ((NSButton)tickDelegate.GetView(outline, new NSTableColumn(), fileA)).PerformClick(null);
            Assert.Equal(new[] { "/d/a.csv" }, Selected(root).inputListFin);
        }

        private static Node Child(Node parent, string strPath, int iFlag)
        {
            // Both Parent and the parent's NodeList are set, so the node is reachable from either
            // side.
            Node node = new Node(strPath, strPath, "", 0, 0, iFlag, 0, 0) { State = 2, Parent = parent };
            parent.NodeList.Add(node);
            return node;
        }

        private static ViewController Selected(Node root)
        {
            // The controller is made on IntPtr.Zero and only runs GetSelectedItems, whose result
            // is read from inputListFin.
            ViewController controller = new ViewController(IntPtr.Zero);
            controller.GetSelectedItems(root);
            return controller;
        }

        [Fact]
        public void AFolderWithoutCsvFilesIsNoValidInput()
        {
            Directory.CreateDirectory(Path.Combine(Data, "none"));
            File.WriteAllText(Path.Combine(Data, "none", "notes.txt"), "Name\nA\n");
            // A folder holding only a .txt file still shows in the tree, but the scan raises the
            // critical no-valid-file alert.
            string strOut = Run("click Add Folder", Path.Combine(Data, "none"), "click Next", "wait", "show");
            Assert.Contains("alert Critical: No valid csv file found.\n", strOut);
            Assert.Contains("Tab2Table:\n  0: Root [x]\n  1:   " + Path.Combine(Data, "none") + " [x]\nTab2Destination", strOut);
        }

        [Fact]
        public void UntickedMappingDisablesThePopUpsAndMatchesColumnsByName()
        {
            string strCsv = Csv("people.csv", "Name,Phone", "Ann Lee,123");
            // Unticking contact mapping disables the popups, so the change is refused. Phone is
            // then written as a WORK TEL line, though its popup still reads Home Phone.
            string strOut = Run(ToMapping(strCsv), "click Tab3ContactRadio", "show", "cell Tab3Table 1 Select Mobile Phone", Export);
            Assert.Contains("  1: Phone | Home Phone | Select (36 items) (disabled)\n", strOut);
            Assert.Contains("> cell Tab3Table 1 Select Mobile Phone\nTab3Table 1 Select is disabled\n", strOut);
            Assert.Contains("FN:Ann Lee\nTEL;TYPE=WORK;TYPE=VOICE:123\n", Vcf("people.vcf"));
        }

        [Fact]
        public void AnUnreadableConfigFileAlertsAndFallsBackToTheTrial()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Config));
            // A config holding an arbitrary text line draws ErrorCode008 before the window shows;
            // the app then runs as the trial.
            File.WriteAllText(Config, "not a config line\n");
            string strOut = Run("show");
            Assert.StartsWith("alert Warning: ErrorCode008: Error in reading product config file. \n", strOut);
            Assert.Contains("window: TalsaTix CSV to vCard Converter v25.9.1 (Demo)\n", strOut);
            Assert.Contains("ActLic: Activate\n", strOut);
        }
    }
}
