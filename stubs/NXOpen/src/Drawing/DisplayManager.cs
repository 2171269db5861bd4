// Stand-in for the NX host API: the display manager's display modification (colour and translucency
// given to objects in one go).
using System;

namespace NXOpen
{
    /// <summary>Changes the colour and translucency of objects; unset values are left as they are.</summary>
    public partial class DisplayModification : IDisposable
    {
        private int? newColor;
        private int? newTranslucency;

        internal DisplayModification()
        {
        }

        /// <summary>A body's colour goes to all its faces too (else faces with a colour of their own keep it).</summary>
        public bool ApplyToAllFaces { get; set; }

        /// <summary>An occurrence's change goes to the object in its own part too.</summary>
        public bool ApplyToOwningParts { get; set; }

        public int NewColor
        {
            get => newColor ?? 0;
            set => newColor = value;
        }

        public int NewTranslucency
        {
            get => newTranslucency ?? 0;
            set => newTranslucency = value;
        }

        public void Apply(DisplayableObject[] objects)
        {
            foreach (var obj in objects ?? new DisplayableObject[0])
            {
                if (obj == null)
                {
                    continue;
                }

                Change(obj);
                if (ApplyToOwningParts && obj.IsOccurrence && obj.Prototype is DisplayableObject prototype && prototype != obj)
                {
                    Change(prototype);
                }
            }
        }

        private void Change(DisplayableObject obj)
        {
            if (newColor.HasValue)
            {
                obj.Color = newColor.Value;
                if (ApplyToAllFaces && obj is Body body)
                {
                    foreach (var face in body.StandInFaces)
                    {
                        face.Color = newColor.Value;
                    }
                }
            }

            if (newTranslucency.HasValue)
            {
                obj.Translucency = newTranslucency.Value;
            }
        }

        public void Dispose()
        {
        }
    }

    public partial class DisplayManager
    {
        internal DisplayManager()
        {
        }

        public DisplayModification NewDisplayModification()
        {
            return new DisplayModification();
        }
    }

    public partial class Session
    {
        private DisplayManager displayManager;

        public DisplayManager DisplayManager => displayManager ?? (displayManager = new DisplayManager());
    }
}
