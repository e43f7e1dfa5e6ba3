// Stand-in for Rhino.Licensing (no registry serves it). No licence authority can be had here,
// so every licence is refused and the program runs as a trial.
using System;

namespace Rhino.Licensing
{
    public enum LicenseType
    {
        None,
        Trial,
        Standard,
    }

    public class LicenseValidator
    {
        private readonly string licensePath;

        public LicenseValidator(string publicKey, string licensePath)
        {
            this.licensePath = licensePath;
        }

        public LicenseType LicenseType { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Always refuses: there is no licence authority to check a licence against.
        /// </summary>
        public void AssertValidLicense()
        {
            throw new InvalidOperationException("The licence at " + licensePath + " could not be validated.");
        }
    }
}
