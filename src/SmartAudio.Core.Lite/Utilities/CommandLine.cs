using System;
using System.Linq;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// The switches given to SmartAudio3 on its command line.
    /// </summary>
    public class CommandLine
    {
        private readonly bool _shouldAlwaysRun;

        public CommandLine(string[] args)
        {
            this._shouldAlwaysRun = args.Any(arg => string.Equals(arg, "/AlwaysRun", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when /AlwaysRun is given: closing the window then hides it instead of ending the application.
        /// </summary>
        public bool ShouldAlwaysRun
        {
            get { return this._shouldAlwaysRun; }
        }
    }
}
