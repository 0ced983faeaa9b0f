/*
 * Registers the adjust component with LiveSplit, giving its name, description and category, and
 * builds one AdjustComponent for each state it is asked for. The IUpdateable members give the name
 * and the addresses the update manager uses to check for newer versions.
 */
using System;
using LiveSplit.Model;
using UpdateManager;

namespace LiveSplit.UI.Components
{
    public class AdjustFactory : IComponentFactory, IUpdateable
    {
        public string ComponentName
        {
            get { return "Adjust Time"; }
        }

        public string Description
        {
            get { return "Allows adjustments to be made to the timer while it is running."; }
        }

        public ComponentCategory Category
        {
            get { return ComponentCategory.Other; }
        }

        public IComponent Create(LiveSplitState state)
        {
            // Each call builds a new component, and with it a new dialog that reads the saved
            // loading time.
            return new AdjustComponent(state);
        }

        public string UpdateName
        {
            get { return ComponentName; }
        }

        public string UpdateURL
        {
            get { return "http://livesplit.org/update/"; }
        }

        public Version Version
        {
            get { return Version.Parse("1.8.19"); }
        }

        public string XMLURL
        {
            get { return "http://livesplit.org/update/Components/update.LiveSplit.Server.xml"; }
        }
    }
}
