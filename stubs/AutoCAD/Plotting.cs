// Stand-in for AutoCAD's .NET API: layouts, plot settings and plotting (Autodesk.AutoCAD.DatabaseServices, .PlottingServices).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum PlotType { Extents = 1, Window = 4 }
    public enum StdScaleType { ScaleToFit = 0 }
    public enum PlotPaperUnit { Millimeters = 1 }
    public enum PlotRotation { Degrees000 = 0, Degrees090 = 1 }

    public class PlotSettings : DBObject
    {
        public PlotSettings(bool modelType) { ModelType = modelType; }
        public bool ModelType { get; internal set; }
        public string PlotSettingsName { get; set; } = "";
        public string PlotConfigurationName { get; internal set; } = "None";
        public string CanonicalMediaName { get; internal set; } = "";
        public string CurrentStyleSheet { get; internal set; } = "";
        /// <summary>Width and height of the chosen media in millimetres.</summary>
        public Point2d PlotPaperSize { get; internal set; }
        public Extents2d PlotWindowArea { get; internal set; }
        public PlotRotation PlotRotation { get; internal set; }
        public bool ShowPlotStyles { get; set; }
        public bool DrawViewportsFirst { get; set; }

        public override void CopyFrom(RXObject other)
        {
            if (!(other is PlotSettings p)) throw new Exception(ErrorStatus.WrongObjectType);
            ModelType = p.ModelType; PlotSettingsName = p.PlotSettingsName; PlotConfigurationName = p.PlotConfigurationName;
            CanonicalMediaName = p.CanonicalMediaName; CurrentStyleSheet = p.CurrentStyleSheet; PlotPaperSize = p.PlotPaperSize;
            PlotWindowArea = p.PlotWindowArea; PlotRotation = p.PlotRotation;
            ShowPlotStyles = p.ShowPlotStyles; DrawViewportsFirst = p.DrawViewportsFirst;
        }

        public void AddToPlotSettingsDictionary(Database database) =>
            database.Get<DBDictionary>(database.PlotSettingsDictionaryId).SetAt(PlotSettingsName, this);
    }

    public class Layout : PlotSettings
    {
        internal Layout(bool model) : base(model) { }
        public string LayoutName { get => PlotSettingsName; set => PlotSettingsName = value; }
    }

    public sealed class LayoutManager
    {
        public static LayoutManager Current { get; } = new LayoutManager();
        public string CurrentLayout { get; set; } = "Model";
        DBDictionary Layouts { get { var db = ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database; return db.Get<DBDictionary>(db.LayoutDictionaryId); } }
        public ObjectId GetLayoutId(string name) => Layouts.Contains(name) ? Layouts.GetAt(name) : ObjectId.Null;
    }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    public enum MatchingPolicy { MatchEnabled = 2 }
    public enum ProcessPlotState { NotPlotting = 0, ForegroundPlotting = 1 }
    public enum PreviewEndPlotStatus { Normal = 0, Plot = 1, Cancel = 2, Next = 3, Previous = 4 }
    [Flags] public enum PreviewEngineFlags { Plot = 1, Previous = 2, Next = 4 }
    public enum PlotMessageIndex
    {
        DialogTitle = 0, CancelJobButtonMessage = 1, CancelSheetButtonMessage = 2, SheetSetProgressCaption = 3,
        SheetProgressCaption = 4, Status = 5, SheetName = 6,
    }

    public class PlotInfo : RXObject
    {
        public ObjectId Layout { get; set; }
        public PlotSettings OverrideSettings { get; set; }
        public PlotSettings ValidatedSettings { get; internal set; }
    }

    public class PlotInfoValidator : RXObject
    {
        public MatchingPolicy MediaMatchingPolicy { get; set; }

        public void Validate(PlotInfo info)
        {
            var src = info.OverrideSettings ?? (info.Layout.IsNull ? null : info.Layout.GetObject(OpenMode.ForRead) as PlotSettings)
                ?? throw new Exception(ErrorStatus.InvalidPlotInfo);
            var v = new PlotSettings(src.ModelType);
            v.CopyFrom(src);
            info.ValidatedSettings = v;
        }
    }

    /// <summary>Devices are the .pc3 files of the stand-in's plotter folder; each line of a device file is "NAME WIDTH HEIGHT" in millimetres.</summary>
    public sealed class PlotSettingsValidator
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();

        internal static string Folder => Path.Combine(Path.GetDirectoryName(typeof(PlotSettingsValidator).Assembly.Location), "TorveFenStubPlotters");

        static StringCollection Files(params string[] patterns)
        {
            var c = new StringCollection();
            if (Directory.Exists(Folder))
                c.AddRange(patterns.SelectMany(p => Directory.GetFiles(Folder, p)).Select(Path.GetFileName).OrderBy(s => s, StringComparer.OrdinalIgnoreCase).ToArray());
            return c;
        }

        internal static List<(string Name, double Width, double Height)> Media(string device)
        {
            var l = new List<(string, double, double)>();
            var path = Path.Combine(Folder, device ?? "");
            if (string.IsNullOrEmpty(device) || !File.Exists(path)) return l;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length >= 3) l.Add((p[0], double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture)));
            }
            return l;
        }

        public StringCollection GetPlotDeviceList() => Files("*.pc3");
        public StringCollection GetPlotStyleSheetList() => Files("*.ctb", "*.stb");

        public StringCollection GetCanonicalMediaNameList(PlotSettings plotSet)
        {
            var c = new StringCollection();
            c.AddRange(Media(plotSet.PlotConfigurationName).Select(m => m.Name).ToArray());
            return c;
        }

        public string GetLocaleMediaName(PlotSettings plotSet, int index)
        {
            var m = Media(plotSet.PlotConfigurationName);
            return index >= 0 && index < m.Count ? m[index].Name : throw new Exception(ErrorStatus.InvalidIndex);
        }

        public string GetLocaleMediaName(PlotSettings plotSet, string canonicalName) =>
            Media(plotSet.PlotConfigurationName).Any(m => m.Name == canonicalName) ? canonicalName : throw new Exception(ErrorStatus.InvalidInput);

        /// <summary>
        /// A media that the device lacks is refused, except when the call changes the device: then the device is
        /// kept with its first media, as AutoCAD keeps a device whose default paper does not match the old one.
        /// </summary>
        public void SetPlotConfigurationName(PlotSettings plotSet, string plotDeviceName, string mediaName)
        {
            if (string.Equals(plotDeviceName, "None", StringComparison.OrdinalIgnoreCase))
            {
                plotSet.PlotConfigurationName = "None"; plotSet.CanonicalMediaName = ""; plotSet.PlotPaperSize = default;
                return;
            }
            var dev = GetPlotDeviceList().Cast<string>().FirstOrDefault(d => string.Equals(d, plotDeviceName, StringComparison.OrdinalIgnoreCase))
                ?? throw new Exception(ErrorStatus.InvalidInput, "eInvalidInput: no plot device " + plotDeviceName);
            var media = Media(dev);
            int i = mediaName == null ? 0 : media.FindIndex(m => m.Name == mediaName);
            if (i < 0)
            {
                if (string.Equals(plotSet.PlotConfigurationName, dev, StringComparison.OrdinalIgnoreCase))
                    throw new Exception(ErrorStatus.InvalidInput, "eInvalidInput: no media " + mediaName + " on " + dev);
                i = 0;
            }
            plotSet.PlotConfigurationName = dev;
            SetMedia(plotSet, media.Count > 0 ? media[i] : ("", 0, 0));
        }

        static void SetMedia(PlotSettings s, (string Name, double Width, double Height) m)
        {
            s.CanonicalMediaName = m.Name;
            s.PlotPaperSize = new Point2d(m.Width, m.Height);
        }

        public void SetCurrentStyleSheet(PlotSettings plotSet, string styleSheetName)
        {
            if (!GetPlotStyleSheetList().Cast<string>().Any(s => string.Equals(s, styleSheetName, StringComparison.OrdinalIgnoreCase)))
                throw new Exception(ErrorStatus.InvalidInput);
            plotSet.CurrentStyleSheet = styleSheetName;
        }

        public void SetPlotWindowArea(PlotSettings plotSet, Extents2d plotWindowArea) => plotSet.PlotWindowArea = plotWindowArea;

        public void SetPlotType(PlotSettings plotSet, PlotType plotType)
        {
            if (plotType == PlotType.Window && plotSet.PlotWindowArea == default(Extents2d)) throw new Exception(ErrorStatus.InvalidInput);
        }

        public void SetUseStandardScale(PlotSettings plotSet, bool useStandard) { }
        public void SetStdScaleType(PlotSettings plotSet, StdScaleType scaleType) { }
        public void SetPlotPaperUnits(PlotSettings plotSet, PlotPaperUnit units) { }
        public void SetPlotCentered(PlotSettings plotSet, bool isCentered) { }
        public void SetPlotRotation(PlotSettings plotSet, PlotRotation rotationType) => plotSet.PlotRotation = rotationType;
        public void RefreshLists(PlotSettings plotSet) { }
    }

    public static class PlotFactory
    {
        internal static int running;
        public static ProcessPlotState ProcessPlotState => running > 0 ? ProcessPlotState.ForegroundPlotting : ProcessPlotState.NotPlotting;
        public static PlotEngine CreatePublishEngine() => new PlotEngine(false);
        public static PlotEngine CreatePreviewEngine(int flags) => new PlotEngine(true);
    }

    public class PlotPageInfo : RXObject { }

    public class PreviewEndPlotInfo : RXObject
    {
        public PreviewEndPlotStatus Status { get; set; } = PreviewEndPlotStatus.Cancel;
    }

    /// <summary>
    /// The publish engine writes the pages of each document into the file given at BeginDocument when the
    /// document ends: a .pdf gets one page of the media's size per sheet, any other file one text line per
    /// sheet. The preview engine writes nothing.
    /// </summary>
    public class PlotEngine : IDisposable
    {
        readonly bool preview;
        bool plotting;
        string file, docName;
        PlotSettings page;
        List<PlotSettings> pages = new List<PlotSettings>();

        internal PlotEngine(bool isPreview) { preview = isPreview; }

        public void BeginPlot(PlotProgressDialog plotProgress, object parameters)
        {
            if (!plotting) PlotFactory.running++;
            plotting = true;
        }

        public void BeginDocument(PlotInfo plotInfo, string documentName, object parameters, int numberOfCopies, bool plotToFile, string fileName)
        {
            docName = documentName;
            file = fileName;
            pages = new List<PlotSettings>();
        }

        public void BeginPage(PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters) =>
            page = plotInfo.ValidatedSettings ?? plotInfo.OverrideSettings ?? throw new Exception(ErrorStatus.InvalidPlotInfo);

        public void BeginGenerateGraphics(object parameters) { }
        public void EndGenerateGraphics(object parameters) { }

        public void EndPage(object parameters)
        {
            pages.Add(page);
            if (parameters is PreviewEndPlotInfo info) info.Status = PreviewEndPlotStatus.Normal;
        }

        public void EndDocument(object parameters)
        {
            if (!preview && !string.IsNullOrEmpty(file) && pages.Count > 0)
            {
                if (string.Equals(Path.GetExtension(file), ".pdf", StringComparison.OrdinalIgnoreCase)) WritePdf();
                else File.WriteAllLines(file, pages.Select(p => docName + ";" + p.PlotConfigurationName + ";" + p.CanonicalMediaName + ";" + p.PlotWindowArea));
            }
            pages = new List<PlotSettings>();
        }

        void WritePdf()
        {
            var doc = new iTextSharp.text.Document();
            using (var fs = new FileStream(file, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);
                for (int i = 0; i < pages.Count; i++)
                {
                    var p = pages[i];
                    double w = p.PlotPaperSize.X, h = p.PlotPaperSize.Y;
                    if (w <= 0 || h <= 0) { w = 210; h = 297; }
                    if (p.PlotRotation == PlotRotation.Degrees090) { var t = w; w = h; h = t; }
                    doc.SetPageSize(new iTextSharp.text.Rectangle((float)(w * 72 / 25.4), (float)(h * 72 / 25.4)));
                    if (i == 0) doc.Open(); else doc.NewPage();
                    doc.Add(new iTextSharp.text.Paragraph("Drawing: " + docName));
                    doc.Add(new iTextSharp.text.Paragraph("Media: " + p.CanonicalMediaName + " " + p.PlotRotation));
                    doc.Add(new iTextSharp.text.Paragraph("Window: " + p.PlotWindowArea));
                }
                doc.Close();
            }
        }

        public void EndPlot(object parameters) => Stop();
        void Stop()
        {
            if (plotting) PlotFactory.running--;
            plotting = false;
        }
        public void Dispose() => Stop();
    }

    /// <summary>Keeps the progress values; shows no window.</summary>
    public class PlotProgressDialog : IDisposable
    {
        public PlotProgressDialog(bool isPreview, int numberOfSheets, bool showCancelSheetButton) { }
        public void set_PlotMsgString(PlotMessageIndex index, string value) { }
        public bool IsVisible { get; set; }
        public int LowerPlotProgressRange { get; set; }
        public int UpperPlotProgressRange { get; set; }
        public int PlotProgressPos { get; set; }
        public int LowerSheetProgressRange { get; set; }
        public int UpperSheetProgressRange { get; set; }
        public int SheetProgressPos { get; set; }
        public void OnBeginPlot() { }
        public void OnEndPlot() { }
        public void OnBeginSheet() { }
        public void OnEndSheet() { }
        public void Dispose() => IsVisible = false;
    }
}
