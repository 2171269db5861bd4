// Stand-in for the NX host API (NXOpen): not NX. The JAM call brackets around wrapped UF calls
// only matter inside NX's own licensing and threading; here they do nothing.
namespace NXOpen.Utilities
{
    /// <summary>Brackets for calls into NX's C API (no-ops in the stand-in).</summary>
    public static partial class JAM
    {
        public static void StartCall() { }

        public static void EndCall() { }

        public static void SetLicenseContext() { }
    }
}
