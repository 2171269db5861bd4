// Stand-in for the NX host API: the one session (parts, listing window, object lookup by tag).
using System;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>What the session objects share: finding an object by its tag.</summary>
    public partial class BaseSession
    {
        public TaggedObjectManager GetObjectManager()
        {
            return TaggedObjectManager.Instance;
        }
    }

    /// <summary>The one session of the process.</summary>
    public partial class Session : BaseSession
    {
        private static Session theSession;

        private Session()
        {
            Parts = new PartCollection();
            ListingWindow = new ListingWindow();
        }

        public PartCollection Parts { get; }

        public ListingWindow ListingWindow { get; }

        /// <summary>The application module: UG_APP_MODELING, UG_APP_DRAFTING, UG_APP_MANUFACTURING ...</summary>
        public string ApplicationName { get; private set; } = "UG_APP_MODELING";

        public static Session GetSession()
        {
            return theSession ?? (theSession = new Session());
        }

        public void ApplicationSwitchImmediate(string applicationName)
        {
            ApplicationName = applicationName;
        }
    }

    /// <summary>Finds a session object by its tag.</summary>
    public partial class TaggedObjectManager
    {
        internal static readonly TaggedObjectManager Instance = new TaggedObjectManager();

        public TaggedObject GetTaggedObject(Tag tag)
        {
            return Model.Find(tag);
        }
    }

    /// <summary>Holds the option the update calls take; the stand-in updates at once.</summary>
    public partial class Update
    {
        public enum Option
        {
            Now,
            Later
        }
    }

    /// <summary>The listing window prints to standard output.</summary>
    public partial class ListingWindow
    {
        public void Open()
        {
        }

        public void WriteLine(string msg)
        {
            Console.WriteLine(msg);
        }
    }
}

namespace NXOpen.Utilities
{
    /// <summary>Finds a session object by its tag.</summary>
    public static partial class NXObjectManager
    {
        public static TaggedObject Get(Tag tag)
        {
            return Model.Find(tag);
        }
    }
}
