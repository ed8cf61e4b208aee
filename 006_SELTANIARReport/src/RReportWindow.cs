/*
 * Shows a Report control in a screen-sized modal window, with a toolbar above it and a page bar
 * below it. The constructor lays out the buttons and wires each one to a handler. Handlers change
 * the report's page, pages shown or scale and repaint, print through the report, or save its HTML.
 * The window puts the report in preview mode and reads its page count, page number and scale back
 * for the labels. ShowNow opens the window, and the first activation resets the view to one page.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace SELTANIA.RReport
{
    /// <summary>
    /// This GUI shows the result of executing a report. The result is a list of printable
    /// pages that correspond to a rendering of the report layout and the data.
    /// This gui also provides a way of printing the number of copies needed and also a
    /// way of saving the result of the report in HTML format.
    /// </summary>
    /// <version>6.0</version>
    public class RReportWindow : Form
    {
        private Panel StatusBar = new Panel();
        private Panel toolbar = new Panel();

        private Label txtPage = new Label();
        private Button btnOnePage = new Button();
        private Button btnTwoPages = new Button();
        private Button btnPrint = new Button();
        private Button btnHTML = new Button();
        private Button btnUp = new Button();
        private Button btnDown = new Button();
        private Button btnExit = new Button();
        private Button btnZoomUp = new Button();
        private Button btnZoomDown = new Button();
        private Label txtZoom = new Label();

        /// <summary>
        /// The report being shown; it is also a child control of this window.
        /// </summary>
        private Report rep;
        /// <summary>
        /// Set on the first Activated event so the reset to one page happens only once.
        /// </summary>
        private bool bActivated = false;

        /// <summary>
        /// Constructs a report window given a Report that will be passed to
        /// this report window. The execution of the report will be performed
        /// in the method ShowNow that is responsible of showing the windows
        /// to the user.
        /// </summary>
        /// <seealso cref="ShowNow"/>
        public RReportWindow(Report Rep)
        {
            // Layout is suspended while controls are sized and added, then done once by
            // ResumeLayout(true) at the end.
            SuspendLayout();
            this.Text = Rep.getTitle();
            this.Activated += new EventHandler(this.eventActivated);
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);

            // The form takes the report's background color before the report is set to LightGray,
            // so this order keeps the report's original color on the form.
            this.BackColor = Rep.BackColor;

            rep = Rep;
            rep.setPreview(true);
            StatusBar.Size = new System.Drawing.Size(100, 25);
            toolbar.Size = new System.Drawing.Size(100, 35);

            StatusBar.BackColor = Color.LightGray;
            toolbar.BackColor = Color.LightGray;
            rep.BackColor = Color.LightGray;

            btnPrint.Location = new System.Drawing.Point(5, 2);
            btnPrint.Size = new System.Drawing.Size(30, 30);
            btnPrint.Click += new System.EventHandler(this.itemPrint_actionPerformed);
            txtZoom.BackColor = Color.White;
            txtZoom.Location = new System.Drawing.Point(40, 9);
            txtZoom.Size = new System.Drawing.Size(40, 18);
            txtZoom.BorderStyle = BorderStyle.Fixed3D;
            btnZoomDown.Location = new System.Drawing.Point(87, 17);
            btnZoomDown.Size = new System.Drawing.Size(16, 16);
            btnZoomDown.Click += new System.EventHandler(this.itemZoomdown_actionPerformed);
            btnZoomUp.Location = new System.Drawing.Point(87, 1);
            btnZoomUp.Size = new System.Drawing.Size(16, 16);
            btnZoomUp.Click += new System.EventHandler(this.itemZoomup_actionPerformed);
            btnOnePage.Location = new System.Drawing.Point(107, 2);
            btnOnePage.Size = new System.Drawing.Size(30, 30);
            btnOnePage.Click += new System.EventHandler(this.itemOnepages_actionPerformed);
            btnTwoPages.Location = new System.Drawing.Point(141, 2);
            btnTwoPages.Size = new System.Drawing.Size(30, 30);
            btnTwoPages.Click += new System.EventHandler(this.itemTwopages_actionPerformed);
            // The HTML button exists only when the report has DHTML active. Without it the exit
            // button moves from x 309 to 175, next to the page buttons.
            if (rep.getDHTMLActive())
            {
                btnHTML.Location = new System.Drawing.Point(175, 2);
                btnHTML.Size = new System.Drawing.Size(30, 30);
                btnHTML.Click += new System.EventHandler(this.itemHTML_actionPerformed);
                btnExit.Location = new System.Drawing.Point(309, 2);
                btnExit.Size = new System.Drawing.Size(30, 30);
            }
            else
            {
                btnExit.Location = new System.Drawing.Point(175, 2);
                btnExit.Size = new System.Drawing.Size(30, 30);
            }
            btnExit.Click += new System.EventHandler(this.itemExit_actionPerformed);

            txtPage.Location = new System.Drawing.Point(5, 2);
            txtPage.Size = new System.Drawing.Size(50, 17);

            txtPage.BackColor = Color.White;
            txtPage.BorderStyle = BorderStyle.Fixed3D;

            btnDown.Location = new System.Drawing.Point(57, 2);
            btnDown.Size = new System.Drawing.Size(18, 17);
            btnDown.Click += new System.EventHandler(this.itemDown_actionPerformed);
            btnUp.Location = new System.Drawing.Point(75, 2);
            btnUp.Size = new System.Drawing.Size(18, 17);
            btnUp.Click += new System.EventHandler(this.itemUp_actionPerformed);

            // Button images come from the "Images" resource set of this assembly. "onep.gif" is
            // also cast to Bitmap for the window icon, so it must be present there.
            ResourceManager resources = new ResourceManager("Images", System.Reflection.Assembly.GetExecutingAssembly());
            System.Drawing.Image iconimage = (System.Drawing.Image)resources.GetObject("onep.gif");

            Icon = System.Drawing.Icon.FromHandle(((Bitmap)iconimage).GetHicon());
            btnOnePage.Image = (System.Drawing.Image)resources.GetObject("onep.gif");
            btnTwoPages.Image = (System.Drawing.Image)resources.GetObject("twop.gif");
            btnPrint.Image = (System.Drawing.Image)resources.GetObject("print.gif");
            btnHTML.Image = (System.Drawing.Image)resources.GetObject("html.gif");
            btnUp.Image = (System.Drawing.Image)resources.GetObject("right.gif");
            btnDown.Image = (System.Drawing.Image)resources.GetObject("left.gif");
            btnExit.Image = (System.Drawing.Image)resources.GetObject("exit.gif");
            btnZoomUp.Image = (System.Drawing.Image)resources.GetObject("up.gif");
            btnZoomDown.Image = (System.Drawing.Image)resources.GetObject("down.gif");


            toolbar.Controls.Add(btnPrint);
            toolbar.Controls.Add(txtZoom);
            toolbar.Controls.Add(btnZoomUp);
            toolbar.Controls.Add(btnZoomDown);
            toolbar.Controls.Add(btnOnePage);
            toolbar.Controls.Add(btnTwoPages);
            if (rep.getDHTMLActive()) toolbar.Controls.Add(btnHTML);
            toolbar.Controls.Add(btnExit);

            StatusBar.BorderStyle = BorderStyle.FixedSingle;

            StatusBar.Controls.Add(txtPage);

            StatusBar.Controls.Add(btnDown);
            StatusBar.Controls.Add(btnUp);

            updateZoomText();

            StatusBar.Dock = DockStyle.Bottom;
            toolbar.Dock = DockStyle.Top;
            // Rep is added before the bars, so in WinForms docking it is laid out last and fills
            // the space left between them.
            Rep.Dock = DockStyle.Fill;

            this.Controls.Add(Rep);
            this.Controls.Add(StatusBar);
            this.Controls.Add(toolbar);
            ResumeLayout(true);
        }

        /// <summary>
        /// Shows the current page over the page count, e.g. "3/10".
        /// </summary>
        private void updatePageNumber()
        {
            txtPage.Text = rep.getPageNumber() + "/" + rep.getMaxPages();
        }

        /// <summary>
        /// Executes the report and shows it to the user in a modal window.
        /// </summary>
        public void ShowNow()
        {
            // The page label is set before the modal dialog starts, since ShowDialog blocks until
            // the window is dismissed.
            refreshPageNumber();
            rep.setShowPages(1);
            base.ShowDialog();
        }

        /// <summary>
        /// Runs on every activation but acts only the first time, resetting the view to one page
        /// and updating the zoom label.
        /// </summary>
        private void eventActivated(object sender, EventArgs e)
        {
            if (!bActivated)
            {
                rep.setShowPages(1);
                updateZoomText();
                bActivated = true;
            }
        }

        private void refreshPageNumber()
        {
            updatePageNumber();
        }


        /// <summary>
        /// Moves one page forward, stopping at getMaxPages; Refresh repaints the window and the
        /// report with it.
        /// </summary>
        private void itemUp_actionPerformed(object sender, EventArgs e)
        {
            if (rep.getPageNumber() < rep.getMaxPages())
            {
                rep.setPageNumber(rep.getPageNumber() + 1);
                updatePageNumber();
                Refresh();
            }
        }

        /// <summary>
        /// Moves one page back, never below page 1.
        /// </summary>
        private void itemDown_actionPerformed(object sender, EventArgs e)
        {
            if (rep.getPageNumber() > 1)
            {
                rep.setPageNumber(rep.getPageNumber() - 1);
                updatePageNumber();
                Refresh();
            }
        }

        /// <summary>
        /// Shows one page at a time, so the zoom label switches to getScale.
        /// </summary>
        private void itemOnepages_actionPerformed(object sender, EventArgs e)
        {
            rep.setShowPages(1);
            updateZoomText();
            Refresh();
        }

        /// <summary>
        /// Shows two pages at once, so the zoom label switches to getScalePages.
        /// </summary>
        private void itemTwopages_actionPerformed(object sender, EventArgs e)
        {
            rep.setShowPages(2);
            updateZoomText();
            Refresh();
        }

        private void itemTFourpages_actionPerformed(object sender, EventArgs e)
        {
            rep.setShowPages(4);
            updateZoomText();
            Refresh();
        }

        private void itemZoomup_actionPerformed(object sender, EventArgs e)
        {
            increaseZoom();
            Refresh();
        }

        private void itemZoomdown_actionPerformed(object sender, EventArgs e)
        {
            decreaseZoom();
            Refresh();
        }

        /// <summary>
        /// The HTML is built before the save dialog opens, so it is produced even when the user
        /// cancels. StreamWriter replaces any existing file at the chosen path and writes UTF-8.
        /// </summary>
        private void itemHTML_actionPerformed(object sender, EventArgs e)
        {
            String Buffer = rep.getHTML();

            SaveFileDialog fc = new SaveFileDialog();
            fc.InitialDirectory = Directory.GetCurrentDirectory();

            if (fc.ShowDialog() == DialogResult.OK && fc.FileName.Length > 0)
            {
                try
                {
                    // A failure to write is logged to the console and shown to the user.
                    using (StreamWriter outs = new StreamWriter(fc.FileName))
                        outs.Write(Buffer);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error saving HTML: " + ex.Message);
                    MessageBox.Show(this, "Error saving HTML: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Only hides the form; it is not disposed here.
        /// </summary>
        private void itemExit_actionPerformed(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Printing is handed to the report's printPreview.
        /// </summary>
        private void itemPrint_actionPerformed(object sender, EventArgs e)
        {
            printPreview();
        }

        private void printPreview()
        {
            rep.printPreview();
        }

        /// <summary>
        /// Shows the single-page or multi-page scale truncated to a whole percent, so 1.25 shows
        /// "125 %".
        /// </summary>
        private void updateZoomText()
        {
            if (rep.getShowPages() == 1)
                txtZoom.Text = ((int)(rep.getScale() * 100)) + " %";
            else
                txtZoom.Text = ((int)(rep.getScalePages() * 100)) + " %";
        }

        /// <summary>
        /// Zoom moves in steps of 0.25 between 0.5 and 2.0, so from 1.75 one click reaches 2.0 and
        /// later clicks do nothing. Only getScale changes, even when several pages are shown.
        /// </summary>
        private void increaseZoom()
        {
            if (rep.getScale() < 2.0d)
            {
                rep.setScale(rep.getScale() + .25d);
                updateZoomText();
                Refresh();
            }
        }

        /// <summary>
        /// This lower bound mirrors increaseZoom: 0.75 goes to 0.5, after which clicks are ignored.
        /// </summary>
        private void decreaseZoom()
        {
            if (rep.getScale() > .5d)
            {
                rep.setScale(rep.getScale() - .25d);
                updateZoomText();
                Refresh();
            }
        }
    }
}
