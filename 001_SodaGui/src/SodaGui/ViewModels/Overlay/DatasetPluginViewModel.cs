/*
 * Carries the settings of one entry in a dataset plugin view: its title, item type, element,
 * column span and a new-row flag. All of these are plain auto-properties with no validation or
 * change notification.
 */
using System;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Controls;
using SodaGui.Views.Overlay;
using log4net.Layout;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json;
using LiveCharts.Wpf;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;
using System.Timers;

namespace SodaGui.ViewModels.Overlay
{
    public class DatasetPluginViewItem
    {
        public DatasetPluginViewItem() { }

        public string Title { get; set; }

        public PluginItemType Type { get; set; }

        public PluginItemElement Element { get; set; }

        public int ColumnSpan { get; set; }

        public bool IsNewRow { get; set; }
    }
}
