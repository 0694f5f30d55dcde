using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Evmeria.Orpheus.COMInterface.Tests
{
    /// <summary>
    /// Plays the user for code that blocks in ShowDialog or MessageBox.Show: on each tick of a Forms
    /// timer the newest visible form goes to the next step. Message texts are recorded; a form left
    /// with no step is recorded as unexpected and closed, so that no test waits for a person.
    /// </summary>
    internal sealed class User : IDisposable
    {
        internal static readonly List<string> Messages = new List<string>();
        private readonly Timer timer = new Timer { Interval = 150 };

        internal User(params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            bool posted = false;
            Messages.Clear();
            // Mono's timer doesn't tick while its handler runs, so a step, which may itself open a
            // dialog, is posted to run after the handler returns.
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null || posted) return;
                Action<Form> step = queue.Count > 0 ? queue.Dequeue() : f => { Messages.Add("unexpected: " + TextOf(f)); f.Close(); };
                posted = true;
                top.BeginInvoke((Action)delegate
                {
                    posted = false;
                    try { step(top); }
                    catch (Exception ex) { Messages.Add("step failed: " + ex.Message); top.Close(); }
                });
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>Answers a message box, recording its text.</summary>
        internal static Action<Form> Answer(DialogResult result)
        {
            return f =>
            {
                Messages.Add(TextOf(f));
                f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == result.ToString()).PerformClick();
            };
        }

        internal static Action<Form> Click(string buttonName)
        {
            return f => ((Button)Find(f, buttonName)).PerformClick();
        }

        internal static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        // Mono's message box draws its text from this field rather than from a control.
        private static string TextOf(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(form) : form.Text;
        }

        /// <summary>
        /// Works in the run folder that run.sh lays out, with the given patient selected in the
        /// stand-in clinical system.
        /// </summary>
        internal static void InRunFolder(string selectedPatient = "1001")
        {
            Directory.SetCurrentDirectory(Environment.GetEnvironmentVariable("EVMERIA_RUN_DIR"));
            File.WriteAllLines("ClinicalSystem.tsv", File.ReadAllLines("ClinicalSystem.tsv")
                .Select(l => l.StartsWith("Selected\t") ? "Selected\t" + selectedPatient : l));
        }
    }
}
