// Stand-in for O-Calc Pro's PPL_Lib, the host that loads report plug-ins.
using MigraDocCore.DocumentObjectModel;
using PPL_FiniteElementAnalysis;
using System.Collections.Generic;
using System.IO;

namespace PPL_Lib
{
    public enum REPORT_TYPE { DOCUMENT, STANDALONE }

    public class PPLPole
    {
    }

    public class PoleLoadInfo
    {
    }

    public class PoleLoadInfoFEM : PoleLoadInfo
    {
        public SortedList<double, FiniteElementBase> cEngineAtWindAngles = new SortedList<double, FiniteElementBase>();
    }

    public class PPLMain
    {
        public enum POLE_TYPE { WOOD }

        public PoleLoadInfo CurrentPoleLoadInfo;

        public static void FileDelete(string pFileName)
        {
            File.Delete(pFileName);
        }

        public Section BuildStandardReportHeader(Document pDocument, string pTitle, bool pUnused)
        {
            var section = pDocument.AddSection();
            section.Headers.Primary.AddParagraph(pTitle);
            return section;
        }
    }

    public abstract class ReportTemplate
    {
        public bool Filtered { get; set; }
        public int SubtypeIndex { get; set; }
        public abstract int SubtypesCount { get; }
        public abstract string Name { get; }
        public abstract REPORT_TYPE Type { get; }
        public abstract string Description { get; }
        public abstract bool IsApplicable(PPLMain pPPLMain, PPLPole pPole);
        public abstract bool IsApplicableForType(PPLMain.POLE_TYPE pType);
        public abstract void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles);
        public abstract void AddPole(PPLPole pPole, string pPoleName);
        public abstract Document GetReport();
        public abstract void ShowReport(PPLMain pPPLMain, PPLPole pPole);
        public abstract void Reset();
    }
}
