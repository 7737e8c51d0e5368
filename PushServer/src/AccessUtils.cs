using log4net;

namespace AccessUtils
{
    /// <summary>
    /// Holds the program's logger.
    /// </summary>
    public static class AccessUtils
    {
        public static readonly ILog Log = LogManager.GetLogger(typeof(AccessUtils));
    }
}
