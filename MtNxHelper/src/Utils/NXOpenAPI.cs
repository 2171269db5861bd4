/*
 * Collects NX session helpers: playing back macro files through a native libugui export, reading
 * the NX release as an integer, and switching the current NX application. The NoUI_ methods build
 * a path to a named .macro file under the application folder's Macro subfolder and pass it to
 * CALL_MACRO. CALL_MACRO wraps the native playback between JAM.StartCall and JAM.EndCall. The
 * ToUG_APP_ methods switch through Session.ApplicationSwitchImmediate instead. Other helper
 * classes use GetRelease to choose release-specific native entry points.
 */
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;

namespace MtNxHelper.Utils
{
    public class NXOpenAPI
    {
        #region Call_UGNX_Macro

        /// <summary>
        /// Version1847環境無法使用JAM.CallMacro故改為原始C API寫法
        /// </summary>
        /// <param name="Macrofilename"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("libugui.dll", EntryPoint = "?MACRO_playback_from_usertool@@YAXPEBD@Z", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int MACRO_playback_from_usertool(string Macrofilename);
        /// <summary>
        /// NX1847連動用Macro
        /// </summary>
        /// <param name="Macrofilename"></param>
        public static void CALL_MACRO(string Macrofilename)
        {
            // With no work part open, nothing is played and the caller gets no error or return
            // value to tell it so.
            if (Session.GetSession().Parts.Work == null)
            {
                return;
            }
            // Exceptions from playback are swallowed and the native int result is ignored, but the
            // finally block still ends the JAM call that StartCall opened.
            try
            {
                JAM.StartCall();
                MACRO_playback_from_usertool(Macrofilename);
            }
            catch (Exception) { }
            finally
            {
                JAM.EndCall();
            }
        }


        /// <summary>
        /// 取得NX版本
        /// </summary>
        /// <returns></returns>
        public static int GetRelease()
        {
            UFSession theUFSession = UFSession.GetUFSession();

            var rel = string.Empty;
            theUFSession.UF.GetRelease(out rel);

            // Takes the first run of 3 to 5 digits or dots in the release text; for example, text
            // containing "1847" yields "1847" and then 1847.
            var relNumber = Regex.Match(rel, "[0-9.]{3,5}").Value;
            double result;
            // If nothing matches or parsing fails, result stays 0, so callers comparing against
            // thresholds such as 2206 or 2306 fall into their older-release branch.
            double.TryParse(relNumber, out result);
            return (int)result;
        }


        public static void NoUI_ToUG_APP_MODELING()
        {
            // Resolves to <application path>\Macro\UG_APP_MODELING.macro; the drafting and
            // manufacturing variants differ only in the file name.
            string macroPath = Path.Combine(PubTools.GetApplicationPath(), @"Macro", "UG_APP_MODELING.macro");
            NXOpenAPI.CALL_MACRO(macroPath);
        }

        public static void NoUI_ToUG_APP_DRAFTING()
        {
            string macroPath = Path.Combine(PubTools.GetApplicationPath(), @"Macro", "UG_APP_DRAFTING.macro");
            NXOpenAPI.CALL_MACRO(macroPath);
        }

        public static void NoUI_ToUG_APP_MANUFACTURING()
        {
            string macroPath = Path.Combine(PubTools.GetApplicationPath(), @"Macro", "UG_APP_MANUFACTURING.macro");
            NXOpenAPI.CALL_MACRO(macroPath);
        }

        #endregion

        #region Change_NX_Application

        public static void ToUG_APP_MODELING()
        {
            var currentAppName = Session.GetSession().ApplicationName;
            // The switch happens only when the current application name differs, so calling this
            // while already in modeling does nothing.
            if (currentAppName != "UG_APP_MODELING")
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
            }
        }

        public static void ToUG_APP_DRAFTING()
        {
            var currentAppName = Session.GetSession().ApplicationName;
            if (currentAppName != "UG_APP_DRAFTING")
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
            }
        }

        public static void ToUG_APP_MANUFACTURING()
        {
            var currentAppName = Session.GetSession().ApplicationName;
            if (currentAppName != "UG_APP_MANUFACTURING")
            {
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_MANUFACTURING");
            }

        }

        #endregion
    }
}
