/*
 * Defines the shared enumerations for screen weaving, ratio, language, 3D formats, OSD placement,
 * display and media types and AI 2D-to-3D options, each with explicit values. It also declares the
 * Windows accent-policy structures used with window composition.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace GarsaVan
{
    public enum staus
    {
        Recently = 0,
        Favoritely = 1,
        other = 2,
    }


    public enum ScreenWeave
    {
        _2D = 0,
        _3D = 1,
        _Original2D = 2
    }

    public enum ScreenRatio
    {
        FullSize = 0,
        LrHalfSize = 1
    }

    public enum ScreenLan
    {
        zh_cn = 0,
        zh_tw = 1,
        eng = 2,
    }

    public enum ScreenFormat
    {
        _2D = 0,
        _3D_LR = 1,
        _3D_TB = 2,
        _3D_RL = 3,
        _3D_BT = 4,
    }

    public enum OSDLocation
    {
        LeftTop = 0,
        RightTop = 1,
        LeftBottom = 2,
        RightBottom = 3,
        Center = 4,
    }

    /// <summary>
    /// fnCheckDisplayIsARGlasses sets AR_Glasses on monitors whose model name matches a scanned
    /// glasses device, and leaves other values untouched.
    /// </summary>
    public enum CurrentDisplayType
    {
        None = 0,
        AR_Glasses = 1,
        Monitor = 2,
        Built_in_display = 3,
        Projector = 4,
        Other = 5,
    }

    public enum Media_Player_Type
    {
        File = 0,
        Stream = 1,
        Slider = 2,
        Camera = 3,
        Image = 4,
        Other = 5,
    }

    public enum AI2Dto3DArchitecture
    {
        [LocalizedDescription("AI2Dto3D_3D_Architecture")]
        _DML_Architecture = 0,
        [LocalizedDescription("AI2Dto3D_2D_Architecture")]
        _TensorRT_Architecture = 1,
    }

    public enum AI2Dto3DPreference
    {
        [LocalizedDescription("AI2Dto3D_Quality")]
        _Quality = 0,
        [LocalizedDescription("AI2Dto3D_Balanced")]
        _Balanced = 1,
        [LocalizedDescription("AI2Dto3D_Performance")]
        _Preformance = 2,
    }

    public enum AI2Dto3DContent
    {
        [LocalizedDescription("AI2Dto3D_2D_Content")]
        _2D_Content = 0,
        [LocalizedDescription("AI2Dto3D_3D_Content")]
        _SidaBySide_Content = 1,
    }

    public enum AccentState
    {
        ACCENT_DISABLED = 0,
        ACCENT_ENABLE_GRADIENT = 1,
        ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
        ACCENT_ENABLE_BLURBEHIND = 3,
        ACCENT_ENABLE_ACRYLICBLURBEHIND = 4,
    }

    /// <summary>
    /// The default sequential layout holds an int-sized enum followed by three uints, 16 bytes with
    /// no padding.
    /// </summary>
    internal struct AccentPolicy
    {
        public AccentState AccentState;
        public uint AccentFlags;
        public uint GradientColor;
        public uint AnimationId;
    }

    public enum WindowCompositionAttribute
    {
        WCA_ACCENT_POLICY = 19,
    }

    /// <summary>
    /// The default sequential layout uses natural alignment: on a 64-bit process Attribute sits at
    /// 0, Data at 8 after 4 bytes of padding, and SizeOfData at 16, for 24 bytes in all.
    /// </summary>
    internal struct WindowCompositionAttributeData
    {
        public WindowCompositionAttribute Attribute;
        public IntPtr Data;
        public int SizeOfData;
    }
}
