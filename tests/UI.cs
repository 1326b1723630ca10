using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono wants its forms on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the message loop, and drives the X pointer and keyboard with xdotool.
    /// </summary>
    static class UI
    {
        public static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (sw.ElapsedMilliseconds < ms);
        }

        /// <summary>
        /// Runs action once from the message loop, e.g. while a dialog is shown modally.
        /// </summary>
        public static void Later(Action action)
        {
            When(form => true, form => action());
        }

        /// <summary>
        /// Runs action once on the first shown form that match accepts, as soon as there is one.
        /// </summary>
        public static void When(Func<Form, bool> match, Action<Form> action)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Runs xdotool with args while the message loop runs, so that the mouse tracking of the
        /// controls sees each step.
        /// </summary>
        public static void Xdo(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
            {
                while (!p.HasExited)
                    Pump(10);
            }
            Pump(200);
        }

        /// <summary>
        /// Drags with the left button from one screen point to another, in three steps.
        /// </summary>
        public static void Drag(System.Drawing.Point from, System.Drawing.Point to, string keys = null)
        {
            string down = keys == null ? "" : "keydown " + keys + " ";
            string up = keys == null ? "" : " keyup " + keys;
            int mx = (from.X + to.X) / 2, my = (from.Y + to.Y) / 2;
            Xdo($"mousemove {from.X} {from.Y} {down}mousedown 1 sleep 0.1 mousemove {mx} {my} sleep 0.1 " +
                $"mousemove {to.X} {to.Y} sleep 0.1 mouseup 1{up}");
        }
    }

    /// <summary>
    /// Closes each message box that opens while it lives, and keeps its text.
    /// </summary>
    sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public MessageBoxes()
        {
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
