/*
 * Declares a class with no members, so it holds no data or behavior.
 */
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace MtNxHelper.ElectrodeBase.OtherElectrodeAttributeToLanrelor
{
    public class OtherElectrodeAttributeToLanrelor
    {
    }
}
