using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SyleTec.Tests
{
    /// <summary>
    /// Plays the user of the product's modal forms: a timer on the UI thread waits for each expected form in turn and acts on it
    /// as a user would (its buttons clicked, its keys pressed, a message box answered). Message box texts are kept in Messages.
    /// </summary>
    public sealed class UiRobot
    {
        /// <summary>
        /// Each step pairs a test of the topmost form with the action on it. Steps play strictly in
        /// order, and a step waits until its form is on top.
        /// </summary>
        private readonly Queue<KeyValuePair<Predicate<Form>, Action<Form>>> steps = new Queue<KeyValuePair<Predicate<Form>, Action<Form>>>();
        /// <summary>
        /// Filled on the UI thread while aStart runs; Run rethrows only the first.
        /// </summary>
        private readonly List<Exception> failures = new List<Exception>();

        public UiRobot()
        {
            Messages = new List<string>();
        }

        public List<string> Messages { get; private set; }

        /// <summary>Acts on the next form of type T when it is the topmost one.</summary>
        public UiRobot On<T>(Action<T> aAction) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(f => f is T, f => aAction((T)f)));
            return this;
        }

        /// <summary>Answers the next message box with the button of that text, keeping its message.</summary>
        public UiRobot Answer(string aButton)
        {
            steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(
                f => f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm",
                f =>
                {
                    // The message box is matched by its internal type name and its text read from
                    // a non-public field, so both depend on the WinForms implementation in use.
                    Messages.Add((string)Field<string>(f, "msgbox_text"));
                    // If no button carries aButton's text, nothing is clicked and the box stays
                    // open until the timeout.
                    foreach (Control control in f.Controls)
                        if (control is Button && control.Text == aButton)
                            ((Button)control).PerformClick();
                }));
            return this;
        }

        /// <summary>Runs aStart (which opens the first form) while the steps are played; all of them must have been played.</summary>
        public void Run(Action aStart)
        {
            var watch = Stopwatch.StartNew();
            // A WinForms timer ticks on the UI thread, and it keeps ticking inside the modal loops
            // that aStart and the steps open.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form top = TopForm();
                if (top == null)
                    return;
                // After 30 s without a played step while a form is open, the failure is kept and
                // the form is cancelled and closed so its ShowDialog returns. The watch restarts
                // so the next form gets its own 30 s.
                if (watch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    watch.Restart();
                    failures.Add(new TimeoutException(string.Format("{0} steps were not played; {1} is open", steps.Count, top.GetType().Name)));
                    top.DialogResult = DialogResult.Cancel;
                    top.Close();
                    return;
                }
                // Only the head of the queue is tried; a form that doesn't match it is left alone.
                if (steps.Count > 0 && steps.Peek().Key(top))
                {
                    // Played after the tick, so that a modal form the step opens is met by the following ticks.
                    watch.Restart();
                    Action<Form> step = steps.Dequeue().Value;
                    top.BeginInvoke((MethodInvoker)delegate
                    {
                        try { step(top); }
                        catch (Exception x) { failures.Add(x); top.Close(); }
                    });
                }
            };
            timer.Start();
            try
            {
                aStart();
            }
            finally
            {
                timer.Stop();
            }
            if (failures.Count > 0)
                throw new InvalidOperationException("A step failed", failures[0]);
            // Steps left over mean an expected form never came to the top.
            Assert.Empty(steps);
        }

        private static Form TopForm()
        {
            // OpenForms lists forms in the order they were opened, so the last visible one is
            // taken as topmost.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                if (Application.OpenForms[i].Visible)
                    return Application.OpenForms[i];
            return null;
        }

        #region Reaching into a form as its user sees it

        /// <summary>A control (or other part) of a form, by the name the form gives it.</summary>
        public static T Field<T>(object aOwner, string aName)
        {
            // GetField doesn't return private fields declared on base types, so each base type is
            // searched in turn.
            for (Type type = aOwner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(aOwner);
            }
            throw new ArgumentException("No field " + aName);
        }

        /// <summary>Presses a key on a form (its KeyPreview hands it to the form first).</summary>
        public static void Press(Form aForm, Keys aKey)
        {
            // OnKeyDown is protected; it is invoked on the form itself, so any override in the
            // form runs without a focused control.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aForm, new object[] { new KeyEventArgs(aKey) });
        }

        /// <summary>Presses the dialog's OK button.</summary>
        public static void Ok(Form aForm)
        {
            Field<Button>(aForm, "OkButton").PerformClick();
        }

        #endregion
    }
}
