/*
 * Deletes electrode bodies, or only strips their electrode properties, starting from the tags
 * returned by ElectrodeInfoEntrance.GetElectrodeBodyTags. Main passes the tags to
 * DeleteElectrodeBaseHelper, which does the deletion. MainDeleteProperty resolves each tag to a
 * Body and calls DeleteBodyProperty on it. Both return at once when no tags come back.
 */
using System;
using System.Linq;
using NXOpen;
using MtNxHelper.ElectrodeInfo;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtEntity;
using MtNxHelper.ElectrodeTools;
using MtEntity.UI;
using MtEntity.Config;
using MtNxHelper.Utils.Data;
using MtNxHelper.Entity;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 删除电极
    /// </summary>
    public class DeleteElectrodeBase
    {

        public static void Main()
        {
            var tags = ElectrodeInfoEntrance.GetElectrodeBodyTags();
            if (tags.Count == 0)
            {
                return;
            }

            DeleteElectrodeBaseHelper deleteElectrodeBaseHelper = new DeleteElectrodeBaseHelper(tags.ToArray());
            deleteElectrodeBaseHelper.ToDelete();
        }

        public static void MainDeleteProperty()
        {

          // Passing true selects electrode bodies for removing their properties instead of
          // deleting them.
          var tags = ElectrodeInfoEntrance.GetElectrodeBodyTags(true);
            if (tags.Count == 0)
            {
                return;
            }
            
            foreach (var tag in tags)
            {
                // Each tag is looked up through NXObjectManager and cast to Body before its
                // properties are removed.
                DeleteBodyProperty(NXOpen.Utilities.NXObjectManager.Get(tag) as Body);
            }

        }

        /// <summary>
        /// Removes the engraved text, the Object_Type attribute on the body, and every
        /// DatumFaceEnum attribute from each face.
        /// </summary>
        public static void DeleteBodyProperty(Body electrodeBody)
        {

            //删除属性
            CarveCharacters.DeleteCarveCharacters(electrodeBody.Tag);
            ElectrodeAttribute ea = new ElectrodeAttribute();

            PropertyTool.DeleteAttribute(electrodeBody, AttributTypeEnum.Object_Type.ToString());
           var faces = electrodeBody.GetFaces();
            foreach (var item in faces)
            {
                // Every DatumFaceEnum member name is tried as an attribute title on every face, so
                // a body with 6 faces and an enum of 4 members makes 24 delete calls.
                foreach (var t in Enum.GetValues(typeof(DatumFaceEnum)))
                {
                    PropertyTool.DeleteAttribute(item, t.ToString());
                }
            }
        }
    }
}
