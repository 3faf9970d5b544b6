// Stand-in for O-Calc Pro's finite element engine, PPL_FiniteElementAnalysis: the pole as equal beam
// elements fixed at the ground, under a uniform wind load (closed form, no solver).
using System.IO;

namespace PPL_FiniteElementAnalysis
{
    public abstract class FiniteElementBase
    {
        public abstract void WriteReport(StreamWriter pWriter);
    }

    public class PPLFEM_GEN2 : FiniteElementBase
    {
        private const double cStiffness = 5e6, cLoad = 300;
        private double cHeight, cWindAngle;
        private int cElements;

        public PPLFEM_GEN2(double pHeight, int pElements, double pWindAngle)
        {
            cHeight = pHeight;
            cElements = pElements;
            cWindAngle = pWindAngle;
        }

        public override void WriteReport(StreamWriter pWriter)
        {
            pWriter.WriteLine("Wind angle {0} deg, load {1} N/m, EI {2:E2} N m2", cWindAngle, cLoad, cStiffness);
            pWriter.WriteLine("Node  Height (m)  Deflection (m)");
            for (int i = 0; i <= cElements; i++)
            {
                double x = cHeight * i / cElements;
                pWriter.WriteLine("{0,4} {1,11:F3} {2,15:E4}", i, x, cLoad * x * x * (6 * cHeight * cHeight - 4 * cHeight * x + x * x) / (24 * cStiffness));
            }
        }

        public void DumpStiffness(StreamWriter pWriter)
        {
            int n = 2 * cElements;
            double l = cHeight / cElements;
            double[] e = { 12, 6 * l, -12, 6 * l, 6 * l, 4 * l * l, -6 * l, 2 * l * l, -12, -6 * l, 12, -6 * l, 6 * l, 2 * l * l, -6 * l, 4 * l * l };
            var k = new double[n + 2, n + 2];
            for (int m = 0; m < cElements; m++)
                for (int i = 0; i < 16; i++)
                    k[2 * m + i / 4, 2 * m + i % 4] += e[i] * cStiffness / (l * l * l);
            pWriter.WriteLine("Stiffness matrix ({0} x {0}), ground node fixed", n);
            for (int i = 2; i < n + 2; i++)
            {
                for (int j = 2; j < n + 2; j++)
                    pWriter.Write("{0,11:E2}", k[i, j]);
                pWriter.WriteLine();
            }
        }
    }
}
