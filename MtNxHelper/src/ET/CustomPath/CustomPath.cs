/*
 * Declares an empty public class with no members, fields or behaviour.
 */
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using MtEntity;

namespace MtNxHelper.ET.CustomPath
{
    public class CustomPath
    {
    }
}
