using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Security.Tests
{
    /// <summary>
    /// Runs the program's windows the way a user meets them: on one STA thread, with each modal
    /// window that opens handed to the next handler, which fills it in and closes it. Message boxes
    /// are answered with their default button and their text is kept in Messages.
    /// </summary>
    public sealed class Ui
    {
        public readonly List<string> Messages = new List<string>();
        readonly Queue<Action<Form>> handlers = new Queue<Action<Form>>();
        readonly HashSet<Form> seen = new HashSet<Form>();
        Exception failure;

        public static void Run(Action<Ui> body)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { body(new Ui()); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The window did not close: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>Runs the action; the modal windows it opens go to the handlers in turn.</summary>
        public void Do(Action action, params Action<Form>[] modalHandlers)
        {
            foreach (var handler in modalHandlers) handlers.Enqueue(handler);
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => Answer();
                timer.Start();
                action();
                timer.Stop();
            }
            Application.DoEvents();
            if (failure != null)
            {
                Exception e = failure;
                failure = null;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        void Answer()
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
            if (form == null) return;
            seen.Add(form);
            if (form.GetType().Name != "MessageBoxForm")
            {
                // Run from the window's own loop, so that the boxes it opens are answered too.
                Action<Form> handler = handlers.Count > 0 ? handlers.Dequeue() : null;
                form.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (handler == null) throw new InvalidOperationException("Unexpected window: " + form.Text);
                        handler(form);
                    }
                    catch (Exception e)
                    {
                        failure = failure ?? e;
                        form.DialogResult = DialogResult.Cancel;
                        form.Close();
                    }
                }));
                return;
            }
            // A message box draws its text itself, so the text is read from its fields.
            Messages.Add(string.Join(" ", form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(form))));
            Button accept = form.AcceptButton as Button ?? AllControls(form).OfType<Button>().First();
            accept.PerformClick();
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control descendant in AllControls(child)) yield return descendant;
            }
        }

        /// <summary>A private field of a window, as its own code sees it.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Calls a private handler of a window with a sender and empty event arguments.</summary>
        public static void Call(object owner, string name, object sender = null, EventArgs args = null)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(owner, new object[] { sender, args ?? EventArgs.Empty });
        }
    }
}
