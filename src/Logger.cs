/*
 * Appends exception details to a single log file under the roaming application-data folder, and
 * starts a new file once the existing one is more than 30 days old. Each entry holds the current
 * time, the message, the inner exception's message or "NULL", the source and the stack trace,
 * followed by a blank line.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public static class Logger
    {
        /// <summary>
        /// A fixed path, computed once when the class is first used.
        /// </summary>
        static string path = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)+@"\ExampleVendor\Metro Studio\Log\Log.txt";
        /// <summary>
        /// Method to Log excpetions
        /// </summary>
        /// <param name="e"></param>
        public static void Log(Exception e)
        {
            FileInfo file = new FileInfo(path);
            if (File.Exists(path))
            {
                // Age is measured from the file's creation time; a file created 31 days ago is
                // deleted here and then recreated with this entry below.
                if (DateTime.Now - file.CreationTime > TimeSpan.FromDays(30))
                {
                    File.Delete(path);
                }
            }
            // The log directory is created on first use, so the create branch can open the file.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            string inner;
            if (e.InnerException != null)
                inner = e.InnerException.Message;
            else
                inner = "NULL";
            // Exceptions raised while creating the file reach the caller; the append branch below
            // discards any exception it meets.
            if (!File.Exists(path))
            {
                string text = DateTime.Now.ToString() + Environment.NewLine + "Message : " + e.Message + Environment.NewLine + "Inner Exception : " + inner + Environment.NewLine + "Source : " + e.Source + Environment.NewLine + "StackTrace : " + e.StackTrace + Environment.NewLine + Environment.NewLine;
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fs);
                writer.Write(text);
                writer.Close();
                fs.Close();
                // Windows can hand a file made again under a deleted file's name its old creation
                // time, so the new log's age is set to start now.
                File.SetCreationTime(path, DateTime.Now);
            }
            else
            {
                try
                {
                    string text = DateTime.Now.ToString() + Environment.NewLine + "Message : " + e.Message + Environment.NewLine + "Inner Exception : " + inner + Environment.NewLine + "Source : " + e.Source + Environment.NewLine + "StackTrace : " + e.StackTrace + Environment.NewLine + Environment.NewLine;
                    FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write);
                    StreamWriter writer = new StreamWriter(fs);
                    writer.Write(text);
                    writer.Close();
                    fs.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
