using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;

namespace BrivoLin.Views.Utils
{
   /// <summary>
   /// Variables and methods to store and restore the window position.
   /// </summary>
   /// <remarks>
   /// # described from http://stackoverflow.com/a/5997941
   /// The violation of the single responsibility principle is deliberate to keep all the code related to one feature
   /// in one class to make it easier to reuse.
   /// </remarks>
   public static class WindowPosition
   {
      #region private attributes

      // The WINDOWPLACEMENT constants as defined in winuser.h
      // See http://msdn.microsoft.com/en-gb/library/windows/desktop/ms633548.aspx
      private const int SW_SHOWNORMAL = 1;
      private const int SW_SHOWMINIMIZED = 2;

      private static Encoding encoding = new UTF8Encoding();
      private static XmlSerializer serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

      #endregion

      #region public methods

      [DllImport("user32.dll")]
      [return: MarshalAs(UnmanagedType.Bool)]
      private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

      [DllImport("user32.dll")]
      [return: MarshalAs(UnmanagedType.Bool)]
      private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

      public static void SetPosition(IntPtr windowHandle, string placementXml)
      {
         if (string.IsNullOrEmpty(placementXml))
         {
            return;
         }

         byte[] xmlBytes = encoding.GetBytes(placementXml);

         try
         {
            WINDOWPLACEMENT placement;
            using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
            {
               // DTDs and external resolution are turned off because the XML comes back in as a
               // string.
               XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
               using (XmlReader xmlReader = XmlReader.Create(memoryStream, readerSettings))
               {
                  placement = (WINDOWPLACEMENT)serializer.Deserialize(xmlReader);
               }
            }

            // length is set to the native struct size, which SetWindowPlacement requires; flags
            // are cleared.
            placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            placement.flags = 0;
            // A window saved while minimized is restored to the normal state instead of opening
            // minimized.
            placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
            SetWindowPlacement(windowHandle, ref placement);
         }
         catch (InvalidOperationException)
         {
            // Parsing placement XML failed. Fail silently.
         }
      }

      public static string GetPosition(IntPtr windowHandle)
      {
         WINDOWPLACEMENT placement = new WINDOWPLACEMENT();
         GetWindowPlacement(windowHandle, out placement);

         using (MemoryStream memoryStream = new MemoryStream())
         {
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
            {
               serializer.Serialize(xmlTextWriter, placement);
               byte[] xmlBytes = memoryStream.ToArray();
               return encoding.GetString(xmlBytes);
            }
         }
      }

      public static void SetPosition(this Window window, string placementXml)
      {
         WindowPosition.SetPosition(new WindowInteropHelper(window).Handle, placementXml);
      }

      public static string GetPosition(this Window window)
      {
         return WindowPosition.GetPosition(new WindowInteropHelper(window).Handle);
      }
      #endregion
   }

   /// <summary>
   /// RECT structure required by WINDOWPLACEMENT structure.
   /// </summary>
   [Serializable]
   public struct RECT
   {
      public int Left;
      public int Top;
      public int Right;
      public int Bottom;

      public RECT(int left, int top, int right, int bottom)
      {
         Left = left;
         Top = top;
         Right = right;
         Bottom = bottom;
      }
   }

   /// <summary>
   /// POINT structure required by WINDOWPLACEMENT structure.
   /// </summary>
   [Serializable]
   public struct POINT
   {
      public int X;
      public int Y;

      public POINT(int x, int y)
      {
         this.X = x;
         this.Y = y;
      }
   }

   /// <summary>
   /// WINDOWPLACEMENT stores the window position for maximized and minimized windows.
   /// </summary>
   [Serializable]
   public struct WINDOWPLACEMENT
   {
      /// <summary>
      /// Fields match the native WINDOWPLACEMENT in order and size, because the struct is passed
      /// directly to user32.
      /// </summary>
      public int length;
      public int flags;
      public int showCmd;
      public POINT minPosition;
      public POINT maxPosition;
      public RECT normalPosition;
   }
}
