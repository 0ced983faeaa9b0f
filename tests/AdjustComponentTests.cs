using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LiveSplit.Model;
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
            File.Delete("loadSetting.dat");
            host.Show();
            state.Form = host;
            state.Start();
            component = new AdjustFactory().Create(state);
        }

        public void Dispose()
        {
            ((AdjustComponent)component).adjustForm.Dispose();
            component.Dispose();
            host.Dispose();
            File.Delete("loadSetting.dat");
        }

        [Fact]
        public void CreateGivesBothMenuEntries()
        {
            Assert.Equal(new[] { "Adjust Time", "Remove Loads" }, component.ContextMenuControls.Keys.ToArray());
        }
    }
}
