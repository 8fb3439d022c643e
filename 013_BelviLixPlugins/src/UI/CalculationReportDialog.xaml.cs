/*
 * Shows a calculation report list beside the customer's logo and lets the user run the drawing
 * update once, replacing the list with the rows the updater returns.
 */
using System.Collections.Generic;
using System.Windows;

using BrivoLin.Converters;


namespace BelviLix.Plugins.UI
{
    public partial class CalculationReportDialog : Window
    {
        ShuntApplication.DrawingUpdater drawingUpdater;
        /// <summary>
        /// The converter turns the System.Drawing logo into a WPF ImageSource, and the title is the
        /// application name plus a fixed suffix.
        /// </summary>
        public CalculationReportDialog(string applicationName_, System.Drawing.Image customerLogo_, List<CalculationReportItem> calcReportList_, ShuntApplication.DrawingUpdater drawingUpdater_)
        {
            InitializeComponent();
            this.Title = applicationName_ + " - Calculation report";
            listView.ItemsSource = calcReportList_;
            drawingUpdater = drawingUpdater_;
            var convert = new ImageToImageSource();
            this.CustomerLogo.Source = convert.Convert(customerLogo_, null, null, null) as System.Windows.Media.ImageSource;
        }

        /// <summary>
        /// Disabling the button limits the update to one run per dialog, and the close button is
        /// relabelled OK afterwards.
        /// </summary>
        private void UpdateDrawingBtnClick(object sender, RoutedEventArgs e)
        {
            listView.ItemsSource = drawingUpdater();
            listView.Items.Refresh();
            UpdateDrawingBtn.IsEnabled = false;
            OKCancelBtn.Content = "OK";
        }

        private void OKCancelBtnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// One row of the report list, bound through listView.ItemsSource.
    /// </summary>
    public class CalculationReportItem
    {
        public string ProductCode { get; set; }
        public string UserCode { get; set; }
        public string CalcStatus { get; set; }
        public string OperType { get; set; }
        public string UpdateStatus { get; set; }
        public CalculationReportItem()
        {
        }
    }
}
