// Stand-in for the NX host API: UF Ui (selection dialogs, point and csys picks, the status line).
// What a user picks comes from NXOpen.StandIn.Answers: "Select" (object names or #tags), "Point"
// (x,y,z), "Csys" (a coordinate system's name, or x,y,z with nine more values for its axes).
// Without an answer a pick ends as a cancel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Ui: interactive picks answered from the answers file.</summary>
    public partial class UFUi
    {
        private static readonly Dictionary<IntPtr, SelectionState> Selections = new Dictionary<IntPtr, SelectionState>();
        private static int lastSelection;

        /// <summary>Sets up a selection (masks, filter) when the dialog starts.</summary>
        public delegate int SelInitFnT(IntPtr select, IntPtr userData);

        /// <summary>Says whether an object under the cursor may be picked (1) or not (0).</summary>
        public delegate int SelFilterFnT(Tag obj, int[] type, IntPtr userData, IntPtr select);

        /// <summary>Runs after a selection.</summary>
        public delegate int SelPostFnT(IntPtr select, IntPtr userData);

        /// <summary>Follows the mouse while a screen position is specified.</summary>
        public delegate void MotionFnT(double[] screenPos, ref MotionCbData motionCbData, IntPtr clientData);

        public enum SelMaskAction
        {
            SelMaskClearAndEnableSpecific
        }

        /// <summary>One selectable kind: UF type, subtype and solid detail.</summary>
        public struct Mask
        {
            public int object_type;
            public int object_subtype;
            public int solid_type;
        }

        /// <summary>What a motion callback is told about the view.</summary>
        public struct MotionCbData
        {
        }

        /// <summary>The last status line text (the stand-in shows no status line).</summary>
        public string StandInStatus { get; private set; }

        /// <summary>The last prompt text.</summary>
        public string StandInPrompt { get; private set; }

        public void LockUgAccess(int from)
        {
        }

        public void UnlockUgAccess(int from)
        {
        }

        public void SetStatus(string message)
        {
            StandInStatus = message;
        }

        public void SetPrompt(string message)
        {
            StandInPrompt = message;
        }

        /// <summary>Picks a point (answer "Point"): UF_UI_OK with the point, else UF_UI_CANCEL.</summary>
        public int PickPoint(string cue, double[] point)
        {
            StandInPrompt = cue;
            var p = Answers.TakePoint("Point");
            if (p == null)
            {
                return UFConstants.UF_UI_CANCEL;
            }

            UFModelTools.Fill(point, p.Value);
            return UFConstants.UF_UI_OK;
        }

        /// <summary>The point constructor (answer "Point"): UF_UI_OK with the point, else UF_UI_CANCEL.</summary>
        public int PointSubfunction(string cue, int[] mode, int pointResponse, double[] point)
        {
            return PickPoint(cue, point);
        }

        /// <summary>Picks a coordinate system (answer "Csys"): its 9-value matrix and origin, UF_UI_OK;
        /// UF_UI_CANCEL without an answer.</summary>
        public int PickCsys(string cue, ref int pickType, double[] matrix, double[] origin)
        {
            StandInPrompt = cue;
            var answer = Answers.Take("Csys");
            if (answer == null)
            {
                return UFConstants.UF_UI_CANCEL;
            }

            Point3d o;
            Matrix3x3 m;
            var values = answer.Split(',');
            if (values.Length >= 3 && double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                var d = Answers.Numbers(answer, 12);
                o = new Point3d(d[0], d[1], d[2]);
                m = values.Length >= 12 ? UFModelTools.ToMatrix(d.Skip(3).ToArray()) : Matrix3x3.StandInIdentity;
            }
            else
            {
                var csys = Answers.Objects(answer).OfType<CoordinateSystem>().FirstOrDefault()
                    ?? throw new NXException("Answer names no coordinate system: " + answer);
                o = csys.Origin;
                m = csys.Orientation.Element;
            }

            UFModelTools.ToArray(m).CopyTo(matrix, 0);
            UFModelTools.Fill(origin, o);
            return UFConstants.UF_UI_OK;
        }

        /// <summary>Specifies a screen position (answer "Point"): the motion callback sees it once, as a
        /// mouse move would; response 1 with the position, 2 without an answer.</summary>
        public void SpecifyScreenPosition(string message, MotionFnT motionCb, IntPtr motionCbData, double[] screenPos, out Tag viewTag, out int response)
        {
            StandInPrompt = message;
            viewTag = Tag.Null;
            var p = Answers.TakePoint("Point");
            if (p == null)
            {
                response = 2;
                return;
            }

            var view = Session.GetSession().Parts.Work?.ModelingViews.WorkView;
            viewTag = view?.Tag ?? Tag.Null;
            var data = new MotionCbData();
            var pos = new[] { p.Value.X, p.Value.Y, p.Value.Z };
            motionCb?.Invoke(pos, ref data, motionCbData);
            UFModelTools.Fill(screenPos, p.Value);
            response = 1;
        }

        /// <summary>Selects objects (answer "Select"): those the masks and the filter of the init
        /// callback let through, within the scope (1 = the work part only). Response UF_UI_OK, or
        /// UF_UI_CANCEL and no objects without an answer. The picks are left highlighted.</summary>
        public void SelectWithClassDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData,
            out int response, out int count, out Tag[] objects)
        {
            objects = Select(message, scope, initProc, userData, out response);
            count = objects.Length;
        }

        /// <summary>Selects one object (the first the answer "Select" names that passes); Tag.Null and
        /// UF_UI_CANCEL without an answer.</summary>
        public void SelectWithSingleDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData,
            out int response, out Tag obj, double[] cursor, out Tag view)
        {
            obj = Select(message, scope, initProc, userData, out response).FirstOrDefault();
            view = Tag.Null;
        }

        public void SetSelMask(IntPtr select, SelMaskAction action, int numTriples, Mask[] maskTriples)
        {
            var state = State(select);
            state.Masks = (maskTriples ?? new Mask[0]).Take(numTriples).ToList();
        }

        public void SetSelProcs(IntPtr select, SelFilterFnT filterProc, SelPostFnT postProc, IntPtr userData)
        {
            var state = State(select);
            state.Filter = filterProc;
            state.FilterData = userData;
        }

        private static SelectionState State(IntPtr select)
        {
            return Selections.TryGetValue(select, out var s) ? s : throw new NXException("No selection is running");
        }

        private static Tag[] Select(string message, int scope, SelInitFnT initProc, IntPtr userData, out int response)
        {
            var handle = new IntPtr(++lastSelection);
            var state = new SelectionState();
            Selections[handle] = state;
            try
            {
                initProc?.Invoke(handle, userData);
                var named = Answers.TakeObjects("Select");
                if (named == null)
                {
                    response = UFConstants.UF_UI_CANCEL;
                    return new Tag[0];
                }

                var work = Session.GetSession().Parts.Work;
                var picked = new List<Tag>();
                foreach (var obj in named)
                {
                    UFObj.StandInType(obj, out int type, out int subtype);
                    if (scope == 1 && obj.OwningPart != work)
                    {
                        continue;
                    }

                    if (state.Masks != null && !state.Masks.Any(m => Matches(m, type, subtype)))
                    {
                        continue;
                    }

                    if (state.Filter != null && state.Filter(obj.Tag, new[] { type, subtype }, state.FilterData, handle) == UFConstants.UF_UI_SEL_REJECT)
                    {
                        continue;
                    }

                    UFDisp.StandInHighlighted.Add(obj.Tag);
                    picked.Add(obj.Tag);
                }

                response = UFConstants.UF_UI_OK;
                return picked.ToArray();
            }
            finally
            {
                Selections.Remove(handle);
            }
        }

        /// <summary>A mask lets an object through when its type matches; a solid type mask also needs
        /// the subtype (body, face or edge); the face and edge types stand for those subtypes.</summary>
        private static bool Matches(Mask mask, int type, int subtype)
        {
            if (mask.object_type == UFConstants.UF_solid_face_type)
            {
                return type == UFConstants.UF_solid_type && subtype == UFConstants.UF_solid_face_subtype;
            }

            if (mask.object_type == UFConstants.UF_solid_edge_type)
            {
                return type == UFConstants.UF_solid_type && subtype == UFConstants.UF_solid_edge_subtype;
            }

            return mask.object_type == type && (type != UFConstants.UF_solid_type || mask.object_subtype == subtype);
        }

        private sealed class SelectionState
        {
            public List<Mask> Masks;
            public SelFilterFnT Filter;
            public IntPtr FilterData;
        }
    }
}
