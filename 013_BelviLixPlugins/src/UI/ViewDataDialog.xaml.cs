/*
 * A window that shows a shunt's product information next to a customer logo. The list is bound as
 * given and kept in ProductInfoList, so the copy button exports the same rows. The logo is turned
 * into a WPF image source through a converter. Copying builds tab-separated text: a header row,
 * then one row per item.
 */
using BelviLix.Plugins.Models.Shunt;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for ViewDataDialog.xaml
  /// </summary>
  public partial class ViewDataDialog : Window
  {
    public ViewDataDialog(string applicationName_, System.Drawing.Image customerLogo_, List<ProductInfoItem> productInfoList_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - Shunt technical data";

      this.ProductInfoList = productInfoList_;
      this.listView.ItemsSource = ProductInfoList;

      BrivoLin.Converters.ImageToImageSource converter =
        new BrivoLin.Converters.ImageToImageSource();
      this.CustomerLogo.Source =
        converter.Convert(customerLogo_, null, null, null) as System.Windows.Media.ImageSource;
    }

    #region Properties

    public List<ProductInfoItem> ProductInfoList { get; private set; }

    #endregion

    private void CloseBtnClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void CopyToClipboardBtnClick(object sender, RoutedEventArgs e)
    {
      try
      {
        // Each row ends with CRLF. For example, item "Flow" with value "0.5" becomes
        // "Flow\t0.5\r\n".
        string format = "{0}\t{1}\r\n";

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(format, "Item", "Value");
        foreach (ProductInfoItem item in this.ProductInfoList)
        {
          stringBuilder.AppendFormat(format, item.Item, item.Value);
        }

        Clipboard.SetText(stringBuilder.ToString());
        MessageBox.Show("Data copied to clipboard.", "Copy to clipboard",
          MessageBoxButton.OK, MessageBoxImage.Information);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Copy to clipboard",
          MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }
}
