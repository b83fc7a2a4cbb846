/*
 * A tab control that shows one tab page per Scenario and reports edits through a single OnChange
 * event. AddScenario wraps a scenario in a ScenarioTabPage and subscribes to that page's change
 * and delete events. It then renumbers all captions and enables delete only while more than one
 * page exists. SetScenarios rebuilds every page with change notifications suppressed by the
 * fireChange flag. GetScenarios copies the pages' scenarios back into a collection in tab order,
 * and captions come from CreateTabCaption, whose text OnCreateTabCaption subscribers may replace.
 */
using System;
using System.Collections.Generic;
using SyleTec.Runtime.Classes;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace SyleTec.Design.Controls {
    [ToolboxItem(false)]
    public class ScenarioTabControl : TriangleTabControl {

        private EventHandler<EventArgs> changeHandler;
        private EventHandler<CreateTabCaptionEventArgs> createTabCaptionHandler;

        private bool fireChange = true;

        public ScenarioTabControl() {
            // The control starts with no pages, so pages come only from AddScenario. The `as
            // ScenarioTabPage` casts elsewhere depend on that.
            TabPages.Clear();
        }

        public Scenario ActiveScenario {
           // Throws NullReferenceException when no tab is selected.
           get { return (SelectedTab as ScenarioTabPage).Scenario; }
        }

        public void GetScenarios(ScenarioCollection aTarget) {
            AssignScenarioValues(aTarget);
        }

        public void AddScenario(Scenario aScenario) {        
            // This caption is provisional, because RefreshTabPages below rewrites every page's
            // text from its zero-based position.
            string lCaption = CreateTabCaption(TabCount + 1);

            ScenarioTabPage lScenarioPage = new ScenarioTabPage(aScenario, lCaption);
            lScenarioPage.OnChange += OnChangeHandler;
            lScenarioPage.OnDelete += OnDeleteHandler;
            TabPages.Add(lScenarioPage);
            
            FireChangeEvent();
            RefreshTabPages();
        }

        public void SetScenarios(ScenarioCollection aScenarios) {
            ShowScenarios(aScenarios);
        }

        public event EventHandler<EventArgs> OnChange {
            add { changeHandler += value; }
            remove { changeHandler -= value; }
        }

        public event EventHandler<CreateTabCaptionEventArgs> OnCreateTabCaption {
            add { createTabCaptionHandler += value; }
            remove { createTabCaptionHandler -= value; }
        }

        #region Private Methods

        private string CreateTabCaption(int aIndex) {
            // Example: index 0 gives "Scenario 1 " with a trailing space. Handlers receive this
            // text and the index and may overwrite args.Caption, which is what is returned.
            string lCaption = String.Format("Scenario {0} ", (aIndex + 1).ToString());
            CreateTabCaptionEventArgs args = new CreateTabCaptionEventArgs(lCaption, aIndex);
            if (createTabCaptionHandler != null)
                createTabCaptionHandler(this, args);

            return args.Caption;
        }

        private void RefreshTabPages() {
            ScenarioTabPage lTabPage;
            for (int i = 0; i < TabPages.Count; i++) {
                lTabPage = TabPages[i] as ScenarioTabPage;
                // Delete is enabled on each page only while two or more pages exist.
                lTabPage.EnableDelete(TabPages.Count > 1);
                lTabPage.Text = CreateTabCaption(i);
            }
        }

        private void FireChangeEvent() {
            // fireChange is false only inside ShowScenarios, so a bulk reload raises no OnChange.
            if (fireChange) {
                if (changeHandler != null)
                    changeHandler(this, new EventArgs());
            }
        }

        private void AssignScenarioValues(ScenarioCollection aTarget) {
            // The target is cleared first, so it ends up holding exactly the current pages'
            // scenarios, in tab order.
            aTarget.Clear();

            for (int i = 0; i < TabPages.Count; i++)
                aTarget.Add((TabPages[i] as ScenarioTabPage).Scenario);
        }

        private void ShowScenarios(ScenarioCollection aScenarios) {
            // This suppresses the OnChange that each AddScenario call would raise, and the finally
            // block restores it even if adding throws.
            fireChange = false;
            try {
                TabPages.Clear();
                foreach(Scenario lScenario in aScenarios)
                    AddScenario(lScenario);
            }
            finally {
                fireChange = true;
            }
        }

        private void OnChangeHandler(object sender, EventArgs e) {
            FireChangeEvent();
        }

        private void OnDeleteHandler(object sender, DeleteScenarioEventArgs e) {
            foreach (TabPage page in TabPages) {
                // Pages are matched by Scenario.Id and only the first match is removed. OnChange
                // still fires and captions still refresh when nothing matched.
                if ((page as ScenarioTabPage).Scenario.Id == e.ScenarioId) {
                    TabPages.Remove(page);
                    break;
                }
            }
            FireChangeEvent();
            RefreshTabPages();
        }

        #endregion

    }
}
