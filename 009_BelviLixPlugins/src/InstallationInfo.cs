/*
 * Reports facts about the running application: its entry assembly, install folder, version and
 * process bitness. The folder and version both come from GetEntryAssembly, and GetInstance hands
 * out one shared instance created on first use.
 */
using System;
using System.Reflection;
using System.IO;

namespace BelviLix.Plugins
{
  public class InstallationInfo
  {
    public InstallationInfo()
    {
    }

    /// <summary>
    /// Gets the entry assembly of the executable.
    /// </summary>
    /// <returns>The entry assembly. If not found, returns the calling assembly</returns>
    public static Assembly GetEntryAssembly()
    {
      Assembly rootAsm = Assembly.GetEntryAssembly();

      // Assembly.GetEntryAssembly can return null, and in that case the assembly that called this
      // method is used instead.
      if (rootAsm == null)
        rootAsm = Assembly.GetCallingAssembly();

      return rootAsm;
    }

    public string GetInstallationDirectory()
    {
      return Path.GetDirectoryName(GetEntryApplicationPath());
    }

    public int GetPEArchitecture()
    {
      // IntPtr.Size is 8 in a 64-bit process, so this reports the bitness of the running process.
      if (IntPtr.Size == 8) return 64;
      else return 32;
    }

    public Version GetApplicationVersion()
    {
      if (GetEntryAssembly() != null)
        return GetEntryAssembly().GetName().Version;
      else
        return new Version("0.0.0.0");
    }

    #region private fields/methods

    private static object lockobject = new object();
    private static InstallationInfo instance = null;

    private string GetEntryApplicationPath()
    {
      if (GetEntryAssembly()!= null)
      {
        string codebase = GetEntryAssembly().CodeBase;

        // CodeBase is a URI whose path is percent-escaped, so unescaping turns, for example,
        // My%20Tool.exe into My Tool.exe before GetInstallationDirectory takes its folder.
        UriBuilder uri = new UriBuilder(codebase);
        string path = Uri.UnescapeDataString(uri.Path);

        return path;
      }
      else
        throw new Exception("Can not get entry assembly.");
    }

    public static InstallationInfo GetInstance()
    {
      if (instance == null)
      {
        lock (lockobject)
        {
          // Checked again under the lock so that a thread which waited while another created the
          // instance does not create a second one.
          if (instance == null)
            instance = new InstallationInfo();
        }
      }
      return instance;
    }
    #endregion
  }
}
