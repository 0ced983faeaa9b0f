// Stand-in for the host timer program's state, which is not rebuilt here: only the members
// that the component and the host's example use.
using System;
using System.Windows.Forms;

namespace LiveSplit.Model
{
    public class LiveSplitState
    {
        public Form Form { get; set; }

        public DateTime AdjustedStartTime { get; set; }

        public DateTime StartTimeWithOffset { get; set; }

        public bool IsGameTimePaused { get; set; }

        public event EventHandler OnStart;

        /// <summary>
        /// Starts a run: both start times become now, then OnStart is raised.
        /// </summary>
        public void Start()
        {
            AdjustedStartTime = StartTimeWithOffset = DateTime.Now;
            OnStart?.Invoke(this, EventArgs.Empty);
        }
    }
}
