using NXOpen;
using NXOpen.Utilities;
using System.Runtime.InteropServices;
using System.Security;

namespace MtNxHelper.Utils
{
    //https://docs.industrysoftware.automation.siemens.com/plm/nx/en_US/nx_2307/nx_api/custom.html?highlight=WrappedUfCall

    /// <summary>
    /// The USERTASK description format should contain the following information: application name and private or public user task name.
    /// </summary>
    public class MtJAM
    {
        #region Ver2306環境加上rntName
        /// <summary>
        /// Begin a wrapped UF otherwise NXOpen.JAM.SetLicenseContext (Begin and End a wrapped UF otherwise) will cause regression in UG 2307?
        /// </summary>
        /// <param name="context">this.LicenseContext</param>
        /// <param name="rntName">Task Name, not custom task</param>
        [DllImport("libjam", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void JAM_start_wrapped_uf_call(string context, string rntName);
        #endregion
        /// <summary>
        /// Begin a wrapped UF otherwise NXOpen.JAM.SetLicenseContext (Begin and End a wrapped UF otherwise) will cause regression in UG 2307?
        /// </summary>
        /// <param name="context">this.LicenseContext</param>
        [DllImport("libjam", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void JAM_start_wrapped_uf_call(string context);

        /// <summary>
        /// Must be paired with a start call so each wrapped call is opened and then closed.
        /// </summary>
        [DllImport("libjam", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void JAM_end_wrapped_uf_call();


        /// <summary>
        /// From release 2306 on, the routine name is passed as a second argument; earlier releases
        /// receive only the license context.
        /// </summary>
        public static void StartUFCall(string rtnName)
        {
            var release = NXOpenAPI.GetRelease();
            if (release >= 2306)
            {
                MtJAM.JAM_start_wrapped_uf_call(MtJAM.GetLicenseContext(), rtnName);
            }
            else
            {
                MtJAM.JAM_start_wrapped_uf_call(MtJAM.GetLicenseContext());
            }
        }

        public static void EndUFCall()
        {
            MtJAM.JAM_end_wrapped_uf_call();
        }

        /// <summary>
        /// The license context is the application base directory joined directly with the domain
        /// friendly name, with no separator added.
        /// </summary>
        public static string GetLicenseContext()
        {
            return System.AppDomain.CurrentDomain.BaseDirectory + System.AppDomain.CurrentDomain.FriendlyName;
        }
    }
}
