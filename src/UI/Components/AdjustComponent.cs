/*
 * Adds a LiveSplit layout component that draws nothing and takes no space, and exists only for its
 * two context-menu actions. "Adjust Time" opens the AdjustForm as a modal dialog, and the form's
 * add and subtract buttons call back into AdjustAmount. "Remove Loads" applies the loading time
 * the form holds. Both shift State.AdjustedStartTime and State.StartTimeWithOffset by the same
 * TimeSpan, so the two start times stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LiveSplit.Model;

namespace LiveSplit.UI.Components
{
    public class AdjustComponent : IComponent, IDisposable
    {
        /// <summary>
        /// Last shift applied; overwritten by every AdjustAmount or RemoveLoads call.
        /// </summary>
        protected TimeSpan adjustAmount;

        public LiveSplit.Adjust.UI.Components.AdjustForm adjustForm;

        public Settings Settings { get; set; }

        protected LiveSplitState State { get; set; }

        protected Form Form { get; set; }

        protected bool AlwaysPauseGameTime { get; set; }

        public float PaddingTop { get { return 0f; } }
        public float PaddingBottom { get { return 0f; } }
        public float PaddingLeft { get { return 0f; } }
        public float PaddingRight { get { return 0f; } }

        public string ComponentName { get { return "Adjust Time"; } }

        public IDictionary<string, Action> ContextMenuControls { get; protected set; }

        public AdjustComponent(LiveSplitState state)
        {
            Settings = new Settings();
            ContextMenuControls = new Dictionary<string, Action>();
            ContextMenuControls.Add("Adjust Time", AdjustTime);
            ContextMenuControls.Add("Remove Loads", RemoveLoads);

            // One dialog per component, reused by every Adjust Time call; building it reads the
            // saved loading time.
            adjustForm = new LiveSplit.Adjust.UI.Components.AdjustForm(this);

            State = state;
            Form = state.Form;

            State.OnStart += State_OnStart;
        }

        public void AdjustTime()
        {
            // Invoke runs the call on the thread that owns the LiveSplit form, and ShowDialog
            // makes the dialog modal to that form until it closes.
            State.Form.Invoke(new Action(() => adjustForm.ShowDialog(State.Form)));
        }

        public void AdjustAmount()
        {
            // Example: subtract "1.5" stores 1 and 500, giving TimeSpan -1.5 s, so both start
            // times move 1.5 s later; add "1.5" gives +1.5 s and moves them earlier.
            adjustAmount = new TimeSpan(0, 0, 0, -adjustForm.adjustSeconds, -adjustForm.adjustMilliseconds);
            State.AdjustedStartTime -= adjustAmount;
            State.StartTimeWithOffset -= adjustAmount;
        }

        public void RemoveLoads()
        {
            // The fields are already negated, so a saved "2.5" gives -2.5 s and moves both start
            // times 2.5 s later; each call applies the shift again.
            adjustAmount = new TimeSpan(0, 0, 0, adjustForm.loadingSeconds, adjustForm.loadingMilliseconds);
            State.AdjustedStartTime -= adjustAmount;
            State.StartTimeWithOffset -= adjustAmount;
        }

        private void State_OnStart(object sender, EventArgs e)
        {
            if (AlwaysPauseGameTime)
                State.IsGameTimePaused = true;
        }

        /// <summary>
        /// Nothing is drawn and every size is zero, so the component takes no room in the layout.
        /// </summary>
        public void DrawVertical(Graphics g, LiveSplitState state, float width, Region clipRegion)
        {
        }

        public void DrawHorizontal(Graphics g, LiveSplitState state, float height, Region clipRegion)
        {
        }

        public float VerticalHeight { get { return 0f; } }

        public float MinimumWidth { get { return 0f; } }

        public float HorizontalWidth { get { return 0f; } }

        public float MinimumHeight { get { return 0f; } }

        public XmlNode GetSettings(XmlDocument document)
        {
            return Settings.GetSettings(document);
        }

        public Control GetSettingsControl(LayoutMode mode)
        {
            return Settings;
        }

        public void SetSettings(XmlNode settings)
        {
            Settings.SetSettings(settings);
        }

        public void Update(IInvalidator invalidator, LiveSplitState state, float width, float height, LayoutMode mode)
        {
        }

        /// <summary>
        /// Unsubscribes from the state's start event so the state does not keep this component
        /// reachable, and disposes the dialog.
        /// </summary>
        public void Dispose()
        {
            State.OnStart -= State_OnStart;
            adjustForm.Dispose();
        }
    }
}
