/*
 * A filter text box that shows a hint text (DefaultFilterText) while nothing is typed and reports
 * the typed text through FilterConditionChanged. The hint is written into the box when
 * DefaultFilterText is assigned from null, cleared when the box gains focus and put back when it
 * loses focus empty. The text-changed handler swaps between the "activeSearchBox" and
 * "inactiveSearchBox" styles from the control's resources and notifies only for text that differs
 * from the hint. FilterCondition maps the hint to an empty string, and InvokeConditionChanged
 * works as a bindable trigger that raises the event on demand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BrivoLin.Views.Interfaces;


namespace BrivoLin.Views.UserControls
{
   public partial class FilterTextBoxUC : UserControl, IFilterControl<string>
   {
      #region attributes

      /// <summary>
      /// The callback copies a new value into the box only when the previous value was null,
      /// usually the first assignment.
      /// </summary>
      public static readonly DependencyProperty DefaultFilterTextProperty = DependencyProperty.Register("DefaultFilterText", typeof(string), typeof(FilterTextBoxUC), new PropertyMetadata(null, new PropertyChangedCallback(OnDefaultFilterTextChanged)));

      /// <summary>
      /// Trigger: setting it true raises FilterConditionChanged once, and the callback resets it to
      /// false so the next true is again a change.
      /// </summary>
      public static readonly DependencyProperty InvokeConditionChangedProperty = DependencyProperty.Register("InvokeConditionChanged", typeof(bool), typeof(FilterTextBoxUC), new PropertyMetadata(false, new PropertyChangedCallback(OnInvokeConditionChangedChanged)));

      public event EventHandler FilterConditionChanged;

      #endregion

      #region constructors

      public FilterTextBoxUC()
      {
         InitializeComponent();
      }

      #endregion

      #region properties

      public string DefaultFilterText
      {
         get
         {
            return (string)GetValue(DefaultFilterTextProperty);
         }

         set
         {
            SetValue(DefaultFilterTextProperty, value);
         }
      }

      /// <summary>
      /// While the box shows exactly DefaultFilterText the condition is empty, so a user who types
      /// the hint's own text also gets an empty condition.
      /// </summary>
      public string FilterCondition
      {
            get
            {
               if (filterTextBox.Text == DefaultFilterText)
               {
                  return string.Empty;
               }

               return filterTextBox.Text;
            }
      }

      public bool InvokeConditionChanged
      {
         get
         {
            return (bool)GetValue(InvokeConditionChangedProperty);
         }

         set
         {
            SetValue(InvokeConditionChangedProperty, value);
         }
      }

      #endregion

      #region public methods

      /// <summary>
      /// Null is rejected; any other text, including the hint itself, is written to the box as is.
      /// </summary>
      public void SetText(string text)
      {
         if (text == null)
         {
            throw new ArgumentNullException("text");
         }
         filterTextBox.Text = text;
      }

      #endregion

      #region protected methods

      /// <summary>
      /// Handle change in filter control text.
      /// </summary>
      /// <param name="sender">Standard parameter.</param>
      /// <param name="e">Standard parameter.</param>
      protected void TextBox_TextChanged(object sender, TextChangedEventArgs e)
      {
         TextBox filterCtl = sender as TextBox;
         // Example with hint "Search...": focusing clears the box to "", which differs from the
         // hint, so the active style is set and subscribers are notified with FilterCondition "".
         // Only text equal to the hint gets the inactive style, and no event is raised for it.
         if (filterCtl.Text != DefaultFilterText)
         {
            // Styles are looked up by key in the control's own Resources; a missing key yields
            // null, which puts the box back on its default style.
            filterCtl.Style = Resources["activeSearchBox"] as Style;
            if (FilterConditionChanged != null)
            {
               FilterConditionChanged(this, new EventArgs());
            }
            return;
         }
         else
         {
            filterCtl.Style = Resources["inactiveSearchBox"] as Style;
         }
      }

      /// <summary>
      /// Display filter control hint when lost Focus and nothing has been entered by the user.
      /// </summary>
      /// <param name="sender">Standard parameter.</param>
      /// <param name="e">Standard parameter.</param>
      protected void TextBox_LostFocus(object sender, RoutedEventArgs e)
      {
         TextBox filterCtl = sender as TextBox;
         // Only a fully empty box gets the hint back; whitespace-only text is left as typed.
         if (filterCtl.Text.Length == 0)
         {
            filterCtl.Text = DefaultFilterText;
         }
      }

      /// <summary>
      /// Clear (only) hint value.
      /// </summary>
      /// <param name="sender">Standard parameter.</param>
      /// <param name="e">Standard parameter.</param>
      protected void TextBox_GotFocus(object sender, RoutedEventArgs e)
      {
         TextBox filterCtl = sender as TextBox;
         // Only the exact hint is cleared, so text the user typed survives focusing.
         if (filterCtl.Text == DefaultFilterText)
         {
            filterCtl.Text = string.Empty;
         }
      }

      #endregion

      #region private methods

      /// <summary>
      /// React of change in default filter text dependency property.
      /// </summary>
      /// <param name="d">Dependency object instance (FilterTextBoxUC) suppojed to use hook-up.</param>
      /// <param name="e">Changed dependency property.</param>
      private static void OnDefaultFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         // Later changes to DefaultFilterText leave the displayed text as it is, even if it still
         // shows the previous hint.
         if (e.OldValue == null)
         {
            FilterTextBoxUC uc = d as FilterTextBoxUC;
            uc.filterTextBox.Text = e.NewValue.ToString();
         }
      }

      /// <summary>
      /// React on change in InvokeConditionChanged property.
      /// </summary>
      /// <param name="d">Dependency object supposed to be FilterTextBoxUC.</param>
      /// <param name="e">Evengt args.</param>
      private static void OnInvokeConditionChangedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         // Only a change to true acts; the reset to false below re-enters this callback with
         // false, which does nothing.
         if ((bool)e.NewValue == true)
         {
            FilterTextBoxUC uc = d as FilterTextBoxUC;
            if (uc != null && uc.FilterConditionChanged != null)
            {
               uc.FilterConditionChanged(uc, new EventArgs());
            }

            // Resetting lets a later true count as a change; assigning the same value again would
            // raise no callback.
            uc.InvokeConditionChanged = false;
         }
      }
      #endregion
   }
}
