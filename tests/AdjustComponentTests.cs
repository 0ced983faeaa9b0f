/*
 * Drives the component through its two menu entries and the dialog that "Adjust Time" opens, with
 * a shown form as host and a started state. Each test creates a fresh component after deleting
 * loadSetting.dat, and Dispose deletes the file again. The dialog and its message boxes block the
 * call that opens them, so WhileOpen runs test code from a WinForms timer whose ticks arrive
 * inside that modal loop. Parallel runs are turned off because the tests share the file and the
 * open forms.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LiveSplit.Adjust.UI.Components;
using LiveSplit.Model;
using LiveSplit.UI;
using LiveSplit.UI.Components;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Adjust.Tests
{
    public class AdjustComponentTests : IDisposable
    {
        private readonly Form host = new Form();
        private readonly LiveSplitState state = new LiveSplitState();
        private readonly IComponent component;

        public AdjustComponentTests()
        {
            // Deleting first keeps an amount saved by an earlier test or run away from the new
            // component.
            File.Delete("loadSetting.dat");
            // The host is shown and set on the state so the dialog can open modal over it.
            host.Show();
            state.Form = host;
            // Start sets both start times to now, giving AssertMovesLater a base to measure from.
            state.Start();
            component = new AdjustFactory().Create(state);
        }

        public void Dispose()
        {
            component.Dispose();
            host.Dispose();
            File.Delete("loadSetting.dat");
        }

        /// <summary>
        /// Runs the action from a timer started before the given call, so that it acts in
        /// whatever modal window the call opens; a failure in it, or no window, is thrown once the
        /// call returns.
        /// </summary>
        private static void WhileOpen(Action call, Func<bool> act)
        {
            Exception failure = null;
            bool done = false;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    try
                    {
                        // Act returns false until its window is open, so the timer keeps ticking;
                        // true stops it.
                        if (done = act())
                            timer.Stop();
                    }
                    catch (Exception exception)
                    {
                        // Closing every modal form lets the blocked call return; without it the
                        // test would hang instead of reporting the failure.
                        timer.Stop();
                        failure = exception;
                        foreach (var form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                            form.Close();
                    }
                };
                timer.Start();
                // Blocks while the window it opens is modal; the timer ticks inside that window's
                // message loop.
                call();
            }
            if (failure != null)
                throw new Exception("Failed inside the dialog", failure);
            // Reached with done false when the call returned before act ever found its window.
            Assert.True(done, "No window was open during the call");
        }

        /// <summary>Opens the dialog through the "Adjust Time" menu entry, acts in it and closes it.</summary>
        private void InDialog(Action<AdjustForm> act)
        {
            WhileOpen(component.ContextMenuControls["Adjust Time"], () =>
            {
                // Single fails the test if no dialog, or more than one, is open.
                var dialog = Application.OpenForms.OfType<AdjustForm>().Single();
                act(dialog);
                // Closing the dialog ends its modal loop, so the menu action returns.
                dialog.Close();
                return true;
            });
        }

        private static void Enter(AdjustForm dialog, string box, string button, string text)
        {
            dialog.Controls[box].Text = text;
            ((Button)dialog.Controls[button]).PerformClick();
        }

        /// <summary>Enters the text, clicks, and returns the message box's text, closing it.</summary>
        private static string EnterForMessage(AdjustForm dialog, string box, string button, string text)
        {
            string message = null;
            // Nested inside the outer tick: this timer's ticks arrive in the message box's own
            // loop.
            WhileOpen(() => Enter(dialog, box, button, text), () =>
            {
                // Returns false while only the dialog is modal, so the check repeats on the next
                // tick.
                var messageBox = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && !(form is AdjustForm));
                if (messageBox == null)
                    return false;
                // Mono's message box keeps its text in this field.
                message = (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
                messageBox.Close();
                return true;
            });
            return message;
        }

        /// <summary>Runs the action and asserts that both start times moved that many seconds later.</summary>
        private void AssertMovesLater(double seconds, Action act)
        {
            DateTime adjustedBefore = state.AdjustedStartTime, offsetBefore = state.StartTimeWithOffset;
            act();
            // A positive count means later; AddMovesBothStartTimesEarlier passes -2.25 for an
            // entry of 2.25.
            Assert.Equal(TimeSpan.FromSeconds(seconds), state.AdjustedStartTime - adjustedBefore);
            Assert.Equal(TimeSpan.FromSeconds(seconds), state.StartTimeWithOffset - offsetBefore);
        }

        [Fact]
        public void CreateGivesBothMenuEntries()
        {
            Assert.Equal(new[] { "Adjust Time", "Remove Loads" }, component.ContextMenuControls.Keys.ToArray());
        }

        [Fact]
        public void AdjustTimeOpensTheDialogModalOverTheHost()
        {
            InDialog(dialog =>
            {
                Assert.True(dialog.Modal);
                Assert.Same(host, dialog.Owner);
            });
            component.Dispose();
            // Disposing the component is expected to dispose the dialog it created.
            Assert.True(((AdjustComponent)component).adjustForm.IsDisposed);
        }

        [Fact]
        public void SubtractMovesBothStartTimesLater()
        {
            AssertMovesLater(1.5, () => InDialog(dialog => Enter(dialog, "subtractBox", "subtractButton", "1.5")));
        }

        [Fact]
        public void AddMovesBothStartTimesEarlier()
        {
            AssertMovesLater(-2.25, () => InDialog(dialog => Enter(dialog, "addBox", "addButton", "2.25")));
        }

        [Fact]
        public void SetLoadingTimesIsSavedAndRemovedByANewComponent()
        {
            InDialog(dialog =>
            {
                Enter(dialog, "loadingTimesBox", "setButton", "2.5");
                // The label is expected to show the amount with three decimals.
                Assert.Equal("2.500 )", dialog.Controls["loadingValueLabel"].Text);
            });
            Assert.Equal("2.5", File.ReadAllText("loadSetting.dat"));

            // A second component on the same state must pick up the amount saved in the file by
            // the first.
            var next = new AdjustFactory().Create(state);
            try
            {
                AssertMovesLater(2.5, next.ContextMenuControls["Remove Loads"]);
            }
            finally
            {
                next.Dispose();
            }
        }

        [Fact]
        public void BadEntriesShowAMessageAndMoveNothing()
        {
            AssertMovesLater(0, () => InDialog(dialog =>
            {
                Assert.Equal("Invalid entry", EnterForMessage(dialog, "subtractBox", "subtractButton", "abc"));
                // Both a large whole number and a long fraction are expected to be rejected with
                // the same message.
                Assert.Equal("Entry was too large", EnterForMessage(dialog, "addBox", "addButton", "99999999999"));
                Assert.Equal("Entry was too large", EnterForMessage(dialog, "loadingTimesBox", "setButton", "1.99999999999"));
            }));
            // No file may be written when the amount was rejected.
            Assert.False(File.Exists("loadSetting.dat"));
        }

        [Fact]
        public void LayoutSettingsGoBackThroughSetSettings()
        {
            var element = component.GetSettings(new XmlDocument());
            component.SetSettings(element);
            Assert.Equal("Settings", element.Name);
            Assert.IsType<Settings>(component.GetSettingsControl(LayoutMode.Vertical));
        }

        [Fact]
        public void AmountsFollowTheParseRules()
        {
            InDialog(dialog =>
            {
                // The cases cover a missing leading digit, a whole number and a negative amount,
                // and "2.345678" expects 2.345, so digits past the third decimal are cut off, not
                // rounded.
                foreach (var entry in new[] { Tuple.Create(".25", 0.25), Tuple.Create("2.05", 2.05), Tuple.Create("2.345678", 2.345), Tuple.Create("7", 7.0), Tuple.Create("-1.5", -1.5) })
                    AssertMovesLater(entry.Item2, () => Enter(dialog, "subtractBox", "subtractButton", entry.Item1));
            });
        }
    }
}
