using System.ComponentModel;

public enum TapjoyDisplayAdSize
{
    [Description("320x50")]
    SIZE_320X50, // For iPhone

    [Description("640x100")]
    SIZE_640X100, // For iPhone 4

    [Description("768x90")]
    SIZE_768X90 // For iPad
}
