/*
 * Restricts which characters can be typed into a TextBox, using two attached properties. Setting
 * RestrictValidChars hooks a TextChanged handler. The handler checks each inserted span against
 * the allowed characters. On any disallowed character it restores the last accepted text, which
 * UnrestrictedText holds. Writing UnrestrictedText from outside pushes that value into Text, and
 * the handler lets it through because the text then equals the stored value.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrivoLin.Utils
{
    /// <summary>
    /// usage
    /// xmlns:BrivoLin.Utils="clr-namespace:BrivoLin.Utils;assembly=BrivoLin.2017.05.05"     
    /// <TextBox BrivoLin.Utils:TextBoxRestriction.RestrictValidChars="-0123456789" Text="{Binding Path=TextInputLimits, Mode=TwoWay}"/>
    /// </summary>
    public class TextBoxRestriction : DependencyObject
    {
        public static readonly DependencyProperty RestrictValidCharsProperty = DependencyProperty.RegisterAttached(
            "RestrictValidChars", typeof(string), typeof(TextBoxRestriction), new PropertyMetadata(string.Empty, OnRestrictValidCharsChanged));

        public static string GetRestrictValidChars(DependencyObject obj)
        {
            return (string)obj.GetValue(RestrictValidCharsProperty);
        }

        public static void SetRestrictValidChars(DependencyObject obj, string value)
        {
            obj.SetValue(RestrictValidCharsProperty, value);
        }

        /// <summary>
        /// Holds the last accepted text. Its change callback copies each new value into the
        /// TextBox, and the callback runs only when the stored value actually differs.
        /// </summary>
        public static readonly DependencyProperty UnrestrictedTextProperty = DependencyProperty.RegisterAttached(
            "UnrestrictedText", typeof(string), typeof(TextBoxRestriction), new PropertyMetadata(string.Empty, OnUnrestrictedTextChanged));

        public static string GetUnrestrictedText(DependencyObject obj)
        {
            return (string)obj.GetValue(UnrestrictedTextProperty);
        }

        public static void SetUnrestrictedText(DependencyObject obj, string value)
        {
            obj.SetValue(UnrestrictedTextProperty, value);
        }

        private static void OnUnrestrictedTextChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (TextBox)d;
            box.Text = (string)e.NewValue;
        }

        private static void OnRestrictValidCharsChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast requires the element carrying the attached property to be a TextBox; any
            // other element throws InvalidCastException.
            var box = (TextBox)d;

            box.TextChanged += (obj2, changeEvent) =>
            {
                var unrestrictedText = GetUnrestrictedText(box);
                var allowedChars = GetRestrictValidChars(box);

                // Returning when Text equals the stored value lets through both the nested
                // TextChanged raised by the revert below and text pushed in through
                // UnrestrictedText.
                if (box.Text == unrestrictedText || allowedChars == null)
                {
                    return;
                }

                foreach (var change in changeEvent.Changes)
                {
                    if (change.AddedLength <= 0) continue;

                    var enteredText = box.Text.Substring(change.Offset, change.AddedLength);

                    // Example with allowed "-0123456789": the stored text is "12" and typing "a"
                    // at offset 2 gives "12a". The entered span "a" is not allowed, so Text goes
                    // back to "12" and the caret to 2.
                    if (!enteredText.Any(ch => !allowedChars.Contains(ch))) continue;

                    box.Text = unrestrictedText;
                    box.CaretIndex = change.Offset;
                }

                // Records the current text, whether reverted or accepted, as the baseline for the
                // next edit.
                SetUnrestrictedText(box, box.Text);
            };
        }
    }
}
