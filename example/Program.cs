// Does O-Calc Pro's part: a pole analysed at the wind angles given, the FEA report run on it and saved as a PDF.
using MigraDocCore.Rendering;
using OCalcProReporting;
using PPL_FiniteElementAnalysis;
using PPL_Lib;
using System;
using System.Linq;

public static class Program
{
    public static void Main(string[] pArgs)
    {
        var info = new PoleLoadInfoFEM();
        // Arguments are positional: index 0 is the report subtype, 1 the pole height, 2 the
        // element count, 3 the PDF path, and every argument from index 4 on is a wind angle.
        double height = double.Parse(pArgs[1]);
        int elements = int.Parse(pArgs[2]);
        // Each wind angle gets its own engine, keyed by angle. A repeated angle replaces the
        // earlier engine instead of adding a second one.
        foreach (var angle in pArgs.Skip(4).Select(a => double.Parse(a)))
            info.cEngineAtWindAngles[angle] = new PPLFEM_GEN2(height, elements, angle);
        // When no wind angle is given, a plain PoleLoadInfo replaces the empty FEM info.
        var main = new PPLMain { CurrentPoleLoadInfo = pArgs.Length > 4 ? info : new PoleLoadInfo() };
        var report = new Report { SubtypeIndex = int.Parse(pArgs[0]) };
        if (!report.IsApplicable(main, new PPLPole()))
        {
            Console.WriteLine("The report does not apply: no finite element analysis.");
            return;
        }
        // CreateReport runs before AddPole and GetReport, the same order the tests use.
        report.CreateReport(main, null);
        report.AddPole(new PPLPole(), "Pole");
        // The document from GetReport is rendered to PDF and then saved at the path in argument 3.
        var renderer = new PdfDocumentRenderer { Document = report.GetReport() };
        renderer.RenderDocument();
        renderer.Save(pArgs[3]);
        Console.WriteLine("{0}: wrote {1}", report.Name, pArgs[3]);
    }
}
