using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.RegistrationWizard
{
    public static class UrlMessageBox
    {
        static Dictionary<string, string> labelTexts = new Dictionary<string, string>(4);
        static MessageBoxIcon iconType;
        static Label label;
        static Form form;

        public static DialogResult Show(Form owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            iconType = icon;

            form = new Form();

            // pass the owner
            if (owner != null)
                form.Owner = owner;

            // enable styles
            Application.EnableVisualStyles();

            // initialize
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.ShowInTaskbar = false;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.Size = new Size(460, 160);

            label = new Label();
            Button okButton = new Button();

            form.Controls.Add(label);
            form.Controls.Add(okButton);

            form.Paint += new PaintEventHandler(form_Paint);

            okButton.Text = "OK";
            okButton.Width = 85;
            // Centres the button horizontally and places it 10 pixels above the bottom edge of the
            // client area.
            okButton.Left = (form.ClientRectangle.Width - okButton.Width) / 2;
            okButton.Top = form.ClientRectangle.Height - okButton.Height - 10;
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Makes ShowDialog return OK when the button is clicked.
            okButton.DialogResult = DialogResult.OK;
            okButton.Click += (sender, args) => form.Close();

            label.AutoSize = false;
            label.Top = 20;
            // The label starts at 70 pixels to leave room for the icon that form_Paint draws at
            // (25, 25).
            label.Left = 70;
            label.Width = form.ClientRectangle.Width - 85;
            label.Height = okButton.Top - 30;
            label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The text stays empty so the label's own painting draws nothing, and label_Paint
            // draws the stored text instead.
            label.Text = string.Empty;

            labelTexts[label.Name] = text;
            label.Paint += new PaintEventHandler(label_Paint);

            SetUrlTarget(label, text);

            using (form)
                return form.ShowDialog();
        }

        static string target;

        static string FindTarget(string text)
        {
            string[] words = text.Split(new char[] { ' ' });
            foreach (string word in words)
                if (word.StartsWith("http://"))
                    return word;
            return null;
        }

        static void SetUrlTarget(Label label, string text)
        {
            target = FindTarget(text);
            if (target != null)
            {
                label.Cursor = Cursors.Hand;
                label.Click += new EventHandler(label_Click);
            }
        }

        static void label_Click(object sender, EventArgs e)
        {
            if (target != null)
                System.Diagnostics.Process.Start(target);
        }

        static void label_Paint(object sender, PaintEventArgs e)
        {
            DrawUrlText(e.Graphics, label);
        }

        static void form_Paint(object sender, PaintEventArgs e)
        {
            int x = 25;
            int y = 25;

            // Asterisk has the same value as Information, and Question, None and any other value
            // also get the information icon.
            switch (iconType)
            {
                case MessageBoxIcon.Asterisk: e.Graphics.DrawIcon(SystemIcons.Information, x, y); break;
                case MessageBoxIcon.Warning: e.Graphics.DrawIcon(SystemIcons.Warning, x, y); break;
                case MessageBoxIcon.Error: e.Graphics.DrawIcon(SystemIcons.Error, x, y); break;
                default: e.Graphics.DrawIcon(SystemIcons.Information, x, y); break;
            }
        }

        static void DrawUrlText(Graphics g, Control control)
        {
            Font font = control.Font;
            Font urlFont = new Font(font, FontStyle.Underline);
            Brush brush = control.Enabled ? SystemBrushes.FromSystemColor(control.ForeColor) : SystemBrushes.GrayText;
            Brush urlBrush = SystemBrushes.HotTrack;
            float top = 2;

            string text = labelTexts[control.Name];
            text = " " + text + " ";

            List<int> wordsIndexes = new List<int>();
            for (int i = 0; i < text.Length; i++)
                if (text[i] == ' ')
                    wordsIndexes.Add(i);

            int wordsOriginIdx = 0;
            do
            {
                float left = 0;
                for (int i = wordsOriginIdx; i < wordsIndexes.Count - 1; i++)
                {
                    // Measure word width.
                    float wordSize = g.MeasureString(text.Substring(wordsIndexes[i], wordsIndexes[i + 1] - wordsIndexes[i]), font).Width;
                    // The left > 0 test keeps at least one word on each line, so a word wider than
                    // the label is still drawn and the loop always moves forward.
                    if ((left + wordSize) > control.Width && left > 0) // If the word does not fit into the rest of the line, wrap text around.
                    {
                        wordsOriginIdx = i;
                        break;
                    }
                    else
                    {
                        wordsOriginIdx = i + 1;
                        string word = text.Substring(wordsIndexes[i] + 1, wordsIndexes[i + 1] - wordsIndexes[i]);
                        Print(g, word, urlFont, font, urlBrush, brush, left, top);
                        left += wordSize;
                    }
                }
                // Moves down one font line; the do loop repeats until every word pair is drawn,
                // resuming at the word that did not fit.
                top += font.GetHeight();

            } while (wordsOriginIdx < wordsIndexes.Count - 1);
            urlFont.Dispose();
        }

        private static void Print(Graphics g, string text, Font urlFont, Font font, Brush urlBrush, Brush brush, float left, float top)
        {
            bool isUrl = text.StartsWith("http://");
            g.TextRenderingHint = TextRenderingHint.SystemDefault;
            g.DrawString(text, isUrl ? urlFont : font, isUrl ? urlBrush : brush, left, top);
        }

    }

}
