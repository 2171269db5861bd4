// Stand-in for the NX host API: UF Draw and UF View (drafting views on sheets, modelling views by name).
using System.Linq;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Draw: brings model views onto drawing sheets.</summary>
    public partial class UFDraw
    {
        public enum ViewStatus
        {
            USED_IN_DRAWING = 0,
            ReferenceView = 1
        }

        /// <summary>How a model view is brought onto a sheet.</summary>
        public struct ViewInfo
        {
            public ViewStatus view_status;
            public Tag anchor_point;
            public double view_scale;
            public bool inherit_boundary;
            public bool transfer_annotation;
            public string arrangement_name;
            public string model_name;
        }

        /// <summary>Puts the model view on the sheet as a base view centred at the sheet point, at the
        /// view's scale.</summary>
        public void ImportView(Tag drawing, Tag view, double[] referencePoint, ref ViewInfo viewInfo, out Tag drawingView)
        {
            var sheet = UFModelTools.Get<DrawingSheet>(drawing);
            var modelView = UFModelTools.Get<View>(view);
            drawingView = sheet.StandInImportView(modelView, viewInfo.view_scale, UFModelTools.ToPoint(referencePoint)).Tag;
        }

        /// <summary>Moves a drafting view so that its centre is at the sheet point.</summary>
        public void MoveView(Tag view, double[] center)
        {
            UFModelTools.Get<DraftingView>(view).StandInMoveTo(UFModelTools.ToPoint(center));
        }
    }

    /// <summary>UF View: the work part's views.</summary>
    public partial class UFView
    {
        /// <summary>The work part's modelling or drafting view of that name (Tag.Null when there is none).</summary>
        public void AskTagOfViewName(string viewName, out Tag view)
        {
            var part = UFModelTools.WorkPart;
            view = part.ModelingViews.StandInLive.Cast<View>().Concat(part.DraftingViews)
                .FirstOrDefault(v => string.Equals(v.Name, viewName, System.StringComparison.OrdinalIgnoreCase))?.Tag ?? Tag.Null;
        }

        public void AskWorkView(out Tag view)
        {
            view = UFModelTools.WorkPart.ModelingViews.WorkView.Tag;
        }

        /// <summary>Deletes a view (not the work view).</summary>
        public void Delete(Tag view)
        {
            var v = UFModelTools.Get<View>(view);
            if (v == UFModelTools.WorkPart.ModelingViews.WorkView)
            {
                throw new NXException("The work view cannot be deleted");
            }

            Model.Delete(v);
        }
    }
}
