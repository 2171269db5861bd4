/*
 * Removes engraved text from solid bodies. A "Carve" attribute marks both the body and its
 * engraved faces. Deletion strips the body's attribute, deletes the marked faces and then removes
 * the body's feature parameters. CarveCharactersData holds the settings for placing text, with
 * defaults for font, size and depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtDialog;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Utilities;

namespace MtNxHelper.ElectrodeTools
{
    public class CarveCharactersData
    {
        public Point3d WorkP3 { get; set; }
        public Matrix3x3 WorkM3 { get; set; }
        public Face WorkFace { get; set; }
        public string FontName { get; set; } = "华文中宋";
        public double FontSize { get; set; } = 3.2;
        public double Depth { get; set; } = 0.5;
        public bool IsReverse { get; set; } = false;

        /// <summary>
        /// Created empty by the constructor, so it is not null unless reassigned.
        /// </summary>
        public List<string> Texts { get; set; }

        public CarveCharactersData()
        {
            Texts = new List<string>();
        }

    }

    public class CarveCharacters
    {
        /// <summary>
        /// 删除雕刻的字符
        /// </summary>
        public static void DeleteCarveCharacters()
        {
            // Each selected body is handled separately, and the per-body method catches its own
            // exceptions, so a failure on one body does not stop the others.
            Tag[] tags = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body);
            if (tags == null || tags.Length == 0)
            {
                return;
            }

            foreach (Tag bodytag in tags)
            {
                DeleteCarveCharacters(bodytag);
            }
        }

        public static void DeleteCarveCharacters(Tag bodytag)
        {
            // Bodies without the "Carve" attribute are left untouched. Any exception is swallowed,
            // so the caller gets no signal, and steps completed before the failure stay done.
            try 
            { 
                if (!PropertyTool.CheckPropertyExist(bodytag, "Carve"))
                {
                    return;
                }
                Tag[] faces = null;
                NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
                ufs.Modl.AskBodyFaces(bodytag, out faces);
                List<Face> delFaces = new List<Face>();
                foreach(var item in faces)
                {
                    if (PropertyTool.CheckPropertyExist(item, "Carve"))
                    {
                        delFaces.Add(NXObjectManager.Get(item) as Face);
                    }
                }
                PropertyTool.DeleteAttribute(bodytag, "Carve");
                if (delFaces.Count > 0)
                {
                    BodyTools.DeleteFace(delFaces.ToArray());
                    // Parameters are removed only after faces were deleted; a body that had the
                    // attribute but no marked faces only loses the attribute.
                    ufs.Modl.DeleteBodyParms(new Tag[] { bodytag });
                }
            }
            catch(Exception)
            {

            }

        }

    }
}
