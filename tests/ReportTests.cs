/*
 * Checks the Report plug-in against a host whose FEM load info holds engines at wind angles 0 and
 * 90. Subtype 0 must reproduce the WriteReport output of the lowest-angle engine, and subtype 1
 * must reproduce its DumpStiffness output, in a landscape document whose last paragraph is set in
 * 8.25 pt Courier New. Run drives a report through IsApplicable, CreateReport, AddPole and
 * GetReport. Written and TextOf turn the engine's writer output and the paragraph's elements into
 * strings for comparison. A separate test checks that applicability needs FEM load info and that
 * setting Filtered makes both applicability checks false.
 */
using MigraDocCore.DocumentObjectModel;
using OCalcProReporting;
using PPL_FiniteElementAnalysis;
using PPL_Lib;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class ReportTests
{
    /// <summary>
    /// Expected texts are produced from this same instance: 12 m, 3 elements, angle 0, so
    /// DumpStiffness prints a 6 x 6 matrix.
    /// </summary>
    private PPLFEM_GEN2 cLowest = new PPLFEM_GEN2(12, 3, 0);

    private PPLMain Host()
    {
        var info = new PoleLoadInfoFEM();
        info.cEngineAtWindAngles[90] = new PPLFEM_GEN2(10, 2, 90);
        // This engine is added after the 90 degree one, but the SortedList orders by key, so angle
        // 0 comes first.
        info.cEngineAtWindAngles[0] = cLowest;
        return new PPLMain { CurrentPoleLoadInfo = info };
    }

    private static string Written(Action<StreamWriter> pWrite)
    {
        var stream = new MemoryStream();
        // Disposing the writer flushes its buffer into the stream; ToArray still works after the
        // stream is closed.
        using (var writer = new StreamWriter(stream))
            pWrite(writer);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private Paragraph Run(int pSubtype, string pTitle)
    {
        var report = new Report { SubtypeIndex = pSubtype };
        var main = Host();
        Assert.True(report.IsApplicable(main, new PPLPole()));
        report.CreateReport(main, null);
        report.AddPole(new PPLPole(), "P1");
        var document = report.GetReport();
        Assert.Equal(Orientation.Landscape, document.DefaultPageSetup.Orientation);
        Assert.Equal(Orientation.Landscape, document.LastSection.PageSetup.Orientation);
        // The title must be the first text element of the first paragraph in the last section's
        // primary header.
        Assert.Equal(pTitle, ((Text)((Paragraph)document.LastSection.Headers.Primary.Elements[0]).Elements[0]).Content);
        var paragraph = document.LastSection.LastParagraph;
        Assert.Equal("Courier New", paragraph.Format.Font.Name);
        Assert.Equal(8.25, paragraph.Format.Font.Size.Point);
        return paragraph;
    }

    private static string TextOf(Paragraph pParagraph)
    {
        // Text elements contribute their content and every other element becomes a "\n".
        return string.Concat(pParagraph.Elements.Cast<DocumentObject>().Select(e => e is Text ? ((Text)e).Content : "\n"));
    }

    [Fact]
    public void RawAnalysisShowsTheLowestWindAnglesReport()
    {
        Assert.Equal(Written(cLowest.WriteReport), TextOf(Run(0, "FEA Raw Analysis")));
    }

    [Fact]
    public void StiffnessMatricesShowTheLowestWindAnglesStiffness()
    {
        Assert.Equal(Written(cLowest.DumpStiffness), TextOf(Run(1, "FEA Stiffness Matrices")));
    }

    [Fact]
    public void AppliesOnlyToFiniteElementPolesWhenNotFiltered()
    {
        // A new Report is not Filtered by default.
        var report = new Report();
        Assert.False(report.IsApplicable(new PPLMain { CurrentPoleLoadInfo = new PoleLoadInfo() }, new PPLPole()));
        Assert.True(report.IsApplicable(Host(), new PPLPole()));
        Assert.True(report.IsApplicableForType(PPLMain.POLE_TYPE.WOOD));
        report.Filtered = true;
        Assert.False(report.IsApplicable(Host(), new PPLPole()));
        Assert.False(report.IsApplicableForType(PPLMain.POLE_TYPE.WOOD));
    }
}
