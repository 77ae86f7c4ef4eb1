namespace Brimeto.AuthAPI
{
    public enum ApplicationFilter
    {
        All,
        BIM,
        CAD,   
    };

    /// <summary>
    /// The GUIStatus to refer to inside Versiona V2
    /// </summary>
    public enum ApplicationGUIStatus
    {
        // Start, where processing happens
        Checking,
        FreeApp,

        /// <summary>
        /// Value 2 is left unused; Trial, Licensed, GetInTouch and AppNeedsUpdate follow as 4 to 7,
        /// so inserting members shifts stored values.
        /// </summary>
        Unlicensed = 3,

        Trial,
        Licensed,
        GetInTouch,
        
        AppNeedsUpdate,
    }

    public enum LicenseProgressStatus
    {
        GetInTouch,
        UseNumber,
        Slice,
    }
}
