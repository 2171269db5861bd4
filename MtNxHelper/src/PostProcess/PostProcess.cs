/*
 * Runs electrode post-processing either interactively through Main, using the displayed part and
 * PostProcessDialog, or in batch through ToPostProcessNoUI for a given part without a dialog. Both
 * fill a PostProcessData from the default program bill template, call InitPart before
 * PostProcessHelper.Start, and in finally restore the part state InitPart recorded. Warnings
 * collected in WringInfos are shown in the listing window by Main and returned by the batch
 * method.
 */
using MtEntity.Config;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 电极后处理接口
    /// </summary>
    public class PostProcess
    {
        /// <summary>
        /// 已终端或者 NX 界面调用方式
        /// </summary>
        public static void Main()
        {
            PostProcessData Data = new PostProcessData();
            Data.Template = ConfigData.Config.DefaultProgramBillTemplate;

            //初始化一次NX样式
            ElectrodeDrawing.DrawingStyleSetting style = new ElectrodeDrawing.DrawingStyleSetting(ConfigData.Config.DefaultElectrodeDrawingConfig);

            try
            {
                // Exceptions in init, the dialog or the post run are shown to the user in the
                // listing window.
                style.InitNxToolDrawingStyle();

                //初始化数据，电极与程序的关联数据
                bool loadRes = Data.InitPart(null);
                // On false, WringInfos holds the reason; the messages are joined with commas.
                if (!loadRes)
                {
                    PubTools.ShowListingWindow(string.Join(",", Data.WringInfos.ToArray()));
                    return;
                }

                PostProcessDialog postProcessDialog = new PostProcessDialog();
                postProcessDialog.Data = Data;
                NXOpen.Selection.Response dialogRes = postProcessDialog.Show();

                // Any response but Ok ends without post-processing; finally still restores the
                // part state.
                if (dialogRes == NXOpen.Selection.Response.Ok)
                {
                    //执行后处理操作
                    PostProcessHelper postProcessHelper = new PostProcessHelper(Data);
                    postProcessHelper.Start();

                    if (postProcessHelper.WringInfos.Count > 0)
                    {
                        string ss = string.Join(",", postProcessHelper.WringInfos.ToArray());
                        PubTools.ShowListingWindow(ss);
                    }

                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow(ex.Message);
                return;
            }
            finally {

                // OriginalPartState is null if InitPart failed before creating it, hence the
                // null-conditional call.
                Data.OriginalPartState?.ToOrigianlState();
            }
        }

        /// <summary>
        /// 电极后处理接口，批量处理时候可以调用
        /// </summary>
        /// <param name="workPart">要处理的目标电极</param>
        /// <param name="upload">默认上传文件</param>
        /// <returns></returns>
        public static List<string> ToPostProcessNoUI(NXOpen.Part workPart,bool upload)
        {
            // Created before the try block so finally can restore the part state even when
            // InitPart throws.
            PostProcessData Data = new PostProcessData();
            try
            {
                Data.Template = ConfigData.Config.DefaultProgramBillTemplate;
                bool loadRes = Data.InitPart(workPart);
                if (loadRes == false) {
                    return Data.WringInfos;
                }
               
                PostProcessHelper postProcessHelper = new PostProcessHelper(Data);
                postProcessHelper.Start(upload);
                return postProcessHelper.WringInfos;
            }
            catch (Exception ex)
            {

                // An exception becomes a one-message list, so callers read failures the same way
                // as warnings.
                return new List<string>() { ex.Message };
            }
            finally
            {
                Data.OriginalPartState?.ToOrigianlState();
            }
        }
    }
}
