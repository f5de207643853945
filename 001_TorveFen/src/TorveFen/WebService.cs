namespace TorveFen
{
    internal static class WebService
    {
        public static bool Login()
        {
            return ClientManager.ClientTools.Client_Login(ClassLibrary1.ProgramInfo.torrero_CurrentVersion, ClassLibrary1.ProgramInfo.CadVersion);
        }

        public static bool Upload_Log(string command)
        {
            // Returns true only when the service echoes back the same command string; any other
            // reply counts as failure.
            return ClientManager.ClientTools.TORRERO_UploadLog(ClassLibrary1.ProgramInfo.CadVersion, command).Equals(command);
        }

        public static void Upload(int count)
        {
            // The service result is discarded, so callers get no indication of success.
            ClientManager.ClientTools.TORRERO_Upload(ClassLibrary1.ProgramInfo.CadVersion, count);
        }

        public static string Download_Address()
        {
            // The address comes straight from the service.
            return ClientManager.ClientTools.TORRERO_DownloadAddress(ClassLibrary1.ProgramInfo.CadVersion);
        }
    }
}
