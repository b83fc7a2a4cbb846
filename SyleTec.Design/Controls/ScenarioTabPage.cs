/*
 * A tab page hosting a ScenarioControl that fills it and relays the control's change and delete
 * notifications as its own OnChange and OnDelete events, with the page as sender. The scenario is
 * set once in the constructor and read back through the control.
 */
using System;
using SyleTec.Runtime.Classes;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyleTec.Design.Controls
{
    [ToolboxItem(false)]
    public class ScenarioTabPage : TabPage
    {
        // Private Fields 
        private ScenarioControl frame;

        // Construct 
        public ScenarioTabPage(Scenario aScenario, string aText)
        {
            this.Text = aText;
            frame = new ScenarioControl();
            frame.Scenario = aScenario;
            frame.OnChange += new EventHandler<EventArgs>(OnChangeHandler);
            frame.OnDelete += new EventHandler<SyleTec.Runtime.Classes.DeleteScenarioEventArgs>(OnDeleteHandler);
            this.Controls.Add(frame);
            frame.Dock = DockStyle.Fill;
        }

        public void EnableDelete(bool aEnabled)
        {
            frame.EnableDelete(aEnabled);
        }

        // Events 
        private void OnChangeHandler(object sender, EventArgs e)
        {
            FireChangeEvent();
        }

        private void OnDeleteHandler(object sender, SyleTec.Runtime.Classes.DeleteScenarioEventArgs e)
        {
            // Re-raises the delete with new args carrying only the ScenarioId.
            FireDeleteEvent(e.ScenarioId);
        }

        private void FireDeleteEvent(Guid aScenarioId)
        {
            // Raising does nothing when no handler is subscribed.
            if (deleteHandler != null)
                deleteHandler(this, new DeleteScenarioEventArgs(aScenarioId));
        }

        private void FireChangeEvent()
        {
            if (changeHandler != null)
                changeHandler(this, new EventArgs());
        }


        // Public Properties 
        public SyleTec.Runtime.Classes.Scenario Scenario
        {
            get { return frame.Scenario; }
        }


        EventHandler<EventArgs> changeHandler;

        /// <summary>
        /// Subscriptions go through explicit accessors that lock on the page, so adds and removes
        /// from several threads do not lose handlers.
        /// </summary>
        public event EventHandler<EventArgs> OnChange
        {
            add
            {
                lock (this) { changeHandler += value; }
            }
            remove
            {
                lock (this) { changeHandler -= value; }
            }
        }


        EventHandler<SyleTec.Runtime.Classes.DeleteScenarioEventArgs> deleteHandler;

        public event EventHandler<SyleTec.Runtime.Classes.DeleteScenarioEventArgs> OnDelete
        {
            add
            {
                lock (this) { deleteHandler += value; }
            }
            remove
            {
                lock (this) { deleteHandler -= value; }
            }
        }
    }

}
