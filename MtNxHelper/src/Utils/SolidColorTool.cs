/*
 * Changes the display color and translucency of NX faces, bodies and other displayable objects.
 * Each SetObjColor overload turns its input (tags, tagged objects, faces or single objects) into a
 * DisplayableObject array. All of them end in the four-argument array overload, which fills one
 * DisplayModification and applies it. CencelFaceColor copies each face's body color back onto the
 * face through that path. SetFaceTranslucency first commits the general properties of each owning
 * component, then picks one translucency value for the whole face set. No state is kept between
 * calls, and exceptions in the final apply step are swallowed, so the caller gets no sign that a
 * change failed.
 */
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System.Collections.Generic;
using NXOpen.Assemblies;

namespace MtNxHelper.Utils
{
    public class SolidColorTool
    {
        /// <summary>
        /// 取消面的颜色恢复成实体的颜色
        /// </summary>
        /// <param name="face"></param>
        public static void CencelFaceColor(NXOpen.DisplayableObject face)
        {
            CencelFaceColor(new NXOpen.DisplayableObject[1] { face });
        }
        /// <summary>
        /// 取消面的颜色恢复成实体的颜色
        /// </summary>
        /// <param name="faces"></param>
        public static void CencelFaceColor(NXOpen.DisplayableObject[] faces)
        {
            if (faces == null || faces.Length == 0)
                return;

            foreach (var item in faces)
            {
                var nface = item as NXOpen.Face;
                var body = nface.GetBody();
                // Each face takes its body's color and translucency 0, which makes it fully
                // opaque. The single-object overload applies this with ApplyToAllFaces set to
                // true.
                SetObjColor(item, body.Color, 0);
            }
        }
        /// <summary>
        /// 设置面的透明度
        /// </summary>
        /// <param name="Cfaces"></param>
        /// <param name="IsTranint">为true时面设为完全透明,否则在透明与不透明之间切换</param>
        public static void SetFaceTranslucency(Tag[] Cfaces, bool IsTranint)
        {
            var ufs = UFSession.GetUFSession();

            if (Cfaces == null || Cfaces.Length == 0)
                return;
            List<Component> coms = new List<Component>();
            List<DisplayableObject> newfaces = new List<DisplayableObject>();


            // CurrTran starts at -1, so AskTranslucency runs only for the first face. That one
            // value then decides the translucency for every face in the array.
            int CurrTran = -1;
            foreach (var tag in Cfaces)
            {
                var face = ufs.GetObjectManager().GetTaggedObject(tag) as DisplayableObject;
                var nface = face as NXOpen.Face;
                if (nface.OwningComponent != null)
                {
                    // The coms list makes sure each owning component is committed only once, even
                    // when many selected faces share it. This happens before any face translucency
                    // is changed.
                    if (!coms.Contains(nface.OwningComponent))
                    {
                        coms.Add(nface.OwningComponent);
                        SetComponentTranslucency(nface.OwningComponent);
                    }
                }

                if (CurrTran < 0)
                    ufs.Obj.AskTranslucency(tag, out CurrTran);


                newfaces.Add(face);
            }

            coms.Clear();
            // If the first face is more than 10 translucent and IsTranint is false, all faces
            // become opaque (0); otherwise all become fully transparent (100). Example: first face
            // at 60 with IsTranint false gives 0; first face at 0 gives 100; IsTranint true always
            // gives 100.
            if (CurrTran > 10 && !IsTranint)
                CurrTran = 0;
            else
                CurrTran = 100;

            // Color 0 is outside 1..216, so the core overload keeps each face's color and changes
            // only its translucency.
            SetObjColor(newfaces.ToArray(), 0, CurrTran);
            newfaces.Clear();

        }
        /// <summary>
        /// 设置部件透明
        /// </summary>
        /// <param name="com"></param>
        private static void SetComponentTranslucency(Component com)
        {
            // Reloads the builder with the component's current quantity type, layer option, layer
            // and real and integer quantities before Commit. The only value set apart from those
            // is SpecificTranslucency, which is turned off.
            if (com == null) return;
            AssembliesGeneralPropertiesBuilder generalPropertiesBuilder = null;

            try
            {
                PropertiesManager propertiesManager = Session.GetSession().Parts.Work.PropertiesManager;
                string origin;
                generalPropertiesBuilder = propertiesManager.CreateAssembliesGeneralPropertiesBuilder(new NXOpen.Assemblies.Component[] { com });
                origin = null;
                generalPropertiesBuilder.QuantityType = com.GetComponentQuantityType();
                generalPropertiesBuilder.LayerOption = (AssembliesGeneralPropertiesBuilder.LayerOptions)com.GetLayerOption();
                // The layer is copied only when it is above 1; otherwise the builder keeps the
                // value it was created with.
                if (com.Layer > 1)
                    generalPropertiesBuilder.Layer = com.Layer;
                generalPropertiesBuilder.RealQuantity = com.GetRealQuantity(out origin);
                generalPropertiesBuilder.IntegerQuantity = com.GetIntegerQuantity();
                generalPropertiesBuilder.SpecificTranslucency = false;
                generalPropertiesBuilder.Commit();

                
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // The builder is destroyed whether Commit succeeded or threw. Any failure inside
                // the try is swallowed, and the calling face loop continues.
                generalPropertiesBuilder?.Destroy();
            }
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.DisplayableObject disobj, int color, int NewTranslucency)
        {
            SetObjColor(new NXOpen.DisplayableObject[] { disobj }, color, NewTranslucency);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.TaggedObject[] tagobjs, int color, int NewTranslucency)
        {
            // The TaggedObject overload sets ApplyToAllFaces to true by default.
            SetObjColor(tagobjs, color, NewTranslucency, true);
        }

        /// <summary>
        ///  设置体对象的颜色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        /// <param name="ApplyToAllFaces"></param>
        public static void SetObjColor(NXOpen.TaggedObject[] tagobjs, int color, int NewTranslucency, bool ApplyToAllFaces)
        {
            List<NXOpen.DisplayableObject> objs = new List<DisplayableObject>();
            // The as cast turns any object that is not displayable into a null entry instead of
            // throwing.
            foreach (var tagobj in tagobjs)
                objs.Add(tagobj as DisplayableObject);

            SetObjColor(objs.ToArray(), color, NewTranslucency, ApplyToAllFaces);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.Face[] faces, int color, int NewTranslucency)
        {
            List<NXOpen.DisplayableObject> objs = new List<DisplayableObject>();
            foreach (var tagobj in faces)
                objs.Add(tagobj as DisplayableObject);

            SetObjColor(objs.ToArray(), color, NewTranslucency);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="ntag"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.Tag ntag, int color, int NewTranslucency)
        {
            SetObjColor(new NXOpen.Tag[] { ntag }, color, NewTranslucency);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="ntag"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.Tag[] tags, int color, int NewTranslucency)
        {
            List<NXOpen.DisplayableObject> objs = new List<DisplayableObject>();
            foreach (var tagobj in tags)
                objs.Add((NXOpen.DisplayableObject)NXOpen.Utilities.NXObjectManager.Get(tagobj));

            SetObjColor(objs.ToArray(), color, NewTranslucency);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="ntag"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(NXOpen.DisplayableObject[] disobj, int color, int NewTranslucency)
        {
            SetObjColor(disobj, color, NewTranslucency, true);
        }

        /// <summary>
        /// 设置体对象的颜色
        /// </summary>
        /// <param name="ntag"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        /// <param name="ApplyToAllFaces"></param>
        public static void SetObjColor(NXOpen.DisplayableObject[] disobj, int color, int NewTranslucency, bool ApplyToAllFaces)
        {
            // Null or empty input returns before a DisplayModification is created.
            if (disobj == null || disobj.Length == 0)
                return;

            NXOpen.DisplayModification displayModification1 = null;
            try
            {
                displayModification1 = NXOpen.Session.GetSession().DisplayManager.NewDisplayModification();

                displayModification1.ApplyToAllFaces = ApplyToAllFaces;
                displayModification1.ApplyToOwningParts = true;
                // A value of -1 or lower leaves translucency as it is; 0 and anything above is
                // passed through as given.
                if (NewTranslucency > -1)
                {
                    displayModification1.NewTranslucency = NewTranslucency;
                }
                // Colors outside 1..216 are ignored, so 0 or a negative value keeps the current
                // color. This lets a caller change translucency alone, as SetFaceTranslucency does
                // with 0.
                if (color > 0 && color <= 216)
                    displayModification1.NewColor = color;

                displayModification1.Apply(disobj);

                var visual = new MtNxUiVisualization();
                visual.Translucency = true;

            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Dispose runs whether Apply succeeded or threw, and exceptions from creating or
                // applying the modification are swallowed.
                displayModification1?.Dispose();
            }
        }
    }
}
