/*
 * Moves or copies NX objects by a translation, a coordinate-system mapping or a rotation through
 * the UF transformation routines. Each operation builds a 12-element matrix and passes it to
 * TransformObjects together with OriginalTags, the TranType value and DesLayer. The resulting tags
 * are written into a newly allocated CopiesTags of the same length. An instance keeps its
 * settings, so the same objects can be transformed again; each call replaces CopiesTags.
 * Exceptions are shown in an NX error message box instead of being thrown.
 */
using NXOpen;
using NXOpen.UF;

namespace MtNxHelper.Utils
{
    public class TransformObject
    {
        /// <summary>
        /// One UFSession is fetched per instance and reused by every transform method.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// The numeric values are passed directly as the UF transformation type: 1 for move, 2 for
        /// copy.
        /// </summary>
        public enum TransTypeEnum
        {
            move = 1,
            copy = 2,
        }

        /// <summary>
        /// 原始对象变换对象
        /// </summary>
        public Tag[] OriginalTags { get; set; }

        /// <summary>
        /// 变换后的对象
        /// </summary>
        public Tag[] CopiesTags { get; set; } = new Tag[0];

        /// <summary>
        /// 变换类型
        /// </summary>
        public TransTypeEnum TranType { get; set; } = TransTypeEnum.copy;

        /// <summary>
        /// 目标图层
        /// </summary>
        private int DesLayer = 0;

        /// <summary>
        /// The arrays are stored by reference, not copied.
        /// Left out, the objects are moved in place: a layer of 0 keeps each object's own layer.
        /// </summary>
        public TransformObject(Tag[] OriginalTags, TransTypeEnum TranType = TransTypeEnum.move, int DesLayer = 0)
        {
            // OriginalTags must be set before any transform, because every method reads its
            // Length.
            this.OriginalTags = OriginalTags;
            this.TranType = TranType;
            this.DesLayer = DesLayer;
        }
        /// <summary>
        /// 将实体以当前偏移量进行MOVE COPY
        /// </summary>
        /// <param name="translation"></param>
        /// <returns></returns>
        public bool MoveCopy(double[] translation)
        {
            try
            {
                int err;
                double[] matrix = new double[12];
                // The translation vector becomes a 12-element matrix; unlike the csys and rotation
                // builders, this call has no error output to check.
                ufs.Trns.CreateTranslationMatrix(translation, matrix);

                // CopiesTags is reallocated on every call, with one slot per original tag. num
                // tells TransformObjects how many tags to read.
                CopiesTags = new Tag[OriginalTags.Length];
                int num = OriginalTags.Length;
                int transformationType = (int)TranType;
                int makeNonParametric = 2;
                Tag errorGeom = 0;
                ufs.Trns.TransformObjects(matrix, OriginalTags, ref num, ref transformationType, ref DesLayer, ref makeNonParametric, CopiesTags, out errorGeom, out err);

                // Only err 0 counts as success. CopiesTags has already been replaced even when
                // this returns false.
                if (err == 0) return true;
                else return false;
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from a null OriginalTags, is shown to the user and
                // turned into false.
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 将实体从当前坐标到另一个坐标
        /// </summary>
        /// <param name="ref_csys"></param>
        /// <param name="dest_csys"></param>
        /// <returns></returns>
        public bool CsysMove(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                int err;
                double[] matrix = new double[12];
                // Builds a matrix that maps the first coordinate system onto the second. A nonzero
                // err returns false before CopiesTags is touched.
                ufs.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, matrix, out err);
                if (err != 0) return false;
                CopiesTags = new NXOpen.Tag[OriginalTags.Length];
                int num = OriginalTags.Length;
                int transformationType = (int)TranType;
                int makeNonParametric = 2;
                NXOpen.Tag errorGeom = 0;
                // After the mapping succeeds, the transform's err decides the result; the
                // mapping's err variable is reused for it.
                ufs.Trns.TransformObjects(matrix, OriginalTags, ref num, ref transformationType, ref DesLayer, ref makeNonParametric, CopiesTags, out errorGeom, out err);

                if (err == 0) return true;
                else return false;
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 将实体从当前坐标到另一个坐标
        /// </summary>
        /// <param name="ref_csys"></param>
        /// <param name="dest_csys"></param>
        /// <returns></returns>
        public NXOpen.Tag[] CsysMove2(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                int err;
                double[] matrix = new double[12];
                ufs.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, matrix, out err);
                // On a mapping failure the previous CopiesTags is returned unchanged. For a new
                // instance that is the empty array from the property initializer.
                if (err != 0) return CopiesTags;
                CopiesTags = new NXOpen.Tag[OriginalTags.Length];
                int num = OriginalTags.Length;
                int transformationType = (int)TranType;
                int makeNonParametric = 2;
                NXOpen.Tag errorGeom = 0;
                // The transform's err is not checked; the caller gets CopiesTags whatever its
                // outcome.
                ufs.Trns.TransformObjects(matrix, OriginalTags, ref num, ref transformationType, ref DesLayer, ref makeNonParametric, CopiesTags, out errorGeom, out err);
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }

            // After an exception the caller still gets CopiesTags. This is the new array if the
            // failure came after it was allocated, or the previous one otherwise.
            return CopiesTags;
        }

        /// <summary>
        /// 旋转实体
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="Vector"></param>
        /// <param name="Angle"></param>
        /// <returns></returns>
        public bool Rotation(double[] origin, double[] Vector, double Angle)
        {
            try
            {
                double[] matrix = new double[12];
                // The rotation is defined by an origin point, an axis vector and Angle, which the
                // routine takes by ref. A nonzero err returns false before CopiesTags is touched.
                ufs.Trns.CreateRotationMatrix(origin, Vector, ref Angle, matrix, out int err);
                if (err != 0) return false;
                CopiesTags = new NXOpen.Tag[OriginalTags.Length];
                int num = OriginalTags.Length;
                int transformationType = (int)TranType;
                int makeNonParametric = 2;
                NXOpen.Tag errorGeom = 0;

                ufs.Trns.TransformObjects(matrix, OriginalTags, ref num, ref transformationType, ref DesLayer, ref makeNonParametric, CopiesTags, out errorGeom, out err);

                // The same result rule as MoveCopy applies: only err 0 means success, and
                // CopiesTags is already replaced either way.
                if (err == 0) return true;
                else return false;
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }
    }
}
