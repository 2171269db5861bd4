// Stand-in for the NX host API: the part's annotation manager and the drafting note builder
// (text, lettering, leaders, origin); committing makes a Note on the open sheet.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen.Annotations
{
    /// <summary>The annotations of a part: builders and the annotation preferences.</summary>
    public partial class AnnotationManager
    {
        private readonly Part owner;

        internal AnnotationManager(Part owner)
        {
            this.owner = owner;
            Preferences = new AnnotationPreferences(owner);
        }

        public AnnotationPreferences Preferences { get; }

        /// <summary>The notes of the part (on its sheets or in the part).</summary>
        public IEnumerable<Note> StandInNotes => StandInAll.OfType<Note>();

        /// <summary>Every annotation of the part: those on its sheets, then those in the part.</summary>
        public IEnumerable<Annotation> StandInAll => Model.ObjectsOf<DrawingSheet>(owner).SelectMany(s => s.StandInMembers.OfType<Annotation>())
            .Concat(Model.ObjectsOf<Annotation>(owner));

        /// <summary>A builder for a new note (null) or for editing a note.</summary>
        public DraftingNoteBuilder CreateDraftingNoteBuilder(Annotation note)
        {
            return new DraftingNoteBuilder(owner, note as Note);
        }

        public LeaderData CreateLeaderData()
        {
            return new LeaderData();
        }
    }

    /// <summary>Picks an object in a view at a point (or just a point).</summary>
    public partial class SelectDisplayableObject
    {
        public TaggedObject Value { get; private set; }

        public View View { get; private set; }

        public Point3d Point { get; private set; }

        public void SetValue(TaggedObject selection, View view, Point3d point)
        {
            Value = selection;
            View = view;
            Point = point;
        }
    }

    /// <summary>One leader of a note.</summary>
    public partial class LeaderData
    {
        public enum ArrowheadType
        {
            FilledArrow,
            ClosedArrow,
            OpenArrow,
            FilledDot,
            None
        }

        public ArrowheadType Arrowhead { get; set; } = ArrowheadType.FilledArrow;

        public LeaderSide StubSide { get; set; } = LeaderSide.Inferred;

        public SelectDisplayableObject Selection { get; } = new SelectDisplayableObject();
    }

    public partial class LeaderDataList
    {
        private readonly List<LeaderData> items = new List<LeaderData>();

        public int Length => items.Count;

        public void Append(LeaderData leader)
        {
            items.Add(leader);
        }

        public LeaderData FindItem(int index)
        {
            return items[index];
        }

        public LeaderData[] GetContents()
        {
            return items.ToArray();
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public partial class LeaderBuilder
    {
        public LeaderDataList Leaders { get; } = new LeaderDataList();
    }

    /// <summary>Where an annotation goes and which of its points sits there.</summary>
    public partial class OriginBuilder
    {
        public enum AlignmentPosition
        {
            TopLeft,
            TopCenter,
            TopRight,
            MidLeft,
            MidCenter,
            MidRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        public AlignmentPosition Anchor { get; set; } = AlignmentPosition.MidCenter;

        public SelectDisplayableObject Origin { get; } = new SelectDisplayableObject();
    }

    /// <summary>The lines of a text block.</summary>
    public partial class TextWithSymbolsBuilder
    {
        private string[] text = new string[0];

        public void SetText(string[] lines)
        {
            text = (lines ?? new string[0]).ToArray();
        }

        public string[] GetText()
        {
            return text.ToArray();
        }
    }

    public partial class TextWithEditControlsBuilder
    {
        public TextWithSymbolsBuilder TextBlock { get; } = new TextWithSymbolsBuilder();
    }

    public partial class StyleBuilder
    {
        internal StyleBuilder(LetteringStyleBuilder lettering)
        {
            LetteringStyle = lettering;
        }

        public LetteringStyleBuilder LetteringStyle { get; }
    }

    /// <summary>Makes a note (or edits one): its text at the origin, with the lettering and leaders set.
    /// The note goes on the open sheet of the part (or the sheet of the leader's view).</summary>
    public partial class DraftingNoteBuilder : Builder
    {
        private readonly Part owner;
        private readonly Note note;

        internal DraftingNoteBuilder(Part owner, Note note)
        {
            this.owner = owner;
            this.note = note;
            var lettering = owner.StandInDraftingPreferences.AnnotationStyle.LetteringStyle.StandInCopy();
            Style = new StyleBuilder(lettering);
            if (note != null)
            {
                Text.TextBlock.SetText(note.GetText());
                Origin.Anchor = note.StandInAnchor;
                Origin.Origin.SetValue(null, note.StandInView, note.AnnotationOrigin);
                lettering.GeneralTextSize = note.StandInTextSize;
                lettering.GeneralTextAspectRatio = note.StandInAspectRatio;
            }
        }

        public TextWithEditControlsBuilder Text { get; } = new TextWithEditControlsBuilder();

        public StyleBuilder Style { get; }

        public LeaderBuilder Leader { get; } = new LeaderBuilder();

        public OriginBuilder Origin { get; } = new OriginBuilder();

        protected override NXObject StandInCommit()
        {
            var leaders = Leader.Leaders.GetContents();
            var view = leaders.Select(l => l.Selection.View).OfType<DraftingView>().FirstOrDefault()
                ?? Origin.Origin.View as DraftingView;
            var target = note ?? Annotation.StandInPlace(new Note(), owner, view);
            var lettering = Style.LetteringStyle;
            target.SetText(Text.TextBlock.GetText());
            target.AnnotationOrigin = Origin.Origin.Point;
            target.StandInAnchor = Origin.Anchor;
            target.StandInTextSize = lettering.GeneralTextSize;
            target.StandInAspectRatio = lettering.GeneralTextAspectRatio;
            target.StandInFont = owner.Fonts.StandInName(lettering.GeneralTextFont);
            target.StandInTextColor = lettering.GeneralTextColor?.ColorId ?? 0;
            if (lettering.GeneralTextColor != null)
            {
                target.Color = lettering.GeneralTextColor.ColorId;
            }

            target.StandInLeaders.Clear();
            target.StandInLeaders.AddRange(leaders.Select(l => new StandInLeader
            {
                Object = l.Selection.Value as NXObject,
                View = l.Selection.View,
                Point = l.Selection.Point,
                Side = l.StubSide,
                Arrowhead = l.Arrowhead
            }));
            return target;
        }
    }
}
