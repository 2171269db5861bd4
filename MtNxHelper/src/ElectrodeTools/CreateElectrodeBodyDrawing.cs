/*
 * Connects the electrode body data to a CreateBlockGraphic preview. PreviewBlock recomputes the
 * data and creates or updates a block named EleBody. CreateBodySubtract turns the current preview
 * into the final body. PreviewBlock has to run first, because CreateBodySubtract works on
 * Data.BoxBodyTag, which only PreviewBlock sets.
 */
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeTools
{
    public class CreateElectrodeBodyDrawing
    {
        public CreateElectrodeBodyData Data { get; set; }
        CreateBlockGraphic cBlockGDI;
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        public CreateElectrodeBodyDrawing(CreateElectrodeBodyData data)
        {
            Data = data;
        }
        public void PreviewBlock()
        {
            Data.CalcData();
            // A new graphic is built when none exists or its body was removed, as happens after a
            // non-positive size. Data.M3 is read only at that point.
            if (cBlockGDI == null || cBlockGDI.BoxBodyTag == Tag.Null)
            {
                cBlockGDI = new CreateBlockGraphic("EleBody", Data.Bsize, Data.P3, Data.M3);
            }
            else
            {
                cBlockGDI.BoxSize = Data.Bsize;
                cBlockGDI.BoxCenterPosition = Data.P3;
                cBlockGDI.UpDateGraphic();
            }
            // Color and translucency are assigned on every preview, and their setters skip the
            // work when the value is unchanged.
            cBlockGDI.BoxColor = Data.Color;
            cBlockGDI.Translucency = Data.BodyTransparent;
            Data.BoxBodyTag = cBlockGDI.BoxBodyTag;


        }
        public void CreateBodySubtract()
        {
            System.Exception subtractError = null;
            try
            {
                if (Data.BoolSubtract)
                {


                    Tag booleanbtg;

                    foreach (var item in Data.SelectBodyTags)
                    {
                        // The box is passed with the retain-target option off. Plain bodies are
                        // cut with the retain-tool option on, while component bodies have it off.
                        ufs.Modl.SubtractBodiesWithRetainedOptions(Data.BoxBodyTag, item, false, true, out booleanbtg);
                    }

                    foreach (var item in Data.SelectComponentBodyTags)
                    {
                        ufs.Modl.SubtractBodiesWithRetainedOptions(Data.BoxBodyTag, item, false, false, out booleanbtg);
                    }
                }

                if (Data.LayerOption == CreateElectrodeBodyData.LayerOptionType.AssignLayer)
                {
                    ufs.Obj.SetLayer(Data.BoxBodyTag, Data.Layer);
                }
            }
            catch (System.Exception ex)
            {
                subtractError = ex;
            }

            // Parameter removal runs even when the subtraction failed, and any error it raises is
            // ignored.
            try
            {
                ufs.Modl.DeleteBodyParms(new Tag[] { Data.BoxBodyTag });
            }
            catch (System.Exception)
            {

            }


            // Dropping the graphic makes the next preview build a new block instead of changing
            // the finished body.
            cBlockGDI = null;

            if (subtractError != null)
            {
                // The captured error is rethrown with its original stack trace once cleanup has
                // finished.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(subtractError).Throw();
            }



        }
    }
}
