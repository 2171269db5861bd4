// Stand-in for the NX host API: UF (the session's release, application module and system log).
using System;

namespace NXOpen.UF
{
    /// <summary>UF: what the session reports about itself. The system log is standard output.</summary>
    public partial class UFUf
    {
        /// <summary>Writes a line of the system log to standard output.</summary>
        public void PrintSyslog(string message, bool dateAndTime)
        {
            Console.Write(message);
        }

        /// <summary>The release text of the stand-in.</summary>
        public void GetRelease(out string release)
        {
            release = "NX V12.0";
        }

        /// <summary>The number of the session's application module: 40 modelling, 1 drafting,
        /// 2 manufacturing, 0 any other.</summary>
        public void AskApplicationModule(out int moduleId)
        {
            switch (Session.GetSession().ApplicationName)
            {
                case "UG_APP_MODELING": moduleId = 40; break;
                case "UG_APP_DRAFTING": moduleId = 1; break;
                case "UG_APP_MANUFACTURING": moduleId = 2; break;
                default: moduleId = 0; break;
            }
        }
    }
}
