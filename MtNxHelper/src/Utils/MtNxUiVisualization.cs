/*
 * Exposes the NX session's translucency display preference as a bool property and sends each get
 * or set to one of two native entry points, chosen by the running NX release. Releases 2206 and
 * later use a libdisp export and set the license context first. Older releases use a libgeomint
 * export. Both paths start a JAM call before the native call and turn any nonzero return code into
 * an NXException. The class keeps no state, so every access asks NXOpenAPI.GetRelease again.
 */
using NXOpen;
using System.Runtime.InteropServices;
using NXOpen.Utilities;
using System.Security;

namespace MtNxHelper.Utils
{
    public class MtNxUiVisualization
    {
        /// <summary>
        /// Gets or sets the translucency per NX session of user interface visual preferences.
        /// This control translucent faces...
        /// </summary>
        public bool Translucency
        {
            get
            {
                // The release comes back as a whole number, so 2206 or anything above it takes the
                // newer path, while 1847, or 0 when the release text could not be parsed, takes
                // the older one.
                var release = NXOpenAPI.GetRelease();
                if (release >= 2206)
                {
                    return GetTranslucency22();
                }
                else
                {
                    return GetTranslucency12();
                }
            }
            set
            {
                var release = NXOpenAPI.GetRelease();
                if (release >= 2206)
                {
                    SetTranslucency22(value);
                }
                else
                {
                    SetTranslucency12(value);
                }
            }
        }

        #region Ver1847

        /// <summary>
        /// Older-release getter, which only runs JAM.StartCall before the native call; the out
        /// value is only trusted when the export returns 0.
        /// </summary>
        private bool GetTranslucency12()
        {
            JAM.StartCall();

            bool translucency = false;
            int errorCode = JA_UI_VISUAL_get_translucency(out translucency);

            // A nonzero status is never reported as false; it always becomes an exception that
            // carries the native error code.
            if (errorCode != 0) throw NXException.Create(errorCode);

            return translucency;
        }

        private void SetTranslucency12(bool value)
        {
            JAM.StartCall();

            int errorCode = JA_UI_VISUAL_set_translucency(value);

            if (errorCode != 0) throw NXException.Create(errorCode);
        }

        /// <summary>
        /// Both older-release exports return an int status where 0 means success, as
        /// GetTranslucency12 and SetTranslucency12 check.
        /// </summary>
        [DllImport("libgeomint", CallingConvention = CallingConvention.Cdecl, EntryPoint = "XJA_UI_VISUAL_get_translucency"), SuppressUnmanagedCodeSecurity()]
        static extern int JA_UI_VISUAL_get_translucency(out bool translucency);

        [DllImport("libgeomint", CallingConvention = CallingConvention.Cdecl, EntryPoint = "XJA_UI_VISUAL_set_translucency"), SuppressUnmanagedCodeSecurity()]
        static extern int JA_UI_VISUAL_set_translucency(bool translucency);

        #endregion

        #region Ver2206

        private bool GetTranslucency22()
        {
            // Newer-release path: JAM.SetLicenseContext runs after JAM.StartCall and before the
            // native call, a step the older path does not take.
            JAM.StartCall();
            JAM.SetLicenseContext();

            bool translucency = false;
            int errorCode = JA_SESS_VIS_VISUAL_PREFS_get_translucency(out translucency);

            if (errorCode != 0) throw NXException.Create(errorCode);

            return translucency;
        }

        private void SetTranslucency22(bool value)
        {
            JAM.StartCall();
            JAM.SetLicenseContext();

            int errorCode = JA_SESS_VIS_VISUAL_PREFS_set_translucency(value);

            if (errorCode != 0) throw NXException.Create(errorCode);
        }

        [DllImport("libdisp", CallingConvention = CallingConvention.Cdecl, EntryPoint = "XJA_SESS_VIS_VISUAL_PREFS_get_translucency"), SuppressUnmanagedCodeSecurity()]
        static extern int JA_SESS_VIS_VISUAL_PREFS_get_translucency(out bool translucency);

        [DllImport("libdisp", CallingConvention = CallingConvention.Cdecl, EntryPoint = "XJA_SESS_VIS_VISUAL_PREFS_set_translucency"), SuppressUnmanagedCodeSecurity()]
        static extern int JA_SESS_VIS_VISUAL_PREFS_set_translucency(bool translucency);


        #endregion
    }
}
