// Stand-in for the host timer program's component contracts, which are not rebuilt here:
// interfaces declare only the members that the host's side calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using LiveSplit.Model;

namespace LiveSplit.UI
{
    public enum LayoutMode
    {
        Vertical,
        Horizontal
    }

    public interface IInvalidator
    {
    }
}

namespace LiveSplit.UI.Components
{
    public enum ComponentCategory
    {
        Other
    }

    public interface IComponent : IDisposable
    {
        IDictionary<string, Action> ContextMenuControls { get; }

        XmlNode GetSettings(XmlDocument document);

        Control GetSettingsControl(LayoutMode mode);

        void SetSettings(XmlNode settings);
    }

    public interface IComponentFactory
    {
        IComponent Create(LiveSplitState state);
    }
}

namespace UpdateManager
{
    public interface IUpdateable
    {
    }
}
