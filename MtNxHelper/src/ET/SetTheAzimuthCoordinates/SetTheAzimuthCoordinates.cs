/*
 * Declares an empty internal class for the azimuth coordinates command.
 */
using NXOpen;

namespace MtNxHelper.ET.SetTheAzimuthCoordinates
{
    class SetTheAzimuthCoordinates
    {
       
     }
}
