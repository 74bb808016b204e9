/*
 * Turns a temperature profile into 19 rows, each holding three neighbouring samples followed by
 * the thickness. The rows start at the same indices as the first 19 thresholds in
 * Get_Curve_Inputs.
 */
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Calculations
{
    public static class Make_Temps
    {
        public static float[,] Make_Temperature(float[] temperature_profiles, float thickness)
        {
            // Only the first 52 samples are copied, so both temperature_profiles and
            // NoOfFieldSamples must reach 52; the remaining entries stay zero and are never read.
            float[] bigTemp = new float[Constants.NoOfFieldSamples];
            for (int i = 0; i < 52; i++)
            {
                bigTemp[i] = temperature_profiles[i];
            }

            // Some rows share an end sample with the next (8, 13, 15, 17, 22, 24, 29, 31, 33, 38,
            // 40, 46), others skip ahead; samples 0 to 5 and 43 are never used.
            return new float[,]
            {
                { bigTemp[6], bigTemp[7], bigTemp[8], thickness },
                { bigTemp[8], bigTemp[9] , bigTemp[10], thickness },
                { bigTemp[11], bigTemp[12] , bigTemp[13], thickness },
                { bigTemp[13], bigTemp[14] , bigTemp[15], thickness },
                { bigTemp[15], bigTemp[16] , bigTemp[17], thickness },
                { bigTemp[17], bigTemp[18] , bigTemp[19], thickness },
                { bigTemp[20], bigTemp[21] , bigTemp[22], thickness },
                { bigTemp[22], bigTemp[23] , bigTemp[24], thickness },
                { bigTemp[24], bigTemp[25] , bigTemp[26], thickness },
                { bigTemp[27], bigTemp[28] , bigTemp[29], thickness },
                { bigTemp[29], bigTemp[30] , bigTemp[31], thickness },
                { bigTemp[31], bigTemp[32] , bigTemp[33], thickness },
                { bigTemp[33], bigTemp[34] , bigTemp[35], thickness },
                { bigTemp[36] , bigTemp[37], bigTemp[38], thickness },
                { bigTemp[38] , bigTemp[39] , bigTemp[40], thickness },
                { bigTemp[40], bigTemp[41] , bigTemp[42], thickness },
                { bigTemp[44] , bigTemp[45] , bigTemp[46], thickness },
                { bigTemp[46], bigTemp[47], bigTemp[48], thickness },
                { bigTemp[49] , bigTemp[50], bigTemp[51], thickness },
            };

        }
    }
}
