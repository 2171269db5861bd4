/*
 * Declares a class with no members, so it holds no data or behavior.
 */
using NXOpen;
using NXOpen.UF;
using System.Runtime.CompilerServices;

namespace MtNxHelper.CAM
{
    public class CreateToolData
    {

    }
}
