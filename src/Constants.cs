/*
 * Holds the public key of VeriStand assemblies as a hex string, plus a suffix built from it for
 * assembly names.
 */
namespace NationalInstruments.VeriStand
{   
    /// <summary>
    /// Specifies the signing key of assemblies in VeriStand
    /// </summary>
    public static class Constants
    {
        public const string PublicKeyToken = "00240000048000009400000006020000002400005253413100040000010001000dbe24022289510e5d6d78328f06f5458f354fc2e849913458f24b86e164b2f789203f3905d31de63ccd5c1aea6d2e3ccdf8125720672045203db60f718aa5530b564f7cde2c3d687252e785315d71f2473b58b0234f8334815c933ed83912fb8af178747f714b08fec3e23d73bc8c2e46e2d1b6799339bb0aa72ea4c0fd059c";
        /// <summary>
        /// The leading comma and space let this be appended directly after an assembly name.
        /// </summary>
        public const string PublicKeyIdentifier = ", PublicKey="+ PublicKeyToken;
    }
}
