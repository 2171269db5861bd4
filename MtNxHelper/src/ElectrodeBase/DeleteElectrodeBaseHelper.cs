/*
 * Strips electrode data from picked electrode bodies and trims off their datum platform. For a
 * body owned by a component, ToDelete first resolves the linked assembly body through
 * GetAssemblyMainBodyTag. DelComponent then closes that component, deletes identical siblings and
 * moves the part file into a Delete folder. Each body then loses its attributes and name, is put
 * back on the picked layer, and is trimmed at its recorded datum face; if no such face is found, a
 * message is shown instead.
 */
using MtEntity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;

namespace MtNxHelper.ElectrodeBase
{
    public class DeleteElectrodeBaseHelper
    {
        private Tag[] eleTags;
        private UFSession ufs = UFSession.GetUFSession();

        public DeleteElectrodeBaseHelper(Tag[] tags)
        {
            eleTags = tags;
        }

        public void ToDelete()
        {
            Part work = NXOpen.Session.GetSession().Parts.Work;
            if (eleTags == null || eleTags.Length < 1)
                return;
            foreach (Tag eleTag1 in eleTags)
            {
                NXObject nxObject = ufs.GetObjectManager().GetTaggedObject(eleTag1) as NXObject;
                // A picked copy of an electrode already handled went with that electrode's
                // identical components.
                if (nxObject == null)
                    continue;
                string name = nxObject.Name;
                Body body1 = nxObject as Body;
                // The layer is read from the picked object before its component is closed, and is
                // later applied to the body that gets trimmed.
                int layer = body1.Layer;
                Tag eleTag2 = eleTag1;
                if (nxObject.OwningComponent != null)
                {
                    eleTag2 = GetAssemblyMainBodyTag(eleTag1);
                    // The error is already shown, and the component is kept.
                    if (eleTag2 == Tag.Null)
                        continue;
                    DelComponent(nxObject.OwningComponent);
                }
                Body taggedObject = ufs.GetObjectManager().GetTaggedObject(eleTag2) as Body;
                Face[] faces = taggedObject.GetFaces();
                FaceData faceData1 = null;
                FaceData faceData2 = null;
                // If several planar faces carry the attributes, the last one found is kept for
                // each of the two face roles.
                foreach (Face face in faces)
                {
                    // Only planar faces are checked here for the datum-plane attributes.
                    if (face.SolidFaceType == Face.FaceType.Planar)
                    {
                        if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Plane_2Dcoordinate.ToString()) || PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFace.ToString()))
                            faceData1 = new FaceData(face.Tag);
                        if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Plane_2Dcoordinate_Minus.ToString()))
                            faceData2 = new FaceData(face.Tag);
                    }
                }
                PropertyTool.DeleteAllAttribute(eleTag2);
                try
                {
                    // A failure to remove the name is ignored so the layer reset and trimming
                    // still run.
                    ufs.Obj.DeleteName(eleTag2);
                }
                catch (Exception)
                {
                }
                ufs.Obj.SetLayer(eleTag2, layer);
                CreateElectrodeBase.DeletelayerCategories(layer);

                // 划线面改为底平面
                if (faceData1 != null && faceData2 != null && Math.Round(faceData1.WcsDirection[2], 5) != Math.Round(faceData2.WcsDirection[2], 5))
                {
                    faceData1 = faceData2;
                }

                if (faceData1 != null)
                {
                    ufs.Obj.SetColor(faceData1.NxTag, 106);   // 划线面恢复颜色
                    BodyTools.Trimbody(new Tag[1] { eleTag2 }, faceData1.NxTag, true);  // 修剪时保留工具体，不删除
                }
                else
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, name + CreateElectrodeBaseRes.The_electrode_properties_have_been_deleted_The_electrode_datum_plane_was_not_found_so_the_datum_platform_cannot_be_removed);
            }
        }

        /// <summary>
        /// Returns Tag.Null after showing the exception text when the linked body cannot be found
        /// or its parameters cannot be removed, so the caller skips that electrode and keeps its
        /// component.
        /// </summary>
        private Tag GetAssemblyMainBodyTag(Tag t)
        {
            try
            {
                Tag tag = BodyTools.GetWaveLinkBody(t);  // 获取装配中对应实体
                // The linked body's feature parameters are removed before the caller closes the
                // source component.
                ufs.Modl.DeleteObjectParms(new Tag[1] { tag });
                return tag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
            }

            return 0;
        }

        private void DelComponent(Component com)
        {
            Part work = NXOpen.Session.GetSession().Parts.Work;
            List<Component> identicalCom = GetIdenticalCom(com);
            string fullPath = (com.Prototype as Part).FullPath;
            // The component is closed before its part file is moved. Any exception while deleting
            // occurrences or moving the file is swallowed, so processing continues with the trim.
            work.ComponentAssembly.CloseComponents(new Component[1] { com }, BasePart.CloseWholeTree.False, ComponentAssembly.CloseModified.CloseModified);
            try
            {
                foreach (Component component in identicalCom)
                    ufs.Obj.DeleteObject(component.Tag);
                if (File.Exists(fullPath))
                {
                    string path = Path.Combine(PubTools.GetPartPath(), "Delete");
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                    string destFileName = Path.Combine(path, Path.GetFileName(fullPath));
                    // A file of the same name already in the Delete folder is replaced.
                    if (File.Exists(destFileName))
                        File.Delete(destFileName);
                    File.Move(fullPath, destFileName);
                }
            }
            catch (Exception)
            {
            }
        }

        private List<Component> GetIdenticalCom(Component tc)
        {
            List<Component> componentList = new List<Component>();
            foreach (Component child in NXOpen.Session.GetSession().Parts.Work.ComponentAssembly.RootComponent.GetChildren())
            {
                // Only direct children of the root are compared, matching on the same prototype
                // and the same layer; the given component matches itself, so it is in the list as
                // well.
                if (child.Prototype == tc.Prototype && child.Layer == tc.Layer)
                    componentList.Add(child);
            }
            return componentList;
        }
    }
}
