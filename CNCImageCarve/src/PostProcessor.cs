namespace CNCImageCarve
{
    /// <summary>
    /// Where a project's picture and G-code are measured from (ProjectData.origin).
    /// </summary>
    public enum Origin
    {
        LowerLeft,
        LowerRight,
        UpperLeft,
        UpperRight,
        Center,
    }

    /// <summary>
    /// The post-processor indexes that ProjectData.postProcessor holds.
    /// </summary>
    public static class PostProcessor
    {
        /// <summary>
        /// The iCarver format that ppICarver writes.
        /// </summary>
        public const int PCNC_Auto = 1;
    }

    /// <summary>
    /// Rewrites generated G-code for one machine.
    /// </summary>
    public interface IPostProcessor
    {
        string Process(ProjectData currentSettings, string gcode);
    }
}
