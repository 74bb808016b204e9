/*
 * Builds target temperature profiles with one value per sample index, up to
 * Constants.NoOfFieldSamples, out of straight-line segments: air cooling before the quench start,
 * water cooling at a given rate, then slower air cooling. A position and a time are used
 * interchangeably, so rates are degrees per sample index. generate_cooling_strategies tries the
 * allowed start positions and keeps the first whose water stretch ends within total_distance.
 * generate_two_stage_cooling_with_air adds a hold stage and a second water stage and scans forward
 * only. Both return start 0 and an all-zero profile when no start position fits.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.FlowsCorrection;
public static class Curve_Creat
{
    public static (float start_pos, float[] temperatures) generate_cooling_strategies(
            float T_initial,
            float T_target,
            float cooling_rate,
            float total_distance,
            float[] allowed_start_positions,
            float air_cooling_rate,
            CoolingStrategies strategy_choice)
    {
        // Helper function to compute temperatures
        (bool isValid, float start_pos, float[] temperatures) computeTemperatures(float start_pos)
        {
            // Start positions that are zero or negative are rejected, so a zero entry in
            // allowed_start_positions is skipped.
            if (start_pos <= 0)
                return (false, 0, null);

            float temp_at_start = T_initial - air_cooling_rate * start_pos;
            // Length of the water stretch in indices. For example, 800 at the start, a target of
            // 600 and a rate of 20 give 10.
            float time_to_target = (temp_at_start - T_target) / cooling_rate;
            // Shortens the water stretch in proportion to the distance still left to
            // Constants.DistanceToCT. For example, 40 left, a rate of 20 and an air rate of 1 give
            // 40 / 20 * 0.7 * 1 = 1.4 indices removed.
            float air_cooling_time = (float)((Constants.DistanceToCT - start_pos - time_to_target) / cooling_rate * 0.7 * air_cooling_rate);
            time_to_target -= air_cooling_time;

            float end_pos = start_pos + time_to_target;
            // A start whose shortened stretch runs past total_distance is rejected, and the caller
            // moves on to the next allowed position.
            if (end_pos > total_distance)
                return (false, 0, null);

            // After the shortening this is the temperature at the end of the water stretch, so it
            // lies above T_target whenever air_cooling_time is positive.
            float quench_exit_temp = temp_at_start - time_to_target * cooling_rate;
            var temps = new float[Constants.NoOfFieldSamples];

            for (int i = 0; i < Constants.NoOfFieldSamples; i++)
            {
                // The integer index is compared with float boundaries, so an index that equals
                // start_pos or end_pos falls in the water segment.
                if (i < start_pos)
                {
                    temps[i] = T_initial - air_cooling_rate * i; // Air cooling
                }
                else if (start_pos <= i && i <= end_pos)
                {
                    temps[i] = temp_at_start - cooling_rate * (i - start_pos); // Water cooling
                }
                else
                {
                    // Past the water stretch the profile keeps falling from the exit temperature
                    // at 0.7 of the air rate.
                    temps[i] = (float)(quench_exit_temp - 0.7 * air_cooling_rate * (i - end_pos)); // Air cooling
                }
            }

            return (true, start_pos, temps);
        }

        // Both branches use the same validity test. Fast returns the earliest allowed start that
        // fits, and any other strategy returns the latest one that fits.
        if (strategy_choice == CoolingStrategies.Fast)
        {
            foreach (float start_pos in allowed_start_positions)
            {
                var result = computeTemperatures(start_pos);
                if (result.isValid)
                {
                    return (result.start_pos, result.temperatures);
                }
            }
        }
        else // LateStart
        {
            for (int i = allowed_start_positions.Length - 1; i >= 0; i--)
            {
                float start_pos = allowed_start_positions[i];

                var result = computeTemperatures(start_pos);
                if (result.isValid)
                {
                    return (result.start_pos, result.temperatures);
                }
            }
        }

        // Used when no allowed start fits. The caller gets start 0 and an all-zero profile, not an
        // error.
        return (0, new float[Constants.NoOfFieldSamples]);
    }

    public static (float start_pos, float[] temperatures, float end_pos, float isotherm_pos, float second_wetting_position)
        generate_two_stage_cooling_with_air(
            float T_initial,
            float T_mid,
            float T_final,
            float cooling_rate_1,
            float cooling_rate_2,
            float total_distance,
            float[] allowed_start_positions,
            float air_cooling_rate,
            float hold_distance)
    {
        foreach (float start_pos in allowed_start_positions)
        {
            // Only an exact zero is skipped here. A negative start is still evaluated.
            if (start_pos != 0) // Skip the zero start position
            {
                // Stage 1: Initial air cooling
                float T_after_air = T_initial - air_cooling_rate * start_pos;

                // Stage 2: Water cooling to T_mid
                float t_mid = (T_after_air - T_mid) / cooling_rate_1;
                // End of the first water stage, where the hold at T_mid begins.
                float end_pos_1 = start_pos + t_mid;

                // Hold stage at T_mid
                float hold_end_pos = end_pos_1 + hold_distance;

                // Stage 3: Cooling to T_final
                float temp_at_hold_end = (float)(T_mid - 0.9 * air_cooling_rate * hold_distance);
                // During the hold the temperature drops at 0.9 of the air rate, so the second
                // water stage starts below T_mid.
                float t_final = (temp_at_hold_end - T_final) / cooling_rate_2;
                // This subtraction shortens the second water stretch.
                float second_air_cooling_time = (float)((Constants.DistanceToCT - start_pos - t_mid - hold_distance - t_final) / cooling_rate_2 * 0.8 * air_cooling_rate);
                // For example, 30 indices left to Constants.DistanceToCT, cooling_rate_2 of 10 and
                // an air rate of 1 remove 30 / 10 * 0.8 = 2.4 indices.
                t_final -= second_air_cooling_time;
                float end_pos_2 = hold_end_pos + t_final;

                // getting temp in actual wetting point
                float T_after_third_cooling = temp_at_hold_end - t_final * cooling_rate_2;

                // Only the end of the second water stage is checked against total_distance. No
                // other stage boundary is tested.
                if (end_pos_2 <= total_distance)
                {

                    var temps = new float[Constants.NoOfFieldSamples];

                    // Generate the temperature values for the 68 points
                    for (int i = 0; i < Constants.NoOfFieldSamples; i++)
                    {
                        if (i < start_pos)
                        {
                            // The first three segments are half-open at their upper end, while the
                            // second water segment also includes an index that equals end_pos_2.
                            temps[i] = T_initial - air_cooling_rate * i;
                        }
                        else if (start_pos <= i && i < end_pos_1)
                        {
                            temps[i] = T_after_air - cooling_rate_1 * (i - start_pos);
                        }
                        else if (end_pos_1 <= i && i < hold_end_pos)
                        {
                            temps[i] = (float)(T_mid - 0.9 * air_cooling_rate * (i - end_pos_1));
                        }
                        else if (hold_end_pos <= i && i <= end_pos_2)
                        {
                            temps[i] = temp_at_hold_end - cooling_rate_2 * (i - hold_end_pos);
                        }
                        else
                        {
                            temps[i] = (float)(T_after_third_cooling - 0.8 * air_cooling_rate * (i - end_pos_2));
                        }
                    }

                    // The tuple order is start, profile, end of the second water stage, end of the
                    // hold, then end of the first water stage.
                    return (start_pos, temps, end_pos_2, hold_end_pos, end_pos_1);
                }
            }
        }


        // When no start fits, all three positions come back as 0 together with an all-zero
        // profile.
        return (0, new float[Constants.NoOfFieldSamples], 0, 0, 0);
    }

}
