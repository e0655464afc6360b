using System;

namespace TelviRen.Browser
{
    /// <summary>
    /// State shared between the browser and the document mirror.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// False while a document load is pending.
        /// </summary>
        public static bool documentLoaded = false;
    }
}
