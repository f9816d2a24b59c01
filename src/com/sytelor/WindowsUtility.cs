/*
 * Launches external Windows programs: the on-screen keyboard bundled in streaming assets,
 * PowerShell commands and arbitrary executables. The command runners block until the child process
 * exits. RunCommandThread moves that wait onto a new thread.
 */
using UnityEngine;

namespace com.sytelor
{
    // Windows类辅助类方法
    public sealed class WindowsUtility
    {
        public static void OpenOSK()
        {
            Application.OpenURL(FileUtility.AddFileProtocoPrefixTo(Application.streamingAssetsPath + "/osk.exe"));
        }

        public static void RunCommandThread(string command)
        {
            // Running on a separate thread keeps the caller, such as Unity's main thread, from
            // blocking on WaitForExit.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                RunCommand(command);
            });

            thread.Start();
        }

        public static void RunCommand(string command)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = "powershell";
            // The whole string is handed to powershell as its argument list, with no window and no
            // shell execution.
            process.StartInfo.Arguments = command;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.ErrorDialog = true;
            process.StartInfo.UseShellExecute = false;

            process.Start();
            process.WaitForExit();
            process.Close();
        }

        public static void RunProcessCommand(string command, string argument)
        {
            // Starts the named executable directly with the given arguments, then waits for it to
            // exit before closing.
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() {
                FileName = command,
                Arguments = argument,
                CreateNoWindow = true,
                ErrorDialog = true,
                UseShellExecute = false
            });
            process.WaitForExit();
            process.Close();
        }
    }
}
