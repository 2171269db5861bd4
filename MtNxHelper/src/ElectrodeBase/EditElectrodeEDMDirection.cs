/*
 * Edits the EDM direction of an electrode that the user picks in the displayed part, through a
 * dialog. Main first makes the displayed part the work part if they differ. It then hands the
 * picked electrode object to EditElectrodeEDMDirByObj. That method loads the steel bodies, builds
 * the edit data and shows the dialog loop. The part state captured at its start is restored on
 * every exit path, including early returns and errors.
 */
using System;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;

namespace MtNxHelper.ElectrodeBase
{
    public class EditElectrodeEDMDirection
    {


        public static void Main() 
        {
            // Stops quietly when there is no work part, or when no electrode object is obtained
            // below.
            if (!PubTools.CheckWorkPrtExist()) { return; }

            Part workPart = Session.GetSession().Parts.Display;
            Part displayPart = Session.GetSession().Parts.Work;
            if (workPart.Tag != displayPart.Tag)
            {
                PubTools.SetWorkPart(workPart);
            }

            

            NXObject attributeElectrode = ElectrodeInfoEntrance.GetElectrodeNxobject();
            if (attributeElectrode == null) { return; }

            EditElectrodeEDMDirByObj(attributeElectrode);
        }

        public static void EditElectrodeEDMDirByObj(NXObject selectNxObjtct)
        {
            if (selectNxObjtct == null) { return; }
           
            // Captured before any change so that the finally block can restore it, even when
            // Initrial fails and the method returns early.
            OriginalPartStaus originalPartStaus = new OriginalPartStaus();
			try
			{
				AnalysisSteelElectrodeDataInitrial dataInitrial = new AnalysisSteelElectrodeDataInitrial();
				dataInitrial.GetPartBodys();

				EditElectrodeEDMDirectionData data = new EditElectrodeEDMDirectionData(selectNxObjtct);
				data.SteelBodyTags = dataInitrial.SteelBodyTags;
                // A false result ends the command without opening the dialog.
                bool initral = data.Initrial();
                if (!initral)
                {
                    return;
                }

                ShowEditElectrodeEDMDirectionDialog(data);

				return;

			}
			catch (Exception ex)
			{
				UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXMessageBox.DialogType.Error, ex.Message);

			}
			finally
			{
				originalPartStaus.ToOrigianlState();
			}
		}


		#region 显示UI

		private static void ShowEditElectrodeEDMDirectionDialog(EditElectrodeEDMDirectionData data)
		{
			//调整位置, 创建电火花
			EditElectrodeEDMDirectionHelper editElectrodeEDMDirectionHelper = new EditElectrodeEDMDirectionHelper(data);

			//创建UI界面
			EditElectrodeEDMDirectionDialog CEDdialog = new EditElectrodeEDMDirectionDialog();
			try
			{

				CEDdialog.Data = data;
				CEDdialog.EDMDirectionHelper = editElectrodeEDMDirectionHelper;
				// Pressing OK with data that fails CheckData reopens the dialog. Any response
				// other than OK discards the preview objects and leaves without applying.
				while (true)
				{
					Selection.Response Res = CEDdialog.Show();
					if (Res != Selection.Response.Ok)
					{
						editElectrodeEDMDirectionHelper.ClearAllTags();
						break;
					}
					else
					{
						if (data.CheckData())
						{

							editElectrodeEDMDirectionHelper.Apply();
							break;
						}
						else
						{
							continue;
						}
					}
				}

			}
			catch (Exception ex)
			{
                UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXMessageBox.DialogType.Error, ex.Message);
            }finally
            {
				// Runs after apply, cancel or an error, so the temporary electrode blocks never
				// outlive the dialog.
				data.DelTmpEleBlocks();
				if (CEDdialog != null) { CEDdialog.Dispose(); }
			}
		}

		#endregion
	}
}
