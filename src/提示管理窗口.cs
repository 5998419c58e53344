/*
 * A designer-style form with no controls of its own, whose only logic releases its component
 * container when disposed with disposing set.
 */
namespace mimelia {
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Windows.Forms;
    using Microsoft.VisualBasic.CompilerServices;
    [DesignerGenerated()]
    public class 提示管理窗口 : Form {
        private IContainer components;
        protected override void Dispose(bool disposing) {
            if ((disposing & (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
