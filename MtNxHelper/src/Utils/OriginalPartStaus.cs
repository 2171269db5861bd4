/*
 * Records the display part's state at construction so it can be put back after temporary changes.
 * The record covers the WCS origin and orientation, the work layer and the work view's matrix,
 * origin and scale. It also covers the status of every other layer from 1 to 256 and the blank
 * status of top-level components and bodies. Callers add layers they opened or closed to
 * OpenLayers and CloseLayers and call RemoveObj for objects they delete. ToOrigianlState then
 * restores the display part, WCS, layers and blanking, and ToOrigianWorkView restores the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace MtNxHelper.Utils
{
    public class OriginalPartStaus
    {
        /// <summary>
        /// View matrix, origin and scale captured in Initrial, read only by ToOrigianWorkView.
        /// </summary>
        private Matrix3x3 OriginalViewM3;
        private Point3d OriginalViewPoint3;
        private double OriginalViewScale;
        /// <summary>
        /// 本class所建構出的DisplayPart
        /// ,主要判斷Part有無變更
        /// </summary>
        Part DisplayPart { get; set; }

        /// <summary>
        /// wcs原始座標系
        /// </summary>
        Point3d OriginalP3 { get; set; }
        /// <summary>
        /// wcs原始矩陣
        /// </summary>
        Matrix3x3 OriginalM3 { get; set; }
        /// <summary>
        /// 原始的工作層
        /// </summary>
        int WorkLayer { get; set; }
        /// <summary>
        /// 工作中開啟過的層
        /// </summary>
        public List<int> OpenLayers { get; set; }
        /// <summary>
        /// 工作中關閉過的層
        /// </summary>
        public List<int> CloseLayers { get; set; }

        /// <summary>
        /// 原始的層狀態,1~256
        /// </summary>
        Dictionary<int, int> LayerStatus = new Dictionary<int, int>();
        /// <summary>
        /// 原始的顯示狀態組件或實體
        /// </summary>
        Dictionary<NXObject, int> oriiginalObject { get; set; } = new Dictionary<NXObject, int>();

        /// <summary>
        /// Shared UF session used for layer status queries and sets and for blank status sets.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// 在做修改作業之前先建構,用來修正原始狀態
        /// </summary>
        public OriginalPartStaus()
        {
            // The lists are created before Initrial, and the snapshot is taken at once, so the
            // object must be built before any changes are made.
            this.OpenLayers = new List<int>();
            this.CloseLayers = new List<int>();
            Initrial();
        }

        /// <summary>
        /// 建構本物件
        /// </summary>
        private void Initrial()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            OriginalP3 = DisplayPart.WCS.CoordinateSystem.Origin;
            OriginalM3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;

            WorkLayer = DisplayPart.Layers.WorkLayer;
            OriginalViewM3 = DisplayPart.ModelingViews.WorkView.Matrix;
            OriginalViewPoint3 = DisplayPart.ModelingViews.WorkView.Origin;
            OriginalViewScale = DisplayPart.ModelingViews.WorkView.Scale;
            // The work layer is left out of LayerStatus, so the bulk restore never writes it;
            // UnHideLayers handles it separately.
            for (int i = 1; i <= 256; i++)
            {
                if (i != WorkLayer)
                {
                    int status = 0;
                    ufs.Layer.AskStatus(i, out status);
                    LayerStatus.Add(i, status);
                }
            }
            if (DisplayPart.ComponentAssembly.RootComponent != null)
            {
                // Only direct children of the root component are recorded; suppressed children and
                // those with a null Prototype are skipped.
                foreach (var c in DisplayPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (c.IsSuppressed)
                    {
                        continue;
                    }
                    if (c.Prototype == null)
                    {
                        continue;
                    }
                    int status = 0;
                    // Blank status is stored as 1 for blanked and 0 otherwise, the same values
                    // later passed to SetBlankStatus.
                    if (c.IsBlanked)
                    {
                        status = 1;
                    }
                    oriiginalObject.Add(c, status);

                }
            }

            //Note: If your application plans to modify all the bodies in the part 
            //don't call DisplayPart->Bodies, it will return all half bodies which CAN NOT 
            //be deleted then application will crash, correct way is calling 
            //displayPart->Bodies()->ToArray while build up DisplayableHiddenMap dictionary
            foreach (var bd in DisplayPart.Bodies.ToArray())
            {
                int status = 0;
                if (bd.IsBlanked)
                {
                    status = 1;
                }
                oriiginalObject.Add(bd, status);
            }

        }
        /// <summary>
        /// 原始狀態還原
        /// 必須在做完物件關閉顯示性與層的修改回復
        /// </summary>
        public void ToOrigianlState()
        {
            // The display part is set back first, then the WCS is set on the work part, then
            // layers and blanking are restored.
            PubTools.SetDisPlay(DisplayPart);
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(OriginalP3, OriginalM3);

            UnHideLayers();
        }
        /// <summary>
        /// 將視圖還原
        /// </summary>
        public void ToOrigianWorkView()
        {
            var oriView = DisplayPart.ModelingViews.WorkView;
            // Restores the view object that is the work view now, using the matrix, origin and
            // scale captured at construction.
            oriView.SetRotationTranslationScale(OriginalViewM3, OriginalViewPoint3, OriginalViewScale);
        }
        /// <summary>
        /// 由原始狀態紀錄中移除,因為此物件將永久的移除 Vanish
        /// </summary>
        /// <param name="nxobj"></param>
        public void RemoveObj(NXObject nxobj)
        {
            // Removing the entry keeps UnHideLayers from setting the blank status of an object the
            // caller has removed.
            oriiginalObject.Remove(nxobj);
        }

        /// <summary>
        /// 顯示關閉的物件,並清除開啟與關閉的狀態
        /// </summary>
        private void UnHideLayers()
        {
            if (DisplayPart.Layers.WorkLayer != WorkLayer)
            {
                // If the work layer has changed, the original work layer is given status 1 through
                // the UF layer call.
                ufs.Layer.SetStatus(WorkLayer, 1);
            }
            // CloseLayers entries get 4 and OpenLayers entries get 2; OpenLayers is applied
            // second, so a layer in both lists ends as 2, and a key not already in LayerStatus is
            // added by the indexer.
            foreach (int key in CloseLayers)
            {
                if (key != WorkLayer)
                {
                    LayerStatus[key] = 4;
                }
            }
            foreach (int key in OpenLayers)
            {
                if (key != WorkLayer)
                {
                    LayerStatus[key] = 2;
                }
            }
            //先送出層設定
            foreach (var kvp in LayerStatus)
            {
                ufs.Layer.SetStatus(kvp.Key, kvp.Value);
            }
            //再顯示物件
            foreach (var kvp in oriiginalObject)
            {
                // Reading IsConvergentBody serves as a probe: if touching the body throws, that
                // body is skipped so one bad entry does not stop the restore.
                if (kvp.Key is Body)
                {
                    try
                    {
                        var body = kvp.Key as Body;
                        var isTrry = body.IsConvergentBody;
                    }
                    catch (Exception)
                    {
                        continue;
                    }


                }
                ufs.Obj.SetBlankStatus(kvp.Key.Tag, kvp.Value);
            }
            // Only the two lists are cleared; LayerStatus keeps the values written above, so a
            // later restore reapplies them.
            CloseLayers.Clear();
            OpenLayers.Clear();
        }
    }
}
