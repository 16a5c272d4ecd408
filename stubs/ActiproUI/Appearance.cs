// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the renderer,
// gradient and colour-scheme members the studio sets. They are appearance only: accepted and ignored,
// the stand-in draws with plain Windows Forms.
using System.Drawing;

namespace ActiproSoftware.Drawing
{
    /// <summary>
    /// A linear gradient with colours between its start and end.
    /// </summary>
    public class MultiColorLinearGradient
    {
        public float Angle { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public LinearGradientColorPosition[] IntermediateColors { get; set; }
    }

    /// <summary>
    /// A colour at a relative position (0 to 1) of a gradient.
    /// </summary>
    public class LinearGradientColorPosition
    {
        public LinearGradientColorPosition(Color color, float position)
        {
            Color = color;
            Position = position;
        }

        public Color Color { get; private set; }
        public float Position { get; private set; }
    }

    public enum WindowsColorSchemeType
    {
        Silver
    }
}

namespace ActiproSoftware.WinUICore
{
    /// <summary>
    /// Chooses the colour scheme of the suite's controls.
    /// </summary>
    public class UIRendererManager
    {
        public ActiproSoftware.Drawing.WindowsColorSchemeType ColorSchemeType { get; set; }
    }
}

namespace ActiproSoftware.ComponentModel
{
    /// <summary>
    /// A Boolean setting that can also fall back to its default.
    /// </summary>
    public enum DefaultableBoolean
    {
        False
    }
}

namespace ActiproSoftware.UIStudio.Dock
{
    using ActiproSoftware.Drawing;

    /// <summary>
    /// Draws dock containers in the style of Visual Studio 2005.
    /// </summary>
    public class VisualStudio2005DockRenderer
    {
        public MultiColorLinearGradient DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public MultiColorLinearGradient DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }
}

namespace ActiproSoftware.UIStudio.TabStrip
{
    using ActiproSoftware.Drawing;

    /// <summary>
    /// Draws the tabs of document windows in the style of Visual Studio 2005.
    /// </summary>
    public class VisualStudio2005DocumentWindowTabStripRenderer
    {
        public MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    /// <summary>
    /// Draws the tabs of tool windows in the style of Visual Studio 2005.
    /// </summary>
    public class VisualStudio2005ToolWindowTabStripRenderer
    {
        public MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }
}
