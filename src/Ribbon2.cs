/*
 * Adds an Excel ribbon tab whose buttons send the text of the selected cells through one shared
 * `AddInTenji.AddInTenjiCall` instance and write the results back into those cells. On load, the
 * ribbon appends the install folder to this process's PATH and then calls `Init`. If `Init` fails,
 * every control is disabled. Labels are then chosen by UI culture. The convert buttons all go
 * through `EachFilledCell`, which passes each non-empty cell and its text to a lambda. The format
 * button only changes the active sheet's page setup.
 */
using System;
using Microsoft.Office.Tools.Ribbon;

namespace ExcelAddIn2013Tenji
{
    public partial class Ribbon2 : RibbonBase
    {
        /// <summary>
        /// The one instance used by every handler: `Init` is called on it in `Ribbon2_Load`, then
        /// `Wakachi`, `Tenji` and `Kana` are called on it from the buttons.
        /// </summary>
        private AddInTenji.AddInTenjiCall tenjiCall = new AddInTenji.AddInTenjiCall();
        // 現在の値
        private const int LM_CharaSize = 32;
        private const int LM_LCharaSize = 26;
        private const int LM_PageCharaSize = 704;
        private const int LM_LPageCharaSize = 486;
        private const int LM_L_FontSize = 28;
        private const int LM_FontSize = 24;
        /// <summary>
        /// Wrap width used by `input_button_Click`; it starts at 32 and is only ever reset to 32.
        /// </summary>
        private int MaxCharaSize = LM_CharaSize;
        private int MaxPageCharaSize = LM_PageCharaSize;
        /// <summary>
        /// Overwritten for each cell the input button converts, so after a run it holds the last
        /// converted cell's result.
        /// </summary>
        public string tenjiStr;

        private System.ComponentModel.IContainer components;
        internal RibbonTab TenjiTab;
        internal RibbonGroup group1;
        internal RibbonDropDown dropDownFont;
        internal RibbonButton wakachi_button;
        internal RibbonButton input_button;
        internal RibbonButton reconv_button;
        internal RibbonButton format_button;
        internal RibbonButton ver_button;

        public Ribbon2()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events; `Ribbon2_Load` later replaces the labels and
        /// the dropdown items set here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon2));
            RibbonDropDownItem ribbonDropDownItemImpl1 = Factory.CreateRibbonDropDownItem();
            TenjiTab = Factory.CreateRibbonTab();
            group1 = Factory.CreateRibbonGroup();
            wakachi_button = Factory.CreateRibbonButton();
            input_button = Factory.CreateRibbonButton();
            reconv_button = Factory.CreateRibbonButton();
            format_button = Factory.CreateRibbonButton();
            dropDownFont = Factory.CreateRibbonDropDown();
            ver_button = Factory.CreateRibbonButton();
            TenjiTab.SuspendLayout();
            group1.SuspendLayout();
            SuspendLayout();
            // TenjiTab
            TenjiTab.Groups.Add(group1);
            resources.ApplyResources(TenjiTab, "TenjiTab");
            TenjiTab.Name = "TenjiTab";
            // group1
            group1.Items.Add(wakachi_button);
            group1.Items.Add(input_button);
            group1.Items.Add(reconv_button);
            group1.Items.Add(format_button);
            group1.Items.Add(dropDownFont);
            group1.Items.Add(ver_button);
            resources.ApplyResources(group1, "group1");
            group1.Name = "group1";
            // wakachi_button
            wakachi_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(wakachi_button, "wakachi_button");
            wakachi_button.Name = "wakachi_button";
            wakachi_button.ShowImage = true;
            wakachi_button.Click += new RibbonControlEventHandler(wakachi_button_Click);
            // input_button
            input_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(input_button, "input_button");
            input_button.Name = "input_button";
            input_button.ShowImage = true;
            input_button.Click += new RibbonControlEventHandler(input_button_Click);
            // reconv_button
            reconv_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(reconv_button, "reconv_button");
            reconv_button.Name = "reconv_button";
            reconv_button.ShowImage = true;
            reconv_button.Click += new RibbonControlEventHandler(reconv_button_Click);
            // format_button
            format_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(format_button, "format_button");
            format_button.Name = "format_button";
            format_button.ShowImage = true;
            format_button.Click += new RibbonControlEventHandler(format_button_Click);
            // dropDownFont
            resources.ApplyResources(ribbonDropDownItemImpl1, "ribbonDropDownItemImpl1");
            ribbonDropDownItemImpl1.OfficeImageId = "0";
            ribbonDropDownItemImpl1.Tag = "0";
            dropDownFont.Items.Add(ribbonDropDownItemImpl1);
            resources.ApplyResources(dropDownFont, "dropDownFont");
            dropDownFont.Name = "dropDownFont";
            dropDownFont.SelectionChanged += new RibbonControlEventHandler(dropDownFont_SelectionChanged);
            // ver_button
            ver_button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            resources.ApplyResources(ver_button, "ver_button");
            ver_button.Name = "ver_button";
            ver_button.ShowImage = true;
            ver_button.Click += new RibbonControlEventHandler(ver_button_Click);
            // Ribbon2
            Name = "Ribbon2";
            RibbonType = "Microsoft.Excel.Workbook";
            Tabs.Add(TenjiTab);
            Load += new RibbonUIEventHandler(Ribbon2_Load);
            TenjiTab.ResumeLayout(false);
            TenjiTab.PerformLayout();
            group1.ResumeLayout(false);
            group1.PerformLayout();
            ResumeLayout(false);
        }

        private void Ribbon2_Load(object sender, RibbonUIEventArgs e)
        {
            // addInTenji.dllの場所を環境変数へ登録する。
            var path = Environment.GetEnvironmentVariable("path", EnvironmentVariableTarget.Process);
            var installFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\VELTEVIK\\ExcelAddIn2013TenjiSetup";
            // Joins the folder with exactly one ';': "C:\a" and "C:\a;" both become "C:\a;"
            // followed by the folder, and an unset PATH becomes the folder alone.
            if (path == null)
            { path = installFolder; }
            else if (path.EndsWith(";"))
            { path = path + installFolder; }
            else
            { path = path + ";" + installFolder; }
            // The Process target changes only this Excel process's environment, so the system and
            // user PATH are left untouched.
            Environment.SetEnvironmentVariable("path", path, EnvironmentVariableTarget.Process);
            GlobalVar.ButtonEnable = true;
            // PATH is updated first so this call runs with the install folder on the search path.
            // Any nonzero return disables all six controls, and `GlobalVar.ButtonEnable` records
            // the result.
            if (tenjiCall.Init() != 0)
            {
                //addInTenji.dllが検出できないのでボタン押下を無効
                GlobalVar.ButtonEnable = false;
                // 点字表示設定
                wakachi_button.Enabled = false;
                input_button.Enabled = false;

                // 再変換
                reconv_button.Enabled = false;

                // フォントサイズ設定
                dropDownFont.Enabled = false;
                // 点字表示バージョン情報
                ver_button.Enabled = false;

                // 表示設定
                format_button.Enabled = false;
            }
            // Removes the item added in `InitializeComponent` so that the list holds only the
            // entries added below.
            dropDownFont.Items.Clear();
            // Culture names such as "ja-JP" take the `_ja` resource strings; every other culture
            // gets the default strings.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja"))
            {
                TenjiTab.Label = Resource.label_TenjiTab_ja;
                wakachi_button.Label = Resource.label_wakachi_ja;
                input_button.Label = Resource.label_input_ja;
                group1.Label = Resource.label_group_ja;

                reconv_button.Label = Resource.label_reconv_ja;

                format_button.Label = Resource.label_config_ja;

                dropDownFont.Label = Resource.label_fontsize_ja;
                ver_button.Label = Resource.label_info_ja;

                // Each entry is "label:id", split at the first colon, so "24pt:0" gives Label
                // "24pt" and OfficeImageId "0".
                foreach (string s in new string[] { "24pt:0"})
                {
                    RibbonDropDownItem item = Factory.CreateRibbonDropDownItem();
                    item.Label = s.Substring(0, s.IndexOf(":"));
                    item.OfficeImageId = s.Substring(s.IndexOf(":") + 1);
                    dropDownFont.Items.Add(item);
                }
            }
            else
            {
                TenjiTab.Label = Resource.label_TenjiTab;
                wakachi_button.Label = Resource.label_wakachi;
                input_button.Label = Resource.label_input;
                group1.Label = Resource.label_group;

                reconv_button.Label = Resource.label_reconv;

                format_button.Label = Resource.label_config;

                dropDownFont.Label = Resource.label_fontsize;
                ver_button.Label = Resource.label_info;

                foreach (string s in new string[] { "24pt:0"})
                {
                    RibbonDropDownItem item = Factory.CreateRibbonDropDownItem();
                    item.Label = s.Substring(0, s.IndexOf(":"));
                    item.OfficeImageId = s.Substring(s.IndexOf(":") + 1);
                    dropDownFont.Items.Add(item);
                }
            }
        }
        /// <summary>
        /// Font size applied to every cell the input button converts.
        /// </summary>
        private int FontSize = LM_FontSize;
        /// <summary>フォントサイズ変更時</summary>
        private void dropDownFont_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            // Resets both values to their defaults whichever item was chosen, so the selection
            // itself has no effect on them.
            FontSize = LM_FontSize;
            MaxCharaSize = LM_CharaSize;
        }

        /// <summary>レイアウトを標準にする処理</summary>
        private void format_button_Click(object sender, RibbonControlEventArgs e)
        {
            //余白をすべて設定する。
            //Top
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.TopMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.5);
            //ボトム
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.BottomMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.5);
            //レフト
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.LeftMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.15f);
            //ライト
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.RightMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.15f);
            //ヘッダー
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.HeaderMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.5);
            //フッター
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.FooterMargin = Globals.ThisAddIn.Application.CentimetersToPoints(2.5);

            //縦向きに設定
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.Orientation = Microsoft.Office.Interop.Excel.XlPageOrientation.xlPortrait;

            //紙の大きさをA4にする。
            Globals.ThisAddIn.Application.ActiveSheet.PageSetup.PaperSize = Microsoft.Office.Interop.Excel.XlPaperSize.xlPaperA4;
        }

        /// <summary>分かち書き</summary>
        private void wakachi_button_Click(object sender, RibbonControlEventArgs e)
        {
            // Replaces each filled cell's value with the `Wakachi` result for its text.
            EachFilledCell((cell, text) => cell.Value2 = tenjiCall.Wakachi(text));
        }

        /// <summary>点字入力: 一行MaxCharaSizeマスで折り返す</summary>
        private void input_button_Click(object sender, RibbonControlEventArgs e)
        {
            EachFilledCell((cell, text) =>
            {
                tenjiStr = tenjiCall.Tenji(text);
                // Inserts "\n" after each run of MaxCharaSize characters unless that run ends the
                // string. With 32, text of 70 characters becomes lines of 32, 32 and 6, and text
                // of 64 characters gets one break and no trailing newline. Because "." does not
                // match "\n", an existing newline restarts the count.
                cell.Value2 = System.Text.RegularExpressions.Regex.Replace(tenjiStr, "(.{" + MaxCharaSize + "})(?!$)", "$1\n");
                cell.Font.Size = FontSize;
            });
        }

        /// <summary>再変換</summary>
        private void reconv_button_Click(object sender, RibbonControlEventArgs e)
        {
            // Newlines are removed before `Kana` so that the breaks inserted by the input button
            // are not passed to it.
            EachFilledCell((cell, text) => cell.Value2 = tenjiCall.Kana(text.Replace("\n", "")));
        }

        private void EachFilledCell(Action<Microsoft.Office.Interop.Excel.Range, string> action)
        {
            // Selection is reached late-bound and its Cells are walked one cell at a time, so a
            // multi-area selection is covered cell by cell.
            foreach (Microsoft.Office.Interop.Excel.Range cell in Globals.ThisAddIn.Application.Selection.Cells)
            {
                // Blank cells have a null Value2 and are skipped; numbers and other values reach
                // the action as their ToString text.
                if (cell.Value2 != null)
                { action(cell, cell.Value2.ToString()); }
            }
        }

        /// <summary> バージョン情報の表示 </summary>
        private void ver_button_Click(object sender, RibbonControlEventArgs e)
        {
            // Shows the dialog modally and disposes of it once it closes.
            using (var dlg = new AboutBox())
            { dlg.ShowDialog(); }
        }
    }
}
