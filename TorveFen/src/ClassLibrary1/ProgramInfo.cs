/*
 * Reports this library's assembly name, version and folder, plus the version of the AutoCAD host
 * it runs in.
 */
using System;

using System.Reflection;
using System.Runtime;
using System.IO;
namespace ClassLibrary1
{
    public static class ProgramInfo
    {
        public static AssemblyName AssemblyNameOfTORRERO
        {
            get => Assembly.GetAssembly(typeof(ProgramInfo)).GetName();
        }

        public static string PathOfTORRERO
        {
            // Location is the full path of the loaded assembly file; only its folder is kept.
            get => Path.GetDirectoryName(Assembly.GetAssembly(typeof(ProgramInfo)).Location);
        }

        public static Version torrero_CurrentVersion
        {
            get => AssemblyNameOfTORRERO.Version;
        }

        public static Version CadVersion
        {
            get => Autodesk.AutoCAD.ApplicationServices.Core.Application.Version;
        }


    }
}
