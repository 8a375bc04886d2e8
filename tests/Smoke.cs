using System.Windows.Forms;
using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public class Smoke
    {
        [Fact]
        public void Resources()
        {
            Assert.Equal("Abort", Properties.Resources.AbortText);
            Assert.NotNull(Properties.Resources.check_black);
            var c = new Cursor(new System.IO.MemoryStream(Properties.Resources.EyeDropCursor));
            var p = new Parameters.Editor.ParameterEditorControl();
            var f = new UserInterface.FilePickerControl();
            var l = new Parameters.Editor.ParameterEditorListControl();
            var b = new Parameters.Editor.ParameterBindingTargetForm();
        }
    }
}
