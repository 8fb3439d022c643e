/*
 * Static helpers for views and dialogs: parsing a number typed with either decimal separator, and
 * searches down or up the WPF visual and logical trees. The child searches are depth-first,
 * recursing into each child before its next sibling, and return the first match in that order or
 * null. The parent search walks up until it finds the requested type or reaches the root.
 * GetParentWindow follows the logical Parent chain first and falls back to the visual search to
 * find the window that hosts an element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BrivoLin.Utils
{
    public class StaticDialogUtils
    {
        /// <summary>
        /// Both ',' and '.' act as decimal points, so "3,5" becomes "3.5" and parses to 3.5. Only a
        /// leading sign and a decimal point are allowed, so thousands separators, exponents and
        /// surrounding spaces yield null, as does null input.
        /// </summary>
        public static double? DoubleFromString(string strNum)
        {
            if (strNum != null)
            {
                double doubleNum = 0;
                strNum = strNum.Replace(',', '.');
                   
                if (double.TryParse(strNum, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out doubleNum))
                {
                    return doubleNum;
                }
            }
            return null;
        }

        public static childItemType FindVisualChild<childItemType>(DependencyObject obj)
       where childItemType : DependencyObject
        {
            // Depth-first: a non-matching child is searched completely before its next sibling, so
            // a deep match under the first child wins over a direct match under a later one.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItemType)
                {
                    return (childItemType)child;
                }
                childItemType childOfChild = FindVisualChild<childItemType>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches for a child that might be deeper in the tree
        /// </summary>
        public static childItemType FindVisualChild<childItemType>(FrameworkElement obj, string name)
                where childItemType : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // A child of the requested type is checked by Name but not descended into; only
                // other FrameworkElements are searched deeper, and children that are not
                // FrameworkElements are skipped.
                if (child != null && child is childItemType)
                {
                    FrameworkElement eChild = child as FrameworkElement;
                    if (eChild.Name == name)
                    {
                        return (childItemType)child;
                    }
                }
                else if (child != null && child is FrameworkElement)
                {
                    childItemType childOfChild = FindVisualChild<childItemType>(child as FrameworkElement, name);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first descendant of the given type in the logical tree.
        /// </summary>
        /// <typeparam name="childItemType">The type of the queried item.</typeparam>
        /// <param name="obj">The item whose logical children are searched.</param>
        /// <returns>The first matching descendant, or null if none is found.</returns>
        public static childItemType FindLogicalChild<childItemType>(DependencyObject obj)
       where childItemType : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(obj))
            {
                // Logical children can be plain objects such as strings; those are skipped.
                DependencyObject item = child as DependencyObject;
                if (item == null)
                    continue;

                if (item is childItemType)
                    return (childItemType)item;

                childItemType childOfChild = FindLogicalChild<childItemType>(item);

                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        public static T FindVisualParent<T>(DependencyObject child) where T: DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // Reaching the root without a match returns null.
            if (parentObject == null) return null;

            T parent = parentObject as T;

            if (parent != null)
            {
                return parent;
            }

            return FindVisualParent<T>(parentObject);
        }

        public static Window GetParentWindow(FrameworkElement current)
        {
            if (current is Window)
            {
                return current as Window;
            }

            // Where the logical Parent chain ends without a Window, for example inside a template,
            // the visual tree is searched upward from the element where it stopped.
            if (current.Parent is FrameworkElement)
            {
                return GetParentWindow(current.Parent as FrameworkElement);
            }

            Window parentWindow = FindVisualParent<Window>(current);

            return parentWindow;
        }


    }
}
