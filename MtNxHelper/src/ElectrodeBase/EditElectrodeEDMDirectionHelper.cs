using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Previews the edited retreat direction and fixture of an existing electrode, and writes
    /// the edited attribute back to it.
    /// </summary>
    public class EditElectrodeEDMDirectionHelper
    {
        private UFSession ufs = UFSession.GetUFSession();

        private EditElectrodeEDMDirectionData Data { get; set; }

        private ElectrodeEDMDirectionPreview EDMDirection { get; set; }

        public EditElectrodeEDMDirectionHelper(EditElectrodeEDMDirectionData data)
        {
            Data = data;
            EDMDirection = new ElectrodeEDMDirectionPreview(data);
        }

        /// <summary>
        /// 预览夹具
        /// </summary>
        public void PreviewFixture()
        {
            EDMDirection.DwgFixtureBlock(Data.FixtureData.IsFixturePreview);
        }

        /// <summary>
        /// 预览放电退刀方向: the electrode body is copied to the retreat position and checked
        /// against the steel.
        /// </summary>
        public void PreviewEDMDirection()
        {
            EDMDirection.TmpEleBlocks = new List<Tag> { Data.ElectrodeData.BodyObject.Tag };
            EDMDirection.SideDistanceIsInterfere();
        }

        /// <summary>
        /// 清除预览: the retreat copies and the fixture preview.
        /// </summary>
        public void ClearAllTags()
        {
            EDMDirection.DelTmpEleBlocks();
            Data.FixtureData.ClearAllTags();
        }

        /// <summary>
        /// Removes the previews, keeps the fixture on the electrode's layer when it is to be
        /// generated, and writes the attribute where it was read: on the body, or on the
        /// component's prototype part.
        /// </summary>
        public void Apply()
        {
            EDMDirection.DelTmpEleBlocks();
            Data.FixtureData.DelLongPoleTag();
            Data.FixtureData.DelEDMHeadtag();
            if (!Data.FixtureData.IsFixtureGenerate)
            {
                Data.FixtureData.DelFixtureTag();
            }
            else if (Data.FixtureData.FixtureTag != Tag.Null)
            {
                ufs.Obj.SetLayer(Data.FixtureData.FixtureTag, Data.EleLayer);
            }
            NXObject electrode = Data.ElectrodeNxObject is Component ? Data.ElectrodeNxObject.Prototype as Part : Data.ElectrodeNxObject;
            PropertyTool.SetProperty(Data.ElectrodeData.Attribute, electrode);
        }
    }
}
