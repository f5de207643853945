// Stand-in for the maker's licence, log and download service client (ClientManager.ClientTools).
// The licence check stays in force: Client_Login and ReadRegistry always refuse. Uploads are
// appended to a log file in the temp folder; the download address points at this machine.
using System;
using System.IO;

namespace ClientManager
{
    public static class ClientTools
    {
        public static string LogPath => Path.Combine(Path.GetTempPath(), "TorveFenService.log");

        public static bool Client_Login(Version version, Version cadVersion) => false;

        public static bool ReadRegistry() => false;

        public static string TORRERO_UploadLog(Version cadVersion, string command)
        {
            Append("log " + cadVersion + " " + command);
            return command;
        }

        public static bool TORRERO_Upload(Version cadVersion, int count)
        {
            Append("upload " + cadVersion + " " + count);
            return true;
        }

        public static string TORRERO_DownloadAddress(Version cadVersion) => "http://localhost/TorveFen/download";

        static void Append(string line) => File.AppendAllText(LogPath, DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
    }
}
