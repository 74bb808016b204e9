/*
 * Maps a distance to the first flow zone whose distance3 exceeds it; distances beyond every zone
 * also return 0.
 */
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Calculations;

public static class CalcLoc
{
    public static int FindLoc(float X)
    {
        for (int i = 0; i < Constants.numFlow; i++)
        {
            if (X < Constants.distance3[i])
            {
                return i;
            }
        }

        return 0;
    }
}
