/*
 * Forwards login, log upload, count upload and download-address requests to ClientTools, passing
 * the CAD version from ProgramInfo.
 */
using System;
using ClientManager;
using ClassLibrary1;

namespace TorveFen
{
    static class WebService
    {
        public static bool Login() => ClientTools.Client_Login(ProgramInfo.torrero_CurrentVersion, ProgramInfo.CadVersion);
        /// <summary>
        /// Reports success only when the value returned equals the command that was sent.
        /// </summary>
        public static bool Upload_Log(string command) => ClientTools.TORRERO_UploadLog(ProgramInfo.CadVersion, command).Equals(command);
        public static void Upload(int count) => ClientTools.TORRERO_Upload(ProgramInfo.CadVersion, count);
        public static string Download_Address() => ClientTools.TORRERO_DownloadAddress(ProgramInfo.CadVersion);

    }
}
