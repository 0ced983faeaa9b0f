using System.Windows.Forms;
using System.Xml;

namespace LiveSplit.UI.Components
{
    /// <summary>
    /// The component's settings control. The component has no options (the loading amount lives
    /// in loadSetting.dat), so the control is empty and its layout element holds nothing.
    /// </summary>
    public class Settings : UserControl
    {
        public XmlNode GetSettings(XmlDocument document)
        {
            return document.CreateElement("Settings");
        }

        public void SetSettings(XmlNode settings)
        {
        }
    }
}
