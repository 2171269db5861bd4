// Stand-in for the NX host API: the base of the builders the code fills in and commits.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A builder: the caller sets its values, Commit makes the result in the part.</summary>
    public partial class Builder : TaggedObject
    {
        private readonly List<NXObject> committed = new List<NXObject>();

        /// <summary>Makes the builder's result and returns it (null when the builder makes nothing).</summary>
        public NXObject Commit()
        {
            var result = StandInCommit();
            if (result != null)
            {
                committed.Add(result);
            }

            return result;
        }

        /// <summary>The objects the commits made, in order.</summary>
        public NXObject[] GetCommittedObjects()
        {
            return committed.ToArray();
        }

        /// <summary>The object the last commit made.</summary>
        public NXObject GetObject()
        {
            return committed.Count == 0 ? null : committed[committed.Count - 1];
        }

        public void Destroy()
        {
        }

        /// <summary>What the builder makes; builders override it.</summary>
        protected virtual NXObject StandInCommit()
        {
            return null;
        }
    }
}
