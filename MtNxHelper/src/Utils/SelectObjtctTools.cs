/*
 * Opens NX selection dialogs limited to chosen object kinds and returns the tags the user picks.
 * The public static overloads forward with defaults (false for OnlyWORK_PART, None for exclusion)
 * until one builds a SelectNxObjectClass. That object carries the type mask, an optional list of
 * types, the exclusion mode and a filter callback. Its private SelectNxObjects locks NX UI access,
 * opens the single or multi-select dialog with MaskForSolid as the init callback, and unlocks in a
 * finally block. MaskForSolid installs the mask and the per-object filter, and the picked objects
 * are unhighlighted before their tags are returned.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.Utils
{
    public static class SelectObjtctTools
    {
        #region API
        #region SelectSolid选择体对象
        /// <summary>
        /// 选择实体
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="ExcludeObj">排除方式</param>
        /// <returns></returns>
        public static Tag SelectSolid(string Message, string Title, ExcludeNonSelectEnum ExcludeObj)
        {
            // OnlyWORK_PART defaults to false here, so the scope code passed to the dialog is 3
            // rather than 1.
            return SelectSolid(Message, Title, false, ExcludeObj);
        }
        /// <summary>
        /// 选择实体
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="OnlyWORK_PART">只限工作部件</param>
        /// <param name="ExcludeObj">排除方式</param>
        /// <returns></returns>
        public static Tag SelectSolid(string Message, string Title,
            bool OnlyWORK_PART, ExcludeNonSelectEnum ExcludeObj)
        {
            // Uses the constructor that takes a type and an exclusion mode, so FilterProc applies
            // ExcludeObj to each candidate body.
            SelectNxObjectClass _SelectNxObject = new SelectNxObjectClass(SelectTypeEnum.Body, ExcludeObj);
            return _SelectNxObject.SelectNxObject(Message, Title, OnlyWORK_PART);
        }
        /// <summary>
        /// 选择实体
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="ExcludeObj">排除方式</param>
        /// <returns></returns>
        public static Tag[] SelectSolids(string Message, string Title, ExcludeNonSelectEnum ExcludeObj)
        {
            // Multi-select body picking, never restricted to the work part.
            return SelectObjects(Message, Title, false, ExcludeObj, SelectTypeEnum.Body);
        }
        /// <summary>
        /// 选择实体
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="ExcludeObj">排除方式</param>
        /// <param name="OnlyWORK_PART">只限工作部件</param>
        /// <returns></returns>
        public static Tag[] SelectSolids(string Message, string Title,
            ExcludeNonSelectEnum ExcludeObj, bool OnlyWORK_PART)
        {
            // Same as above but lets the caller restrict picking to the work part. The argument
            // order differs from the matching SelectSolid overload.
            return SelectObjects(Message, Title, OnlyWORK_PART, ExcludeObj, SelectTypeEnum.Body);
        }
        #endregion

        #region SelectObjectForType选择Type类型的对象
        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="SelType">选择的类型</param>
        /// <returns></returns>
        public static Tag SelectObject(string Message, string Title, SelectTypeEnum SelType)
        {
            // Forwards with OnlyWORK_PART set to false.
            return SelectObject(Message, Title, SelType, false);
        }

        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="SelType">选择的类型</param>
        /// <param name="OnlyWORK_PART">只限工作部件</param>
        /// <returns></returns>
        public static Tag SelectObject(string Message, string Title, SelectTypeEnum SelType, bool OnlyWORK_PART)
        {
            // Passes null as the filter, so MaskForSolid later installs FilterProc.
            // ExcludeNonSelect keeps its default None, so that filter accepts every object the
            // mask allows.
            SelectNxObjectClass _SelectNxObject = new SelectNxObjectClass(null, SelType);
            return _SelectNxObject.SelectNxObject(Message, Title, OnlyWORK_PART);
        }

        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="SelType">选择的类型</param>
        /// <returns></returns>
        public static Tag[] SelectObjects(string Message, string Title,
            SelectTypeEnum SelType)
        {
            // No exclusion and the wider scope: every candidate matching SelType passes
            // FilterProc.
            return SelectObjects(Message, Title, false, ExcludeNonSelectEnum.None, SelType);
        }

        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="SelType">选择的类型</param>
        /// <param name="OnlyWORK_PART">只限工作部件</param>
        /// <returns></returns>
        public static Tag[] SelectObjects(string Message, string Title,
            SelectTypeEnum SelType, bool OnlyWORK_PART)
        {
            return SelectObjects(Message, Title, OnlyWORK_PART, ExcludeNonSelectEnum.None, SelType);
        }

        #endregion

        #region 内部调用API
        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="Message">选择时反馈信息</param>
        /// <param name="Title">选择框的标题</param>
        /// <param name="OnlyWORK_PART">只限工作部件</param>
        /// <param name="ExcludeObj">排除方式</param>
        /// <param name="SelType">选择的类型</param>
        /// <returns></returns>
        public static Tag[] SelectObjects(string Message, string Title,
            bool OnlyWORK_PART, ExcludeNonSelectEnum ExcludeObj, SelectTypeEnum SelType)
        {
            // All multi-select wrappers end here. SelType may hold several flags ORed together,
            // because GetSelectTypeMasks tests each bit; Body | Face, for example, allows both
            // bodies and faces.
            SelectNxObjectClass _SelectNxObject = new SelectNxObjectClass(SelType, ExcludeObj);
            return _SelectNxObject.SelectNxObjects(Message, Title, OnlyWORK_PART);
        }
        #endregion
        #endregion

        /// <summary>
        /// Holds one selection request. MaskForSolid reads its settings when NX opens the dialog,
        /// so they must be set before SelectNxObject or SelectNxObjects is called.
        /// </summary>
        public class SelectNxObjectClass
        {
            /// <summary>
            /// Used only when SelectTypes is empty.
            /// </summary>
            public SelectTypeEnum SelectType { get; set; } = SelectTypeEnum.Body;
            /// <summary>
            /// When non-empty, this list overrides SelectType and its entries are ORed into one
            /// mask.
            /// </summary>
            public List<SelectTypeEnum> SelectTypes { get; set; } = new List<SelectTypeEnum>();

            /// <summary>
            /// Read by FilterProc for every candidate object.
            /// </summary>
            public ExcludeNonSelectEnum ExcludeNonSelect { get; set; } = ExcludeNonSelectEnum.None;


            /// <summary>
            /// Holds either a custom filter passed to a constructor or FilterProc, assigned by
            /// MaskForSolid. Keeping it in a field keeps the delegate referenced while NX calls it.
            /// </summary>
            private UFUi.SelFilterFnT SelFilterProc;
            /// <summary>
            /// Fetched once per instance and reused by every UF call below.
            /// </summary>
            private UFSession ufs = UFSession.GetUFSession();

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="selFilterProc">过滤回调函数</param>
            /// <param name="selectTypeEnum">选择的类型</param>
            public SelectNxObjectClass(UFUi.SelFilterFnT selFilterProc, SelectTypeEnum selectTypeEnum)
            {
                SelFilterProc = selFilterProc;
                SelectType = selectTypeEnum;
            }
            /// <summary>
            /// selectTypes must not be null, because MaskForSolid reads its Count. With this
            /// constructor ExcludeNonSelect stays None.
            /// </summary>
            public SelectNxObjectClass(UFUi.SelFilterFnT selFilterProc, List<SelectTypeEnum> selectTypes)
            {
                SelFilterProc = selFilterProc;
                SelectTypes = selectTypes;
            }
            /// <summary>
            /// No filter is supplied here, so FilterProc is used and applies the given exclusion
            /// mode.
            /// </summary>
            public SelectNxObjectClass(SelectTypeEnum selectTypeEnum, ExcludeNonSelectEnum excludeNonSelect)
            {
                SelectType = selectTypeEnum;
                ExcludeNonSelect = excludeNonSelect;
            }
            /// <summary>
            /// 选择nx对象，只选择一个
            /// </summary>
            /// <param name="Message">选择时的提示信息</param>
            /// <param name="Title">选择栏的标题</param>
            /// <param name="OnlyWORK_PART">只限工作部件</param>
            /// <returns></returns>
            public Tag SelectNxObject(string Message, string Title, bool OnlyWORK_PART)
            {
                // Reuses the multi-select path in single mode, so the array holds at most one tag.
                Tag[] tags = SelectNxObjects(Message, Title, true, OnlyWORK_PART);
                // An empty array, which is what a cancelled single pick gives, makes
                // FirstOrDefault return the default Tag value.
                if (tags != null)
                    return tags.FirstOrDefault();
                else return Tag.Null;
            }


            public Tag[] SelectNxObjects(string Message, string Title,
                bool OnlyWORK_PART)
            {
                // Public multi-select entry. IsSingle false opens the class dialog.
                return SelectNxObjects(Message, Title, false, OnlyWORK_PART);
            }
            /// <summary>
            /// 选择NX实体对象
            /// </summary>
            /// <param name="Message">选择时的提示信息</param>
            /// <param name="Title">选择栏的标题</param>
            /// <param name="IsSingle">是否只选择一个</param>
            /// <param name="OnlyWORK_PART">只限工作部件</param>
            /// <returns></returns>
            private Tag[] SelectNxObjects(string Message, string Title,
                bool IsSingle, bool OnlyWORK_PART)
            {
                int cursor = 0;
                int resp;
                //定义选择方式的过滤
                UFUi.SelInitFnT SelInitProc = new UFUi.SelInitFnT(MaskForSolid);
                Tag[] tagObjs = new Tag[0];
                Tag tagObj;
                double[] cursor_pos = { 100, 20, 30 };
                // UI access is locked before any dialog opens and released in the finally block,
                // even when the dialog call throws.
                ufs.Ui.LockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                Tag defaultObj;
                int scope_type;
                // Scope code 1 is used when picking is restricted to the work part, otherwise 3.
                // Both are passed to the dialog as they stand.
                if (OnlyWORK_PART)
                    scope_type = 1;
                else
                    scope_type = 3;
                try
                {
                    // IsSingle is true only when this is reached through SelectNxObject.
                    if (IsSingle)
                    {
                        ufs.Ui.SelectWithSingleDialog(Message, Title, scope_type
                           , SelInitProc, IntPtr.Zero, out resp, out tagObj, cursor_pos
                           , out defaultObj);
                        // The response code resp is not examined. A null tag alone signals that
                        // nothing was picked, and it yields an empty array.
                        if (tagObj == Tag.Null) return new Tag[] { };
                        tagObjs = new Tag[] { tagObj };


                    }
                    else
                    {
                        // Multi-select: NX fills tagObjs with every picked object.
                        ufs.Ui.SelectWithClassDialog(Message, Title, scope_type
                            , SelInitProc, IntPtr.Zero, out resp, out cursor, out tagObjs);
                    }

                }
                finally
                {
                    ufs.Ui.UnlockUgAccess((int)UFConstants.UF_UI_FROM_CUSTOM);
                }
                if (tagObjs != null)
                {
                    // Unhighlights each returned tag so the picks do not stay highlighted after
                    // the dialog closes.
                    foreach (var item in tagObjs)
                    {
                        //恢复取消高亮显示
                        ufs.Disp.SetHighlight(item, (int)UFConstants.UF_DISP_UNHIGHLIGHT);
                    }
                }
                return tagObjs;
            }


            #region 类方法

            /// <summary>
            /// 对选择的类型进行过滤
            /// </summary>
            /// <param name="select_"></param>
            /// <param name="userdata"></param>
            /// <returns></returns>
            private int MaskForSolid(IntPtr select_, IntPtr userdata)
            {
                // NX calls this when the dialog opens and passes the selection handle select_. The
                // method sets the mask and filter on that handle and reports success.
                int num = 0;
                List<UFUi.Mask> MaskTriples = new List<UFUi.Mask>();
                // The list takes priority over the single type whenever it has entries.
                if (SelectTypes.Count > 0)
                {
                    MaskTriples = GetSelectTypesMasks();
                }
                else
                {
                    MaskTriples = GetSelectTypeMasks(SelectType);
                }
                num = MaskTriples.Count;
                // The lazily created FilterProc is stored, so later dialogs from the same instance
                // reuse it.
                if (SelFilterProc == null)
                    SelFilterProc = new UFUi.SelFilterFnT(FilterProc);
                // Clear-and-enable-specific leaves only the listed types selectable. num must
                // equal the array length.
                ufs.Ui.SetSelMask(select_, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, num, MaskTriples.ToArray());
                // Installs the per-object filter. The second procedure slot is null, and userdata
                // is passed through unchanged.
                ufs.Ui.SetSelProcs(select_, SelFilterProc, null, userdata);
                // Returning the success code lets the dialog go ahead.
                return (int)UFConstants.UF_UI_SEL_SUCCESS;
            }
            private List<UFUi.Mask> GetSelectTypesMasks()
            {
                // Starts from no flags and ORs each entry in, so duplicates collapse. For example,
                // [Body, Face, Body] gives 1 | 2 = 3, which produces two masks.
                SelectTypeEnum curSelectType = 0;
                foreach (var item in SelectTypes)
                {
                    curSelectType |= item;

                }
                return GetSelectTypeMasks(curSelectType);
            }
            private List<UFUi.Mask> GetSelectTypeMasks(SelectTypeEnum curSelectType)
            {
                // Adds one mask per set flag, in the fixed order checked below rather than in enum
                // order. A value with none of these bits set yields an empty list.
                List<UFUi.Mask> MaskTriples = new List<UFUi.Mask>();
                UFUi.Mask mask_triple;
                if ((curSelectType & SelectTypeEnum.Body) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_solid_type;
                    mask_triple.object_subtype = UFConstants.UF_solid_body_subtype;
                    // The Body and Component masks also set solid_type. The numeric codes here and
                    // below are passed to NX as they stand.
                    mask_triple.solid_type = 36;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Face) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_solid_face_type;
                    mask_triple.object_subtype = UFConstants.UF_solid_face_subtype;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Point) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_point_type;
                    mask_triple.object_subtype = UFConstants.UF_point_subtype;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Line) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_line_type;
                    mask_triple.object_subtype = 4;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.View) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = 60;
                    mask_triple.object_subtype = 2;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Edge) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_solid_edge_type;
                    mask_triple.object_subtype = UFConstants.UF_solid_edge_subtype;
                    MaskTriples.Add(mask_triple);
                }

                if ((curSelectType & SelectTypeEnum.FacetedBody) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = 139;
                    mask_triple.object_subtype = 3;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Wcs) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = 45;
                    mask_triple.object_subtype = 2;
                    MaskTriples.Add(mask_triple);
                }
                if ((curSelectType & SelectTypeEnum.Component) != 0)
                {
                    mask_triple = new UFUi.Mask();
                    mask_triple.object_type = UFConstants.UF_component_type;
                    mask_triple.object_subtype = UFConstants.UF_component_subtype;
                    mask_triple.solid_type = 32;
                    MaskTriples.Add(mask_triple);
                }
                return MaskTriples;
            }
            /// <summary>
            /// 过滤回调函数
            /// </summary>
            /// <param name="_object"></param>
            /// <param name="type"></param>
            /// <param name="user_data"></param>
            /// <param name="select_"></param>
            /// <returns></returns>
            private int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
            {

                // NX calls this for each candidate that passed the mask. Returning 0 rejects the
                // candidate and 1 accepts it.
                switch (ExcludeNonSelect)
                {
                    case ExcludeNonSelectEnum.None:
                        break;
                    // Electrode mode rejects objects for which PropertyTool.IsElectrode is true,
                    // so only the others remain selectable.
                    case ExcludeNonSelectEnum.Electrode:
                        if (PropertyTool.IsElectrode(_object))
                            return 0;

                        break;
                    // NonElectrode mode rejects objects for which IsElectrode is false, so only
                    // those for which it is true remain.
                    case ExcludeNonSelectEnum.NonElectrode:
                        if (!PropertyTool.IsElectrode(_object))
                            return 0;

                        break;
                    // Any other mode behaves like None.
                    default:
                        break;
                }
                return 1;

            }
            #endregion
        }

        #region 选择类型的枚举
        /// <summary>
        /// 选择类型的枚举
        /// </summary>
        public enum SelectTypeEnum
        {
            /// <summary>
            /// 实体
            /// </summary>
            Body = 1,
            /// <summary>
            /// 面
            /// </summary>
            Face = 1 << 1,
            /// <summary>
            /// 边
            /// </summary>
            Edge = 1 << 2,
            /// <summary>
            /// 点
            /// </summary>
            Point = 1 << 3,
            /// <summary>
            /// 线
            /// </summary>
            Line = 1 << 4,
            /// <summary>
            /// 图纸
            /// </summary>
            View = 1 << 5,
            /// <summary>
            /// 面片实体
            /// </summary>
            FacetedBody = 1 << 6,
            /// <summary>
            /// 工作坐标系
            /// </summary>
            Wcs = 1 << 7,
            /// <summary>
            /// 选择装配件
            /// </summary>
            Component = 1 << 8,
        }
        #endregion

        #region 过滤面类型的枚举
        /// <summary>
        /// 过滤面类型的枚举
        /// </summary>
        public enum FaceFilterEnum
        {
            /// <summary>
            /// 不过滤
            /// </summary>
            None = 0,

            /// <summary>
            /// 垂直面
            /// </summary>
            Vertical,
            /// <summary>
            /// 水平面
            /// </summary>
            Level,
        }

        #endregion

        /// <summary>
        /// 选择时是否从已有的对象里排除
        /// </summary>
        public enum ExcludeNonSelectEnum
        {
            /// <summary>
            /// 不从已有对象中排除
            /// </summary>
            None = 0,
            /// <summary>
            /// 只选择出电极
            /// </summary>
            Electrode = 1,
            /// <summary>
            /// 只选择出非电极
            /// </summary>
            NonElectrode = 2,

        }
    }
}
