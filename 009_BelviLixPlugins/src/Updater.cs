/*
 * Launches an external update-check program for a plugin and reports its exit code. The
 * constructor looks up the plugin's GUID in the registry, using one of two key layouts chosen by
 * the revit flag. Check then validates its inputs, runs the program and waits for it to finish.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace BelviLix.Plugins
{
	public class Updater
	{
		private bool updatesChecked;
		
		private string platform;
		
		private string pluginName;
		
		private string pluginGuid;
		
		private string executable;
		
		public Updater(string executable, string platform, string pluginName, string pluginsRegistrySubKey, bool revit = false)
		{
			this.executable = executable;
			this.platform = platform;
			this.pluginName = pluginName;
			if (revit)
			{
				pluginGuid = GetPluginGuidForRevit(pluginsRegistrySubKey);
			}
			else
			{
				pluginGuid = GetPluginGuid(pluginsRegistrySubKey);
			}
		}
		
		public int Check()
		{
			// After one completed run, later calls return 0 without launching again; the negative
			// validation codes below do not set the flag, so those calls can be retried.
			if (updatesChecked)
			{
				return 0;
				
			}
			if (string.IsNullOrEmpty(platform))
			{
				return -1;
				
			}
			if (string.IsNullOrEmpty(pluginName))
			{
				return -2;
				
			}
			if (string.IsNullOrEmpty(pluginGuid))
			{
				return -3;
				
			}
			
			
			if (!File.Exists(executable))
				return -4;
			
			// Embedded quotes are backslash-escaped so the name stays one quoted argument; with
			// platform x64 the arguments read x64 "My Plugin" followed by the GUID.
			string escapedPluginName = pluginName.Replace("\"", "\\\"");
			Process proc = Process.Start(executable, platform + " \"" + escapedPluginName + "\" " + pluginGuid);
			proc.WaitForExit();
			
			updatesChecked = true;
			
			int exitCode = proc.ExitCode;
			proc.Dispose();
			return exitCode;
		}
		
		private string GetPluginGuid(string pluginsRegistrySubKey)
		{
			RegistryKey version = null;
			
			// Hack for AutoCAD 2014. DisplayName on 2014 registry refers to AutoCAD 2013....
			
			string autoCadSubKey = @"Software\Autodesk\AutoCAD";
			
			// Follows CurVer under the current user's key, then CurVer under that subkey, and
			// joins both names with Applications and pluginsRegistrySubKey into a local machine
			// path that holds CurrentGuid.
			RegistryKey autoCadRegistry = Registry.CurrentUser.OpenSubKey(autoCadSubKey);
			
			if (autoCadRegistry != null)
			{
				string curVer = (string)autoCadRegistry.GetValue("CurVer"); // "ACAD-A003:409"
				
				RegistryKey curVerRegistry = curVer == null ? null : autoCadRegistry.OpenSubKey(curVer);
				
				if (curVerRegistry != null)
				{
					string curVerVer = (string)curVerRegistry.GetValue("CurVer"); // "Autodesk AutoCAD 2014 - English"
					
					version = Registry.LocalMachine.OpenSubKey(autoCadSubKey + "\\" + curVer + "\\" + curVerVer + "\\Applications\\" + pluginsRegistrySubKey);
					
					if (version != null)
					{
						string guid = (string)version.GetValue("CurrentGuid");
						version.Close();
						curVerRegistry.Close();
						autoCadRegistry.Close();
						return guid;
					}
					curVerRegistry.Close();
				}
				autoCadRegistry.Close();
			}

			// Any missing key gives an empty string, which makes Check return -3; a missing
			// CurrentGuid value gives null, with the same result.
			return string.Empty;
		}

		private string GetPluginGuidForRevit(string pluginsRegistrySubKey)
		{
			string revitSubKey = @"Software\Welvidor Oy\Plugins\ForRevit";

			// Uses a fixed local machine key with pluginsRegistrySubKey directly beneath it.
			RegistryKey revitRegistry = Registry.LocalMachine.OpenSubKey(revitSubKey);

			if(revitRegistry != null)
			{
				RegistryKey version = revitRegistry.OpenSubKey(pluginsRegistrySubKey);

				if(version != null)
				{
					string guid = (string)version.GetValue("CurrentGuid");
					version.Close();
					revitRegistry.Close();
					return guid;
				}
				revitRegistry.Close();
			}

			return string.Empty;
		}
	}
}
