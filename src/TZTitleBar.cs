/*
 * Supplies the color table and the marker item types that RendererBase checks for title bar
 * buttons and text, plus shared DPI and title bar size constants.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ControlLibrary
{
    public class ColorTableBase : ProfessionalColorTable
    {
        /// <summary>
        /// Turning off UseSystemColors sends RendererBase down its color-table branches, such as
        /// the gradient fills.
        /// </summary>
        public ColorTableBase()
        {
            // ProfessionalColorTableのプロパティの使用を有効
            this.UseSystemColors = false;
        }
    }

    /// <summary>
    /// These subclasses add no members; RendererBase tells them apart by type, and the attribute
    /// lets the designer add them to ToolStrip and StatusStrip.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class TZTitleBarMinButton : ToolStripButton
    { }

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class TZTitleBarMaxButton : ToolStripButton
    { }

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class TZTitleBarCloseButton : ToolStripButton
    { }

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    internal class TZTitleBarText : ToolStripLabel
    { }

    public class TZConstraints
    {
        /// <summary>
        /// DPIの取得
        /// </summary>
        public const int LOGICAL_DPI = 96;

        /// <summary>
        /// Static fields initialize in declaration order, so TitleBarHeight is already 30 when
        /// TitleBarButtonSize computes 45 by 29.
        /// </summary>
        private TZConstraints()
        {
        }

        /// <summary>
        /// タイトルバーの高さ
        /// </summary>
        internal static readonly int TitleBarHeight = 30;

        /// <summary>
        /// タイトルバーのサイズ
        /// </summary>
        internal static readonly Size TitleBarButtonSize = new Size(45, TitleBarHeight - 1);
    }
}
