/*
 * Starts an executable with the given arguments in a normal window, blocks until it exits, and
 * returns its exit code.
 */
using System.Diagnostics;

namespace BelviLix.Plugins.Models
{
    public class Win32Application
    {
        private string executable;

        public Win32Application(string executableFileWithPath)
        {
            this.executable = executableFileWithPath;
        }

        public int Run(string arguments)
        {
            // A null or empty path returns -1 without starting anything; a process could also
            // return -1 as its own exit code.
            if (string.IsNullOrEmpty(this.executable)) return -1;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = arguments;
            startInfo.FileName = this.executable;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;

            int exitCode;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
                exitCode = process.ExitCode;
            }
            return exitCode;
        }
    }
}
