/*
 * Checks the report engine from definition to output. Small definitions are written to temporary
 * files and imported, bands get runtime values and are printed, and the page count, HTML and PDF
 * are compared with expected text, counts and byte offsets. Paged builds the shared page layout
 * that OutputTests also uses. Reports read for output go through importReport, prepare, printArea
 * per band and endReport, in that order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SELTANIA.RReport;
using Xunit;

namespace Report.Tests
{
    public class ReportTests
    {
        static readonly string Templates = Path.Combine(AppContext.BaseDirectory, "../../../../../002_LPWebFrontend/web/reports/");

        /// <summary>
        /// Returns the path of a new temporary file holding the text, since importReport and the
        /// DATAFILE key both take paths.
        /// </summary>
        internal static string Write(string text)
        {
            string p = Path.GetTempFileName();
            File.WriteAllText(p, text);
            return p;
        }

        /// <summary>
        /// A 5 × 1 cm field whose static VALUE is its own name, so the HTML shows &gt;name&lt;;
        /// extra appends further keys such as EXPAND=1.
        /// </summary>
        static string Field(string name, string extra = "") { return "[RField]\nNAME=" + name + "\nWIDTH=5\nHEIGHT=1\nVALUE=" + name + "\n" + extra; }

        // Page 10 cm, margins 1 cm, page footer 1 cm: the body ends at 8 cm. The report header
        // (2 cm) and page header (1 cm) leave room for 4 details on the first page, 6 on the next.
        internal static SELTANIA.RReport.Report Paged(int details, string detailExtra = "")
        {
            SELTANIA.RReport.Report r = new SELTANIA.RReport.Report();
            // The headers take 3 cm below the 1 cm top margin, so details run from 4 to 8 cm.
            // Paged(11) thus fills 4 rows, then 6, then 1: three pages.
            Assert.True(r.importReport(Write("TITLE=Paging\nPAGEWIDTH=10\nPAGEHEIGHT=10\nMARGIN=1\nDHTML=1\n" +
                "[RArea]\nNAME=RH\nTYPE=REPORTHEADER\nHEIGHT=2\n" + Field("ReportHead") +
                "[RArea]\nNAME=PH\nTYPE=PAGEHEADER\nHEIGHT=1\n" + Field("PageHead") +
                "[RArea]\nNAME=PF\nTYPE=PAGEFOOTER\nHEIGHT=1\n" + Field("PageFoot") +
                "[RArea]\nNAME=Detail\nHEIGHT=1\n" + Field("Row", detailExtra))));
            r.prepare();
            RArea d = r.getAreaByName("Detail");
            for (int i = 0; i < details; i++)
            {
                d.getItemByName("Row").setruntimeValue("row" + i);
                r.printArea(d);
            }
            r.endReport();
            return r;
        }

        /// <summary>
        /// Regex.Escape makes the text literal, so characters such as : or ( count as themselves;
        /// matches do not overlap.
        /// </summary>
        internal static int Count(string s, string what) { return Regex.Matches(s, Regex.Escape(what)).Count; }

        [Fact]
        public void RequestsTemplateFilledAsThePageDoesGivesOneImagePerPdfPage()
        {
            SELTANIA.RReport.Report report = new SELTANIA.RReport.Report();
            RReportWindow win = new RReportWindow(report);
            Assert.True(report.importReport(Templates + "ReportRequests.rep"));
            report.setDHTMLActive(false);
            report.setHTMLPages(false);
            report.setPreview(false);
            report.disablePrinting(true);
            RArea rh = report.getAreaByName("ReportHeader");
            rh.getItemByName("ReportName").setruntimeValue("Requests");
            rh.getItemByName("Username").setruntimeValue("Ada Admin");
            rh.getItemByName("Date").setruntimeValue("2024-05-01");
            rh.getItemByName("Filter").setruntimeValue("Project: All");
            RArea header = report.getAreaByName("Header");
            header.getItemByName("FTheKey").setruntimeValue("Key");
            report.prepare();
            RArea detail = report.getAreaByName("Detail");
            for (int i = 0; i < 80; i++)
            {
                detail.setBackground(i % 2 == 0 ? Color.FromArgb(221, 221, 221) : Color.FromArgb(238, 238, 238));
                detail.getItemByName("TTheKey").setruntimeValue("KEY-" + i);
                report.printArea(detail);
            }
            report.endReport();
            Assert.True(report.getMaxPages() > 1);
            string pdf = Path.GetTempFileName();
            report.exportPDF(pdf);

            byte[] bytes = File.ReadAllBytes(pdf);
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
            Assert.StartsWith("%PDF-1.4", text);
            // The page tree's /Count and the number of image objects both equal the report's page
            // count.
            Assert.Contains("/Count " + report.getMaxPages() + " ", text);
            Assert.Equal(report.getMaxPages(), Count(text, "/Subtype /Image"));
            // every xref offset points at its object
            int xref = int.Parse(Regex.Match(text, @"startxref\n(\d+)").Groups[1].Value);
            MatchCollection offs = Regex.Matches(text.Substring(xref), @"(\d{10}) 00000 n");
            for (int i = 0; i < offs.Count; i++)
                Assert.StartsWith((i + 1) + " 0 obj", text.Substring(int.Parse(offs[i].Groups[1].Value)));
            // the first page image is the landscape A4 page at 192 dpi
            int start = text.IndexOf("stream\n", text.IndexOf("/Subtype /Image")) + 7;
            using (Image page = Image.FromStream(new MemoryStream(bytes, start, bytes.Length - start)))
            {
                // 29.7 × 21 cm at 192 dpi: 29.7 / 2.54 × 192 = 2245.0 and 21 / 2.54 × 192 =
                // 1587.4, giving 2245 by 1587 px.
                Assert.Equal(2245, page.Width);
                Assert.Equal(1587, page.Height);
            }
        }

        [Theory]
        [InlineData("[RArea]\nNAME=A\nHEIGHT=1\n[RField]\nNAME=F\n", true)]
        [InlineData("TITLE=T\n[RField]\nNAME=F\n", false)]
        [InlineData("[RArea]\nNAME=A\n[RNothing]\n", false)]
        [InlineData("[RArea]\nNAME=A\nHEIGHT 1\n", false)]
        [InlineData("[RArea]\n[RImageFile]\n", false)]
        public void ImportAcceptsOnlyItemsInsideAreas(string text, bool ok)
        {
            // Only the first definition, a field inside a named area, imports. The others are a
            // field before any area, an unknown section, a key line without =, and an [RImageFile]
            // section under an area with no keys.
            Assert.Equal(ok, new SELTANIA.RReport.Report().importReport(Write(text)));
        }

        [Fact]
        public void ImportGivesReportAreaAndItemKeysToTheirOwners()
        {
            SELTANIA.RReport.Report r = new SELTANIA.RReport.Report();
            Assert.False(r.importReport("/nonexistent/x.rep"));
            // Comment and blank lines are accepted, and a value keeps everything after the first
            // =, so TITLE gives "My = title"; TYPE=pageheader in lower case still gives
            // PAGEHEADER.
            Assert.True(r.importReport(Write("# comment\nTITLE=My = title\nDHTML=1\n\n[RArea]\nNAME=Detail\nTYPE=pageheader\nHEIGHT=1.5\nBACKGROUND=#102030\n" +
                "[RField]\nNAME=F\nX=1.5\nWIDTH=4\nFCOLOR=255,0,0\nFONT=Serif|BOLDITALIC|12\nALIGN=2\nEXPAND=1\n[RLine]\nNAME=L\nDIR=2\nCOLOR=Blue\nSTYLE=3\n")));
            Assert.Equal("My = title", r.getTitle());
            Assert.True(r.getDHTMLActive());
            RArea a = r.getAreaByName("Detail");
            Assert.Equal(RArea.PAGEHEADER, a.type);
            Assert.Equal(1.5, a.height);
            // BACKGROUND=#102030 is hex: 0x10, 0x20, 0x30 = 16, 32, 48. FCOLOR takes decimal r,g,b
            // instead.
            Assert.Equal(Color.FromArgb(16, 32, 48).ToArgb(), a.background.ToArgb());
            RField f = (RField)a.getItemByName("F");
            Assert.Equal(1.5, f.x);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), f.FontColor.ToArgb());
            // FONT is name|style|size, and BOLDITALIC sets both flags; ALIGN=2 is right alignment
            // and DIR=2 a vertical line.
            Assert.True(f.FontType.Bold && f.FontType.Italic && f.FontType.Size == 12);
            Assert.True(f.Expand);
            Assert.Equal(RObject.ALIGN_RIGHT, f.Align);
            RLine l = (RLine)a.getItemByName("L");
            Assert.Equal(RLine.VERTICAL, l.lineDirection);
            Assert.Equal(Color.Blue.ToArgb(), l.color.ToArgb());
            Assert.Null(a.getItemByName("missing"));
            Assert.Null(r.getAreaByName("missing"));
        }

        [Fact]
        public void PagesBreakWhenTheDetailReachesThePageFooter()
        {
            // 4 details fill page one exactly and a fifth opens page two, which holds 6, so 10
            // still fit on two pages and 11 need three.
            Assert.Equal(1, Paged(4).getMaxPages());
            Assert.Equal(2, Paged(5).getMaxPages());
            Assert.Equal(2, Paged(10).getMaxPages());
            SELTANIA.RReport.Report r = Paged(11);
            Assert.Equal(3, r.getMaxPages());
            string[] pages = Regex.Split(r.getHTML(), "position:relative");
            // pages[0] is the text before the first page, and pages 1 to 3 hold one page each; the
            // report header is only on page one.
            Assert.Equal(1, Count(pages[1], ">ReportHead<"));
            Assert.Equal(0, Count(pages[2] + pages[3], ">ReportHead<"));
            for (int p = 1; p <= 3; p++)
            {
                Assert.Equal(1, Count(pages[p], ">PageHead<"));
                Assert.Equal(1, Count(pages[p], ">PageFoot<"));
            }
            Assert.Equal(4, Count(pages[1], ">row"));
            Assert.Contains(">row4<", pages[2]);
            Assert.Contains(">row10<", pages[3]);
            // the page footer sits at the bottom: 10 cm page - 1 cm margin - 1 cm footer
            Assert.Contains("top:" + (int)(8 * SELTANIA.RReport.Report.RES) + "px", pages[3]);
        }

        [Fact]
        public void ExpandingFieldsMakeBandsTallerAndAnOversizedBandGetsItsOwnPage()
        {
            // lines of text in an expanding 5 cm field: how many depends on the font that stands in for Arial
            string longText = "word word word word word word word word word word word word word word word word word word word word word word word word word word word word word word";
            SELTANIA.RReport.Report r = new SELTANIA.RReport.Report();
            // D has no page header or footer, so its body runs 8 cm down from the 1 cm top margin;
            // Big, at 20 cm, is taller than that whole body.
            r.importReport(Write("PAGEWIDTH=10\nPAGEHEIGHT=10\nMARGIN=1\n[RArea]\nNAME=D\nHEIGHT=1\n" + Field("Row", "EXPAND=1\n") +
                "[RArea]\nNAME=Big\nHEIGHT=20\n" + Field("B")));
            r.prepare();
            RArea d = r.getAreaByName("D");
            d.getItemByName("Row").setruntimeValue(longText);
            double h = d.requiredHeight(Graphics.FromImage(new Bitmap(1, 1)), SELTANIA.RReport.Report.RES);
            Assert.True(h > 1, "the band grows with its text");
            // one band more than the 8 cm body holds goes on the second page
            for (int i = 0; i <= (int)(8 / h); i++) r.printArea(d);
            Assert.Equal(2, r.getMaxPages());
            // The oversized band goes on a page of its own and the detail after it starts another,
            // so endReport leaves 4 pages.
            r.printArea(r.getAreaByName("Big"));
            r.printArea(d);
            r.endReport();
            Assert.Equal(4, r.getMaxPages());
        }

        [Fact]
        public void FieldsPrintTheirFormatsAndLinesTheirStyleEvenWhenEmpty()
        {
            SELTANIA.RReport.Report r = new SELTANIA.RReport.Report();
            r.importReport(Write("[RArea]\nNAME=D\nHEIGHT=2\n[RField]\nNAME=N\nWIDTH=5\nFORMAT={0:N2}\n[RField]\nNAME=T\nY=1\nWIDTH=5\nFORMAT=yyyy-MM-dd\n" +
                "[RLine]\nNAME=L\nWIDTH=3\nHEIGHT=0\nDIR=1\nSTYLE=2\nCOLOR=255,0,0\n[RLine]\nNAME=Zero\nWIDTH=0\nHEIGHT=0\nSTYLE=3\n"));
            r.prepare();
            RArea d = r.getAreaByName("D");
            d.getItemByName("N").setruntimeValue(1234.5);
            d.getItemByName("T").setruntimeValue(new DateTime(2024, 5, 1));
            r.printArea(d);
            r.endReport();
            string html = r.getHTML();
            // The expected number is formatted with the current culture's N2, so the test holds
            // under any culture.
            Assert.Contains(">" + 1234.5.ToString("N2") + "<", html);
            Assert.Contains(">2024-05-01<", html);
            Assert.Contains("stroke=\"#ff0000\"", html);
            Assert.Contains("stroke-dasharray=\"10,10\"", html);
        }

        [Fact]
        public void DashedAndDottedLinesWithEqualEndsDrawNothing()
        {
            foreach (int style in new[] { RLineStyle.LINE_DASHED, RLineStyle.LINE_DOTS })
                using (Bitmap b = new Bitmap(10, 10))
                using (Graphics g = Graphics.FromImage(b))
                {
                    RLine l = new RLine();
                    l.Style.setType(style);
                    // a zero-sized box: both ends at (5,5); the wait turns a dash loop that never ends into a failure
                    Assert.True(System.Threading.Tasks.Task.Run(() => l.print(g, 5, 5, null)).Wait(10000));
                    // A new Bitmap starts fully transparent, so alpha 0 at the shared end point
                    // shows nothing was drawn there.
                    Assert.Equal(0, b.GetPixel(5, 5).A);
                }
        }
    }
}
