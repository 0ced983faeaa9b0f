/*
 * Provides the dialog behind the adjust component. Two boxes add or subtract an entered time from
 * the timer, and a third sets a loading time that is saved to a file and later removed by the
 * component's Remove Loads action. Each button checks that the text is a number, splits it with
 * parseTimeEntered into whole seconds and three-digit milliseconds, and stores signed ints in
 * public fields. The owning AdjustComponent reads those fields: AdjustAmount right after add or
 * subtract, and RemoveLoads whenever its menu item runs. The loading time is read back from the
 * file in the constructor, so it persists between sessions.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Linq;

namespace LiveSplit.Adjust.UI.Components
{
    public class AdjustForm : Form
    {
        /// <summary>
        /// Raw text of the last accepted add or subtract entry.
        /// </summary>
        public string timeEntered;

        /// <summary>
        /// Raw text of the loading time; this same unnormalised text is what gets written to the
        /// settings file.
        /// </summary>
        public string loadingTimes;

        /// <summary>
        /// Held with the sign AdjustAmount expects: subtract stores the parsed values as they are
        /// and add stores them negated, because AdjustAmount negates them again.
        /// </summary>
        public int adjustSeconds;
        public int adjustMilliseconds;
        /// <summary>
        /// Stored already negated so RemoveLoads can use them directly; a saved "2.5" gives -2 and
        /// -500.
        /// </summary>
        public int loadingSeconds;
        public int loadingMilliseconds;

        public LiveSplit.UI.Components.AdjustComponent curComponent;

        private Button subtractButton;
        private TextBox subtractBox;
        private TextBox addBox;
        private Button addButton;
        private Label setLoadingText;
        private TextBox loadingTimesBox;
        private Button setButton;
        private Label explanationLabel;
        private Label setToText;
        private Label loadingValueLabel;

        /// <summary>
        /// Relative path, so it resolves against the process's current directory.
        /// </summary>
        public string loadSettingPath = "loadSetting.dat";

        private System.ComponentModel.IContainer components = null;

        public AdjustForm(LiveSplit.UI.Components.AdjustComponent component)
        {
            InitializeComponent();

            curComponent = component;

            adjustSeconds = 0;
            adjustMilliseconds = 0;

            // With no saved file the loading time starts at zero, which parses to { "0", "0" } and
            // shows as "0.0 )".
            if (File.Exists(loadSettingPath))
            {
                loadingTimes = File.ReadAllText(loadSettingPath);
            }
            else
            {
                loadingTimes = "0";
            }

            string[] loadingTimeSplit = parseTimeEntered(loadingTimes);
            loadingSeconds = -int.Parse(loadingTimeSplit[0]);
            loadingMilliseconds = -int.Parse(loadingTimeSplit[1]);

            // The sign is shown only on the seconds part, so "-1.5", parsed to { "-1", "-500" },
            // shows as "-1.500 )".
            loadingValueLabel.Text = loadingTimeSplit[0] + "." + loadingTimeSplit[1].TrimStart('-') + " )";
        }

        private void subtractButton_Click(System.Object sender, System.EventArgs e)
        {

            double temp;
            // The double check refuses text that is not a number at all; parseTimeEntered then
            // refuses number text that int parsing cannot take.
            if (!double.TryParse(subtractBox.Text, out temp))
            {
                MessageBox.Show("Invalid entry");
            }
            else {
                timeEntered = subtractBox.Text;
                string[] timeSplit = parseTimeEntered(timeEntered);
                // "0000" is the parser's rejection marker. It is never a real milliseconds value,
                // because real ones are always "0" or three digits, signed when negative.
                if (timeSplit[1] == "0000")
                {
                    return;
                }
                // Example: "1.5" gives 1 and 500, which AdjustAmount turns into a -1.5 s TimeSpan
                // that moves the start times 1.5 s later.
                adjustSeconds = int.Parse(timeSplit[0]);
                adjustMilliseconds = int.Parse(timeSplit[1]);
                curComponent.AdjustAmount();
            }
        }

        private void addButton_Click(System.Object sender, System.EventArgs e)
        {

            double temp;
            if (!double.TryParse(addBox.Text, out temp))
            {
                MessageBox.Show("Invalid entry");
            } else {
                timeEntered = addBox.Text;
                string[] timeSplit = parseTimeEntered(timeEntered);
                if (timeSplit[1] == "0000")
                {
                    return;
                }
                // Negated so the same AdjustAmount call moves the start times earlier instead.
                adjustSeconds = -int.Parse(timeSplit[0]);
                adjustMilliseconds = -int.Parse(timeSplit[1]);
                curComponent.AdjustAmount();
            }
        }

        private void setButton_Click(System.Object sender, System.EventArgs e)
        {
            
            double temp;
            if (!double.TryParse(loadingTimesBox.Text, out temp))
            {
                MessageBox.Show("Invalid entry");
            }
            else
            {
                loadingTimes = loadingTimesBox.Text;
                string[] timeSplit = parseTimeEntered(loadingTimes);
                if (timeSplit[1] == "0000")
                {
                    return;
                }
                loadingValueLabel.Text = timeSplit[0] + "." + timeSplit[1].TrimStart('-') + " )";
                loadingSeconds = -int.Parse(timeSplit[0]);
                loadingMilliseconds = -int.Parse(timeSplit[1]);

                // The old file is removed and the raw entry written in its place, so the next
                // AdjustForm reads it back when constructed.
                if (File.Exists(loadSettingPath))
                    File.Delete(loadSettingPath);

                File.WriteAllText(loadSettingPath, loadingTimes);
            }
        }

        /// <summary>
        /// Returns { seconds, milliseconds } as strings. Milliseconds are normalised to three
        /// digits, so "1.5" gives { "1", "500" }, "2.345678" gives { "2", "345" }, ".25" gives {
        /// "0", "250" } and "7" gives { "7", "0" }. A negative entry is negative in both parts, so
        /// "-1.5" gives { "-1", "-500" }. Values outside the int range show a message and return {
        /// "0", "0000" }.
        /// </summary>
        private string[] parseTimeEntered(string time)
        {

            string seconds, milliseconds;

            if (time.Contains('.'))
            {
                // Only the text on each side of the first dot is used; double.TryParse has already
                // refused text with more than one dot.
                seconds = time.Split('.')[0];
                milliseconds = time.Split('.')[1];
                // An entry such as ".25" has empty seconds, which become "0".
                if (seconds == "")
                {
                    seconds = "0";
                }

                int temp, tempMilliseconds;
                if (!int.TryParse(seconds, out temp) || !int.TryParse(milliseconds, out tempMilliseconds))
                {
                    MessageBox.Show("Entry was too large");
                    return new string[2] { "0", "0000" };
                }

                // Padding and then taking the first three characters truncates rather than rounds:
                // "5" becomes "500" and "345678" becomes "345".
                string paddedMilliseconds = milliseconds.PadRight(3, '0');

                char[] charArr;
                if (tempMilliseconds == 0)
                {
                    charArr = new char[3] { '0', '0', '0' };
                }
                else
                {
                    charArr = new char[3] { paddedMilliseconds[0], paddedMilliseconds[1], paddedMilliseconds[2] };
                }

                milliseconds = new string(charArr);
                // The seconds sign is copied onto milliseconds so both parts shift the same way;
                // "-0.5" gives { "-0", "-500" }, whose seconds parse to 0 while the fraction stays
                // negative.
                if (seconds.StartsWith("-"))
                    milliseconds = "-" + milliseconds;
            }
            else
            {
                int temp;
                if (!int.TryParse(time, out temp))
                {
                    MessageBox.Show("Entry was too large");
                    return new string[2] { "0", "0000" };
                }
                // A whole number keeps milliseconds as "0" rather than "000".
                seconds = time;
                milliseconds = "0";
            }

            return new string[2] { seconds, milliseconds };
        }

        private int convertMilliseconds(int milliseconds)
        {
            return 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls, wires each button's Click to its handler, and loads the
        /// form icon from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdjustForm));
            this.subtractButton = new Button();
            this.subtractBox = new TextBox();
            this.addBox = new TextBox();
            this.addButton = new Button();
            this.setLoadingText = new Label();
            this.loadingTimesBox = new TextBox();
            this.setButton = new Button();
            this.explanationLabel = new Label();
            this.setToText = new Label();
            this.loadingValueLabel = new Label();
            this.SuspendLayout();
            // 
            // subtractButton
            // 
            this.subtractButton.Location = new System.Drawing.Point(189, 98);
            this.subtractButton.Name = "subtractButton";
            this.subtractButton.Size = new System.Drawing.Size(75, 23);
            this.subtractButton.TabIndex = 0;
            this.subtractButton.Text = "Subtract";
            this.subtractButton.UseVisualStyleBackColor = true;
            this.subtractButton.Click += new EventHandler(this.subtractButton_Click);
            // 
            // subtractBox
            // 
            this.subtractBox.Location = new System.Drawing.Point(177, 72);
            this.subtractBox.Name = "subtractBox";
            this.subtractBox.Size = new System.Drawing.Size(100, 20);
            this.subtractBox.TabIndex = 1;
            // 
            // addBox
            // 
            this.addBox.Location = new System.Drawing.Point(48, 72);
            this.addBox.Name = "addBox";
            this.addBox.Size = new System.Drawing.Size(100, 20);
            this.addBox.TabIndex = 2;
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(59, 98);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 3;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            // 
            // setLoadingText
            // 
            this.setLoadingText.AutoSize = true;
            this.setLoadingText.Location = new System.Drawing.Point(56, 163);
            this.setLoadingText.Name = "setLoadingText";
            this.setLoadingText.Size = new System.Drawing.Size(93, 13);
            this.setLoadingText.TabIndex = 4;
            this.setLoadingText.Text = "Set loading times: ";
            // 
            // loadingTimesBox
            // 
            this.loadingTimesBox.Location = new System.Drawing.Point(177, 160);
            this.loadingTimesBox.Name = "loadingTimesBox";
            this.loadingTimesBox.Size = new System.Drawing.Size(100, 20);
            this.loadingTimesBox.TabIndex = 5;
            // 
            // setButton
            // 
            this.setButton.Location = new System.Drawing.Point(189, 186);
            this.setButton.Name = "setButton";
            this.setButton.Size = new System.Drawing.Size(75, 23);
            this.setButton.TabIndex = 6;
            this.setButton.Text = "Set";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new EventHandler(this.setButton_Click);
            // 
            // explanationLabel
            // 
            this.explanationLabel.AutoSize = true;
            this.explanationLabel.Location = new System.Drawing.Point(79, 35);
            this.explanationLabel.Name = "explanationLabel";
            this.explanationLabel.Size = new System.Drawing.Size(173, 13);
            this.explanationLabel.TabIndex = 7;
            this.explanationLabel.Text = "Add or Subtract time from the Timer";
            // 
            // setToText
            // 
            this.setToText.AutoSize = true;
            this.setToText.Location = new System.Drawing.Point(56, 191);
            this.setToText.Name = "setToText";
            this.setToText.Size = new System.Drawing.Size(45, 13);
            this.setToText.TabIndex = 8;
            this.setToText.Text = "( set to: ";
            // 
            // loadingValueLabel
            // 
            this.loadingValueLabel.AutoSize = true;
            this.loadingValueLabel.Location = new System.Drawing.Point(98, 191);
            this.loadingValueLabel.Name = "loadingValueLabel";
            this.loadingValueLabel.RightToLeft = RightToLeft.No;
            this.loadingValueLabel.Size = new System.Drawing.Size(28, 13);
            this.loadingValueLabel.TabIndex = 9;
            this.loadingValueLabel.Text = "0.0 )";
            // 
            // AdjustForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 240);
            this.Controls.Add(this.loadingValueLabel);
            this.Controls.Add(this.setToText);
            this.Controls.Add(this.explanationLabel);
            this.Controls.Add(this.setButton);
            this.Controls.Add(this.loadingTimesBox);
            this.Controls.Add(this.setLoadingText);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.addBox);
            this.Controls.Add(this.subtractBox);
            this.Controls.Add(this.subtractButton);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "AdjustForm";
            this.Text = "Adjust Timer / Set Loads";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
