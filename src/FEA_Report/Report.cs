/*
 * Builds a document report of finite-element analysis output for a pole whose current load info is
 * PoleLoadInfoFEM. CreateReport must run first: it creates the document with a standard header and
 * landscape pages, and AddPole then appends monospaced text into the document's last section.
 * Subtype 0 writes an engine's analysis report, while any other subtype writes a stiffness dump
 * through a temporary file. GetReport hands back the built document and Reset drops it along with
 * the stored PPLMain.
 */
using MigraDocCore.DocumentObjectModel;
using PPL_Lib;
using PPL_FiniteElementAnalysis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        private Document cDocument;
        private Section section;
        private PPLMain cPPLMain;

        public override int SubtypesCount { get { return 1; } }

        public override string Name
        {
            get
            {
                // Index 0 names the raw analysis output; every other index falls to the stiffness
                // name, matching the check in AddPole.
                switch (SubtypeIndex)
                {
                    case 0:
                        return "FEA Raw Analysis";
                    default:
                        return "FEA Stiffness Matrices";
                }
            }
        }

        public override REPORT_TYPE Type
        {
            get
            {
                return REPORT_TYPE.DOCUMENT;
            }
        }

        public override string Description
        {
            get
            {
                return "FEA Data";
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Also stores pPPLMain, so a true result needs both an unfiltered report and FEM load info
        /// on the current pole.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered)
                return false;

            cPPLMain = pPPLMain;

            if (cPPLMain.CurrentPoleLoadInfo is PoleLoadInfoFEM)
            {
                return true;
            }

            return false;
        }

        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            return !Filtered;
        }

        public override void CreateReport(PPLMain pPPLMain, List<System.IO.FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;

            cDocument = new Document();
            section = cPPLMain.BuildStandardReportHeader(cDocument, Name, true);
            // Sets both the document default and the last section, the one later paragraphs are
            // added to.
            cDocument.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;
            cDocument.LastSection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;
        }

        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            // Ignores its arguments and reads the current pole load info from cPPLMain, so
            // CreateReport must already have set cPPLMain and cDocument.
            BuildFemReport(SubtypeIndex == 1);
        }

        public override Document GetReport()
        {
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            // Output is only reachable through GetReport.
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset()
        {
            cPPLMain = null;
            cDocument = null;
        }

        private void BuildFemReport(bool pStiffness)
        {
            if (pStiffness)
            {
                if (cPPLMain.CurrentPoleLoadInfo is PoleLoadInfoFEM)
                {
                    var info = cPPLMain.CurrentPoleLoadInfo as PoleLoadInfoFEM;

                    foreach (KeyValuePair<double, FiniteElementBase> engine in info.cEngineAtWindAngles)
                    {
                        try
                        {
                            // GetTempFileName creates an empty file; it is deleted here and
                            // StreamWriter recreates it under the same name.
                            var tmpFileName = Path.GetTempFileName();
                            PPLMain.FileDelete(tmpFileName);

                            using (var sw = new StreamWriter(tmpFileName))
                            {
                                // Only PPLFEM_GEN2 engines can dump stiffness; for others the file
                                // stays empty and an empty paragraph is added.
                                if (engine.Value is PPLFEM_GEN2)
                                    (engine.Value as PPLFEM_GEN2).DumpStiffness(sw);
                            }

                            using (var sr = new StreamReader(tmpFileName))
                            {
                                var Para = cDocument.LastSection.AddParagraph(sr.ReadToEnd());
                                Para.Format.Font.Size = 8.25;
                                Para.Format.Font.Name = "Courier New";
                            }

                            // Stops after the first wind angle that succeeds; if it throws, the
                            // message is shown and the next angle is tried.
                            break;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error:" + ex.Message);
                        }
                    }
                }
            }
            else if (cPPLMain.CurrentPoleLoadInfo is PoleLoadInfoFEM)
            {
                var info = cPPLMain.CurrentPoleLoadInfo as PoleLoadInfoFEM;

                foreach (KeyValuePair<double, FiniteElementBase> engine in info.cEngineAtWindAngles)
                {
                    // Blank paragraph separates the output from what precedes it.
                    cDocument.LastSection.AddParagraph("\n");
                    using (var ms = new MemoryStream())  // Stream containing output
                    {
                        var sw = new StreamWriter(ms);
                        engine.Value.WriteReport(sw);
                        // Flush pushes buffered text into ms, and rewinding to 0 lets ReadToEnd
                        // read it from the start.
                        sw.Flush();

                        ms.Position = 0;
                        var sr = new StreamReader(ms);

                        var Para = cDocument.LastSection.AddParagraph(sr.ReadToEnd());
                        Para.Format.Font.Size = 8.25;
                        Para.Format.Font.Name = "Courier New";
                    }
                    // Unconditional, so only the first engine in cEngineAtWindAngles is written.
                    break;
                }
            }
        }
    }
}
