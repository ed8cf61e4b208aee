/*
 * Checks a report's outputs: the preview window, the HTML text, printing to the default printer,
 * and PDF export. The preview window is driven from a timer inside its modal loop and read through
 * its label texts and rendered pixels. For PDF export, the first page image is decoded back into a
 * bitmap so pixel colours can be checked at known positions. Most reports here are the three-page
 * Paged(11) layout built by ReportTests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SELTANIA.RReport;
using Xunit;
using Rep = SELTANIA.RReport.Report;

namespace Report.Tests
{
    public class OutputTests
    {
        // Runs the steps inside the modal loop of ShowNow, then leaves it through the Exit button.
        static void RunShown(RReportWindow win, Action<Control, Control> steps)
        {
            // The window's second and third children are the status bar and the toolbar, and the
            // toolbar's last control is the Exit button clicked below.
            Control status = win.Controls[1], toolbar = win.Controls[2];
            Exception failure = null;
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                t.Stop();
                // The exception is kept rather than thrown out of the Tick handler, and the
                // finally clicks Exit whatever happens, so ShowNow returns even when a step fails.
                try { steps(status, toolbar); }
                catch (Exception ex) { failure = ex; }
                finally { ((Button)toolbar.Controls[toolbar.Controls.Count - 1]).PerformClick(); }
            };
            t.Start();
            win.ShowNow();
            // The step's exception is rethrown as the inner exception, only after the window has
            // closed and ShowNow has returned.
            if (failure != null) throw new Exception("in the window", failure);
        }

        static Color Pixel(Control c, int x, int y)
        {
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                return b.GetPixel(x, y);
            }
        }

        [Fact]
        public void WindowShowsOneOrTwoPagesPagesThroughAndZooms()
        {
            Rep r = ReportTests.Paged(11);
            RReportWindow win = new RReportWindow(r);
            List<string> seen = new List<string>();
            RunShown(win, (status, toolbar) =>
            {
                Label page = (Label)status.Controls[0], zoom = (Label)toolbar.Controls[1];
                Button down = (Button)status.Controls[1], up = (Button)status.Controls[2];
                seen.Add(page.Text);
                // The expected texts show that paging up stops at the last page: three clicks from
                // 1/3 end at 3/3, and one click down gives 2/3.
                for (int i = 0; i < 3; i++) up.PerformClick();
                seen.Add(page.Text);
                down.PerformClick();
                seen.Add(page.Text);
                for (int i = 0; i < 5; i++) ((Button)toolbar.Controls[2]).PerformClick();
                seen.Add(zoom.Text);
                for (int i = 0; i < 7; i++) ((Button)toolbar.Controls[3]).PerformClick();
                seen.Add(zoom.Text);
                // one page at 50 %: a 10 cm page is 189 px wide from x = 10
                seen.Add(Pixel(r, 100, 100).Name + " " + Pixel(r, 250, 100).Name);
                ((Button)toolbar.Controls[5]).PerformClick();
                seen.Add(zoom.Text);
                // two pages at 25 %: 94 px each, side by side
                seen.Add(Pixel(r, 57, 57).Name + " " + Pixel(r, 161, 57).Name + " " + Pixel(r, 250, 57).Name);
            });
            // ffffffff is the white page and ffd3d3d3 the grey around it. At 50 % the page spans x
            // = 10 to 199, so x = 250 is grey. At 25 %, x = 57 and 161 fall in the first and
            // second page and 250 past both.
            Assert.Equal(new[] { "1/3", "3/3", "2/3", "200 %", "50 %", "ffffffff ffd3d3d3", "25 %", "ffffffff ffffffff ffd3d3d3" }, seen);
            Assert.False(win.Visible);
        }

        [Fact]
        public void HtmlHoldsEveryPageAndTheWindowOffersItWithDhtmlOnly()
        {
            Rep r = ReportTests.Paged(11);
            string html = r.getHTML();
            Assert.Contains("<title>Paging</title>", html);
            Assert.Equal(3, ReportTests.Count(html, "page-break-after:always"));
            // The toolbar holds one control more while DHTML is active: 8 against 7.
            Assert.Equal(8, ((Control)new RReportWindow(r).Controls[2]).Controls.Count);
            r.setHTMLPages(false);
            r.setDHTMLActive(false);
            // With HTML pages off no page break is written, yet each of the three pages still
            // opens one relatively positioned block.
            Assert.Equal(0, ReportTests.Count(r.getHTML(), "page-break-after"));
            Assert.Equal(3, ReportTests.Count(r.getHTML(), "position:relative"));
            Assert.Equal(7, ((Control)new RReportWindow(r).Controls[2]).Controls.Count);
        }

        [Fact]
        public void PrintSendsEveryPageToTheDefaultPrinterUnlessDisabled()
        {
            // the default printer is the virtual CUPS-PDF printer of scripts/install.sh: it writes each job as a PDF into ~/PDF
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            List<string> before = new List<string>(Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]);
            Rep r = ReportTests.Paged(11);
            r.disablePrinting(true);
            r.printPreview();
            r.disablePrinting(false);
            r.printPreview();
            List<string> printed = new List<string>();
            string pdf = "";
            // Polls up to 600 × 200 ms, two minutes, until the first new file ends with %%EOF, so
            // a PDF the printer is still writing is not counted.
            for (int i = 0; i < 600 && !pdf.TrimEnd().EndsWith("%%EOF"); i++)
            {
                System.Threading.Thread.Sleep(200);
                printed = Directory.Exists(dir) ? new List<string>(Directory.GetFiles(dir)).FindAll(f => !before.Contains(f)) : printed;
                // ISO-8859-1 maps each byte to one char, so the binary PDF survives as text for
                // the regex.
                pdf = printed.Count == 0 ? "" : File.ReadAllText(printed[0], System.Text.Encoding.GetEncoding("ISO-8859-1"));
            }
            // New files are deleted before asserting, so a failing assert leaves none behind.
            printed.ForEach(File.Delete);
            Assert.Single(printed);
            // The lookahead skips /Type /Pages, the page tree node, so only page objects count,
            // one per report page.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(pdf, @"/Type\s*/Page\b(?!s)").Count);
        }

        static Bitmap FirstPdfPage(Rep r)
        {
            string pdf = Path.GetTempFileName();
            r.exportPDF(pdf);
            byte[] bytes = File.ReadAllBytes(pdf);
            string text = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
            // Adding 7 skips the "stream\n" keyword to the image's first byte; with ISO-8859-1 the
            // char index equals the byte offset.
            int start = text.IndexOf("stream\n", text.IndexOf("/Subtype /Image")) + 7;
            return new Bitmap(new MemoryStream(bytes, start, bytes.Length - start));
        }

        [Fact]
        public void ChartsAreBuiltFromTheirFileWithTheUpperCaseParametersOfTheirValue()
        {
            string chart = ReportTests.Write("CHART_FILL=00ff00\nSERIE_1=S\nSERIE_TYPE_1=BAR\nSERIE_DATA_1=1|2\n");
            Rep r = new Rep();
            Assert.True(r.importReport(ReportTests.Write("PAGEWIDTH=10\nPAGEHEIGHT=10\nMARGIN=1\n[RArea]\nNAME=A\nHEIGHT=2\n" +
                "[RGraph]\nNAME=G\nWIDTH=4\nHEIGHT=2\nDATAFILE=" + chart + "\n")));
            r.prepare();
            RArea a = r.getAreaByName("A");
            r.printArea(a);
            // The expected colours below are green, blue, green: the file's fill, the upper-case
            // override, and the lower-case key, which is not applied.
            a.getItemByName("G").setruntimeValue(new string[,] { { "CHART_FILL", "0000ff" } });
            r.printArea(a);
            a.getItemByName("G").setruntimeValue(new string[,] { { "chart_fill", "0000ff" } });
            r.printArea(a);
            r.endReport();
            // 192 dpi: the chart corners of the three bands, 2 cm (151 px) apart
            using (Bitmap page = FirstPdfPage(r))
                foreach (int[] p in new[] { new[] { 237 - 151, 0, 255 }, new[] { 237, 255, 0 }, new[] { 237 + 151, 0, 255 } })
                {
                    // Column 86 is 10 px inside the 76 px (1 cm) margin, and rows 86, 237 and 388
                    // are one per band; each p holds the row, the expected blue and the expected
                    // green.
                    Color c = page.GetPixel(86, p[0]);
                    Assert.True(Math.Abs(c.B - p[1]) < 40 && Math.Abs(c.G - p[2]) < 40, c.ToString());
                }
            // Each band's chart appears in the HTML as one absolutely placed image, all at the
            // same left offset.
            Assert.Equal(3, ReportTests.Count(r.getHTML(), "<img style=\"position:absolute;left:37px;top:"));
        }

        [Fact]
        public void AreaImagesComeFromAPathAURLOrTheResources()
        {
            string png = Path.GetTempFileName() + ".png";
            using (Bitmap red = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(png, ImageFormat.Png);
            }
            Rep r = new Rep();
            Assert.True(r.importReport(ReportTests.Write("PAGEWIDTH=10\nPAGEHEIGHT=10\nMARGIN=1\n[RArea]\nNAME=A\nHEIGHT=2\nIMAGE=" + png +
                "\n[RArea]\nNAME=B\nHEIGHT=2\nIMAGE=file://" + png + "\n")));
            r.prepare();
            r.printArea(r.getAreaByName("A"));
            r.printArea(r.getAreaByName("B"));
            r.endReport();
            using (Bitmap page = FirstPdfPage(r))
            {
                // 192 dpi: 1 cm margin = 76 px; the images are 80 px square; area B starts 2 cm lower
                Assert.True(page.GetPixel(110, 110).R > 200 && page.GetPixel(110, 110).G < 60);
                // 261 = 110 + 151: the same point in area B, which starts 2 cm lower.
                Assert.True(page.GetPixel(110, 261).R > 200 && page.GetPixel(110, 261).G < 60);
                // x = 200 lies past the image's right edge at 76 + 80 = 156, on white page, whose
                // green is 255.
                Assert.True(page.GetPixel(200, 110).G > 200);
            }
            RImageFile res = new RImageFile("onep.gif");
            Assert.True(res.loadImage());
            Assert.Equal(16, res.getImage().Width);
            // A missing file fails to load and leaves no image.
            RImageFile missing = new RImageFile("/nonexistent/x.png");
            Assert.False(missing.loadImage());
            Assert.Null(missing.getImage());
        }
    }
}
