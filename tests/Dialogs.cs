using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>
    /// Runs code that opens modal windows, as a user would meet them: on a UI thread, the window on
    /// top is handed to the next step of a script, which acts when it is the window it expects. A
    /// message box is closed, and its text recorded.
    /// </summary>
    static class Dialogs
    {
        public delegate bool Step(Form top);

        public static List<string> Run(Action action, params Step[] steps)
        {
            var messages = new List<string>();
            int next = 0;
            Exception error = null;
            var thread = new Thread(() =>
            {
                var seen = new HashSet<Form>();
                DateTime deadline = DateTime.Now.AddSeconds(60);
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (top == null)
                        return;
                    if (IsMessage(top))
                    {
                        if (seen.Add(top))
                            messages.Add(TextOf(top));
                        top.Close();
                        return;
                    }
                    if (DateTime.Now > deadline)
                    {
                        top.Close();
                        return;
                    }
                    if (next < steps.Length && steps[next](top))
                        next++;
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                timer.Stop();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception("The code under test failed", error);
            if (next < steps.Length)
                throw new Exception("Step " + next + " was not reached; messages: " + string.Join(" | ", messages));
            return messages;
        }

        /// <summary>A message box: Mono's own, or a form of a label and an OK button.</summary>
        static bool IsMessage(Form form)
        {
            return form.GetType().Name == "MessageBoxForm" || (form.GetType() == typeof(Form) && form.Controls.OfType<Button>().Count() == 1);
        }

        static string TextOf(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
                return (string)text.GetValue(form);
            // UrlMessageBox draws its text itself and keeps it by the label's name.
            var drawn = (Dictionary<string, string>)typeof(GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.UrlMessageBox)
                .GetField("labelTexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return string.Join(" ", form.Controls.OfType<Label>().Select(l => drawn.ContainsKey(l.Name) ? drawn[l.Name] : l.Text));
        }

        /// <summary>Paints the named control of the page that create makes, at the given width, on a thread of its own: true when painting ends within ten seconds without an error.</summary>
        public static bool PaintsAtWidth(Func<Control> create, string name, int width)
        {
            bool painted = false;
            var thread = new Thread(() =>
            {
                try
                {
                    Control control = create().Controls.Find(name, true).First();
                    control.Width = width;
                    control.DrawToBitmap(new System.Drawing.Bitmap(width, 60), new System.Drawing.Rectangle(0, 0, width, 60));
                    painted = true;
                }
                catch (Exception)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return thread.Join(10000) && painted;
        }

        public static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).First(c => c.Visible);
        }

        /// <summary>The given steps, then Next clicked the given times, then Close once the wizard is done.</summary>
        public static Step[] ThroughWizard<T>(int nextClicks, params Step[] first) where T : Form
        {
            return first.Concat(Enumerable.Repeat(Click<T>("btnNext"), nextClicks))
                .Concat(new[] { ClickWhen<T>(form => Find(form, "btnCancel").Text == "&Close", "btnCancel") }).ToArray();
        }

        /// <summary>Types into the named fields (name, text pairs) and clicks the named button of a form of type T, once the button is enabled.</summary>
        public static Step Click<T>(string button, params string[] fields) where T : Form
        {
            return ClickWhen<T>(form => true, button, fields);
        }

        /// <summary>As Click, once the form is ready.</summary>
        public static Step ClickWhen<T>(Func<T, bool> ready, string button, params string[] fields) where T : Form
        {
            return top =>
            {
                if (!(top is T) || !ready((T)top) || !Find(top, button).Enabled)
                    return false;
                // Posted, so that a modal window the click opens runs its loop outside this step.
                top.BeginInvoke(new Action(() =>
                {
                    for (int i = 0; i < fields.Length; i += 2)
                        Find(top, fields[i]).Text = fields[i + 1];
                    Control target = Find(top, button);
                    if (target is RadioButton)
                        ((RadioButton)target).Checked = true;
                    else
                        ((Button)target).PerformClick();
                }));
                return true;
            };
        }
    }
}
