using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// This class imitates System.Windows.Forms.MessageBox except of it can
    /// find urls in a text  of a message and make them clickable(clicking an
    /// url will cause to open it in a default browser of the OS).
    /// In all other respects, it is hardly distinguishable from
    /// System.Windows.Forms.MessageBox.
    /// </summary>
    public static class UrlMessageBox
    {
        /// <summary>
        /// Shared static state means only one box works at a time. Each Show replaces the label,
        /// form, text and URL that the handlers use.
        /// </summary>
        private static MessageBoxIcon iconType;
        private static Label label;
        private static Form form;
        private static string target;
        /// <summary>
        /// Message text keyed by label name, so the paint handler can get it back. Each Show
        /// overwrites the entry.
        /// </summary>
        private static Dictionary<string, string> labelTexts = new Dictionary<string, string>(4);

        /// <summary>
        /// Imitates System.Windows.Forms.MessageBox.
        /// </summary>
        /// <param name="owner">Owner form of the message box, may be null.</param>
        /// <param name="text">The text to display in the message box</param>
        /// <param name="caption">The text to display in the title bar of the message box</param>
        /// <param name="buttons">One of the values of MessageBoxButtons that specifies
        /// which buttons to display in the message box.</param>
        /// <param name="icon">One of the values of MessageBoxIcon that specifies which icon
        /// to display in the message box.</param>
        public static DialogResult Show(Form owner, string text,
            string caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            iconType = icon;
            form = new Form();
            if (owner != null)
                form.Owner = owner;
            Application.EnableVisualStyles();
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.ShowInTaskbar = false;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.Size = new Size(460, 160);
            // Create a label to display text
            label = new Label();
            Button okButton = new Button();
            form.Controls.Add(label);
            form.Controls.Add(okButton);
            // Dynamically set drawing and coordinates for button and label.
            form.Paint += new PaintEventHandler(form_Paint);
            okButton.Text = "OK";
            okButton.Width = 85;
            // Centers the button and keeps it 10 px above the bottom edge of the 460x160 dialog.
            okButton.Left = (form.ClientRectangle.Width - okButton.Width) / 2;
            okButton.Top = form.ClientRectangle.Height - okButton.Height - 10;
            okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            okButton.DialogResult = DialogResult.OK;
            okButton.Click += (sender, args) => form.Close();
            label.AutoSize = false;
            label.Top = 20;
            // Leaves space on the left for the icon drawn at (25, 25).
            label.Left = 70;
            label.Width = form.ClientRectangle.Width - label.Left - 15;
            // 20 px top margin plus a 10 px gap above the button.
            label.Height = okButton.Top - 30;
            label.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom |
                AnchorStyles.Left | AnchorStyles.Right);
            // The label's own text stays empty because label_Paint draws the message word by word.
            // Setting Text would draw it twice.
            label.Text = string.Empty;
            labelTexts[label.Name] = text;
            // Dynamically attach paint event
            label.Paint += new PaintEventHandler(label_Paint);
            SetUrlTarget(label, text);
            using (form)
                return form.ShowDialog();

        }

        // this is very very simple way to find urls in a text, you may add you own checks
        private static string FindTarget(string text)
        {
            string[] splittedText = text.Split(' ');
            foreach (string phrase in splittedText)
                if (phrase.StartsWith("http://"))
                    return phrase;
            return null;
        }

        private static void SetUrlTarget(Label label, string text)
        {
            target = FindTarget(text);
            if (target != null)
            {
                // The whole label becomes the link, not just the URL word.
                label.Cursor = Cursors.Hand;
                label.Click += new EventHandler(label_Click);
            }
        }

        private static void label_Click(object sender, EventArgs e)
        {
            // Opens the URL with the shell's default handler.
            if (target != null) Process.Start(target);
        }

        // PAINT route
        private static void label_Paint(object sender, PaintEventArgs e)
        {
            DrawUrlText(e.Graphics, label);
        }

        private static void form_Paint(object sender, PaintEventArgs e)
        {
            int x = 25;
            int y = 25;
            switch (iconType)
            {
                // Asterisk shares its value with Information, Exclamation with Warning, and Hand
                // with Error and Stop. Question and None fall to the default.
                case MessageBoxIcon.Asterisk:
                    e.Graphics.DrawIcon(SystemIcons.Information, x, y);
                    break;
                case MessageBoxIcon.Exclamation:
                    e.Graphics.DrawIcon(SystemIcons.Warning, x, y);
                    break;
                case MessageBoxIcon.Hand:
                    e.Graphics.DrawIcon(SystemIcons.Error, x, y);
                    break;
                default:
                    e.Graphics.DrawIcon(SystemIcons.Information, x, y);
                    break;
            }
        }

        private static void DrawUrlText(Graphics g, Control control)
        {
            Font control_font = control.Font;
            Font url_font = new Font(control_font, FontStyle.Underline);
            Brush control_brush = control.Enabled
                ? SystemBrushes.FromSystemColor(control.ForeColor)
                : SystemBrushes.GrayText;
            Brush url_brush = SystemBrushes.HotTrack;
            float y_offset = 2f;
            string text = labelTexts[control.Name];
            // this fictive prefix and postfix will provide correct behaviour of next cycle
            text = ' ' + text + ' '; // prefix or postfix (whatever you like) should consist of one or more ' ' characters.
            List<int> indexes = new List<int>();
            // Check for all spaces:
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                    indexes.Add(i);
            }

            int start = 0;
            do
            {
                float x_offset = 0f;
                for (int i = start; i < indexes.Count - 1; i++)
                {
                    // Measured width includes the word's leading space.
                    string subString = text.Substring(indexes[i], indexes[i + 1] - indexes[i]);
                    // get the width of the string
                    float width = g.MeasureString(subString, control_font).Width;
                    // a word that does not fit goes to the next line, unless it is the first one on the line
                    if (x_offset > 0f && x_offset + width > control.Width)
                    {
                        start = i;
                        break;
                    }
                    start = i + 1;
                    // Printed as the word plus its trailing space. Double spaces give empty words.
                    string word = text.Substring(indexes[i] + 1, indexes[i + 1] - indexes[i]);
                    Print(g, word, url_font, control_font, url_brush, control_brush, x_offset, y_offset);
                    x_offset += width; // add a width of a current string
                }
                // Advances one line height after each wrapped line.
                y_offset += control_font.GetHeight(); // extra shift if string will have to be printed in 2 lines
            } while (start < indexes.Count - 1);
            url_font.Dispose();
        }

        // This function will help us draw text
        private static void Print(Graphics g, string text, Font urlFont, Font font, Brush urlBrush, Brush brush, float left, float top)
        {
            bool isUrl = text.StartsWith("http://");
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            g.DrawString(text, isUrl ? urlFont : font, isUrl ? urlBrush : brush, left, top);
        }

    }
}
