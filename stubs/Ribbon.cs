// Stand-in for the VSTO runtime's ribbon, which runs only inside Office: the members that the
// add-in calls, and plain methods for the host to raise Load, Click and SelectionChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeLarge = 1 }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        public Ribbon.RibbonFactory GetRibbonFactory() => new Ribbon.RibbonFactory();
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonDropDown CreateRibbonDropDown() => new RibbonDropDown();
        public RibbonDropDownItem CreateRibbonDropDownItem() => new RibbonDropDownItem();
    }

    public class RibbonBase : RibbonControl
    {
        public RibbonBase(RibbonFactory factory) { Factory = factory; }
        public RibbonFactory Factory { get; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public string RibbonType { get; set; }
        public event RibbonUIEventHandler Load;
        /// <summary>
        /// Load fires only when the host calls RaiseLoad; in Office, the VSTO runtime raises it
        /// itself when the ribbon loads.
        /// </summary>
        public void RaiseLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
    }

    public class RibbonControl : Component
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Enabled { get; set; } = true;
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonControl
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public Core.RibbonControlSize ControlSize { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public class RibbonDropDownItem
    {
        public string Label { get; set; }
        public string OfficeImageId { get; set; }
        public object Tag { get; set; }
    }

    public class RibbonDropDown : RibbonControl
    {
        public List<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();
        public event RibbonControlEventHandler SelectionChanged;
        /// <summary>
        /// For a known label, Select raises SelectionChanged but records no choice, and this stub
        /// has no SelectedItem. In VSTO's RibbonDropDown, SelectedItem follows the chosen item.
        /// </summary>
        public void Select(string label)
        {
            if (Items.Any(i => i.Label == label)) SelectionChanged?.Invoke(this, new RibbonControlEventArgs());
        }
    }
}
