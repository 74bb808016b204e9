/*
 * Computes water flow settings for the cooling heads from a target cooling curve. CalcFlows drives
 * the work. On its first call it builds a target temperature profile with CurveCreate, seeds flows
 * from the flow prediction model, corrects them with FlowsCorrection and, for isothermal
 * quenching, picks the valve split and an adjusted intermediate temperature. Every call then
 * rebuilds the target curve and lets FlowOptimizer refine the previous flows against it.
 * Temperatures for a flow set come from GetTempraturesFromFlows, which the optimizer also calls
 * back through a closure over the current speed. Flows, intermediate temperature and last curve
 * persist between calls on one instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

using Calculations;

using Valrolor.Log;
using Valrolor.Cyvelin.Calculation;
using Valrolor.Cyvelin.Calculations;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.Predictions;

using static Valrolor.Cyvelin.Calculations.CalcLoc;
using static Valrolor.Cyvelin.Calculations.Make_Temps;
using static Valrolor.Cyvelin.DataLayer.Models.Constants;
using static Valrolor.Cyvelin.Calculation.Calculate_air_cooling_rate;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
	public class Calcper
	{
		/// <summary>
		/// Built once in the constructor, so the head status and strategies it holds are those
		/// present at construction.
		/// </summary>
		private FlowOptimizer Optimizer;

		private readonly FlowsCorrection.FlowsCorrection FlowsCorrect = new();
		
		private MillSetup _millSetup;
		/// <summary>
		/// CurveCreate may overwrite its two cooling rates during isothermal retries.
		/// </summary>
		private CalcperArgs _calcperArgs;
		/// <summary>
		/// Snapshot of only the two starting cooling rates, so retries scale from the originals
		/// instead of compounding.
		/// </summary>
		private CalcperArgs InitialCalcperArgs;

		/// <summary>
		/// Set by CalcFlows before each optimization; the optimizer callback reads Speed.Value, so
		/// it must be set before Optimize runs.
		/// </summary>
		private float? Speed;
		/// <summary>
		/// Null until the first CalcFlows call; afterwards it is the optimizer seed and the result
		/// returned when no target curve can be built.
		/// </summary>
		private float[] PreviusFlows;
		/// <summary>
		/// Intermediate temperature passed to CurveCreate; set on the first CalcFlows call and
		/// possibly re-derived on later ones.
		/// </summary>
		private float? PrevIT;
		/// <summary>
		/// Last isothermal curve; once set, later curves limit speed by the cooling-rate-2 span and
		/// no longer raise the rates on failure.
		/// </summary>
		private CurveCreateValue? PrevCurveCreateValue;

		public Calcper(MillSetup millSetup, CalcperArgs calcperArgs)
		{
			_millSetup = millSetup;
			_calcperArgs = calcperArgs;
			InitialCalcperArgs = new CalcperArgs()
			{
				CoolingRate1 = calcperArgs.CoolingRate1,
				CoolingRate2 = calcperArgs.CoolingRate2,
			};
			InitOptimizer();
		}

		/// <summary>
		/// Loads grades first, builds both engine sets in parallel, then runs a sample setup
		/// through CalcFlows twice: the first call takes the seeding path plus the optimizer, the
		/// second only the repeat path.
		/// </summary>
		public static async Task MakeEngines()
		{
			var stopwatch = new Stopwatch();
			
			Prediction.GetGrades();

			if (Logger.LogOnConsole)
			{
				Console.Write("Make prediction engines ...");
			}
			stopwatch.Start();
			Task t1 = Task.Run(() => TemperaturePredictionEngines.MakeEngines());		
			Task t2 = Task.Run(() => FlowPredictionEngines.MakeEngines());
			await Task.WhenAll(t1, t2);
			stopwatch.Stop();
			if (Logger.LogOnConsole)
			{
				Console.WriteLine($" -> Elapsed: {stopwatch.ElapsedMilliseconds:N0} ms");
			}
			Logger.LogBase($"Making Prediction Engines: {stopwatch.ElapsedMilliseconds:N0} ms");

			if (Logger.LogOnConsole)
			{
				Console.Write("Initialing models ...");
			}
			stopwatch.Restart();
			var millsetup = new MillSetup()
			{
				DesiredSpeed = 9.5f,
				Thickness = 2.0f,
				DesiredFT = 870,
				HeadStatus = Enumerable.Repeat((short)1, numFlow).ToArray(),
				SteelGrade = 3095,
			};
			var calcargs = new MakeFlowsArgs()
			{
				CT = 630,
				FT = 870,
				CurrentSpeed = 9,
			};
			// InitialSpeed scales cooling rate 1 and the isothermal hold distance in CurveCreate,
			// so it has to be set.
			calcargs.InitialSpeed = calcargs.CurrentSpeed;
			var calcFlowargs = new CalcperArgs()
			{
				CoolingRate1 = 90,
				CoolingRate2 = 80,
				InIsothermalSeconds = 0.5f,
				IsothermalTempratureDesired = 750,
				QuenchingStrategy = QuenchingStrategies.Continuous,
				CoolingStrategy = CoolingStrategies.Late,
				CTDesired = calcargs.CT,
			};
			// CalcFlowsByMillSetup reads FlowBounds[0], so the bounds must be filled before the
			// first CalcFlows.
			calcFlowargs.FillFlowBound(new FlowBounds(50, 85));

			Calcper calcper = new(millsetup, calcFlowargs);
			calcper.CalcFlows(calcargs);
			calcper.CalcFlows(calcargs);
			stopwatch.Stop();
			if (Logger.LogOnConsole)
			{
				Console.WriteLine($" -> Elapsed: {stopwatch.ElapsedMilliseconds:N0} ms");
				Console.WriteLine("==========================================");
			}
			Logger.LogBase($"Initialing models: {stopwatch.ElapsedMilliseconds:N0} ms");
		}

		/// <summary>
		/// Predicts temperatures with every flow at zero and returns the mean drop per step over
		/// the first five points; 880 at point 0 and 860 at point 4 give 4.
		/// </summary>
		public static float CalculateAirRate(float thickness, uint grade, float speed)
		{
			float[] zeroFlows = new float[numFlow];
			float[] temps = GetTempraturesFromFlows(null, thickness, zeroFlows, grade, speed, false, true).Tempratures;
			return (temps[0] - temps[4]) / 5;
		}

		/// <summary>
		/// Builds the target temperature profile and cooling start positions from FT, CT and IT;
		/// returns null only when every isothermal attempt fails.
		/// </summary>
		public CurveCreateValue? CurveCreate(MakeFlowsArgs plant, float IT)
		{
			int trynum = 1;
			CurveCreateValue curveCreateValue = new();

			uint steelgrade = _millSetup.SteelGrade;
			float thick = _millSetup.Thickness;
			// Cloned so zeroing heads 16 to 18 for curve planning leaves the mill setup untouched;
			// at least 19 heads are needed.
			short[] headstatus = (short[])_millSetup.HeadStatus.Clone();

			for (int j = 18; j >= 16; j--)
			{
				headstatus[j] = 0;
			}

			float speed = plant.CurrentSpeed;

			float air_rate = CalculateAirRate(thick, steelgrade, speed);
			curveCreateValue.AirCoolingRate = air_rate;

			float FT = plant.FT;

			// Allowed variable
			float[] allowedStartPositions = new float[numFlow];

			for (int i = 0; i < numFlow; i++)
			{
				// Closed heads get start position 0, which the first/last searches below skip.
				allowedStartPositions[i] = headstatus[i] * allowed_start_positions[i];
			}

			int distance3 = Constants.distance3[Array.FindLastIndex(headstatus, x => x != 0)];

			// FirstOrDefault and LastOrDefault give 0 when no head is open.
			float first_astrt = allowedStartPositions.FirstOrDefault(x => x > 0);

			float last_astrt = allowedStartPositions.LastOrDefault(x => x > 0);

			if (_calcperArgs.QuenchingStrategy == QuenchingStrategies.Continuous)
			{
				// First curve_create

				float k = _calcperArgs.CoolingRate1 * (last_astrt - first_astrt) / (FT - plant.CT);
				// k is the speed at which the available span still reaches the demanded rate;
				// speed 9 with k*MaxSpeedCoeficient 8 gives speedChange 8, and the log shows 90
				// rising to 90*9/8 = 101.25.
				float speedChange = System.Math.Min(speed, k*MaxSpeedCoeficient);
				if (speedChange != speed)
				{
					Logger.ShowError($"UNDER COOLING RATE : {_calcperArgs.CoolingRate1:N1} -> {_calcperArgs.CoolingRate1 * speed / speedChange:N1}");
				}

				(curveCreateValue.CoolingStartPositions, curveCreateValue.TempratureProfile) = Curve_Creat.generate_cooling_strategies(FT, plant.CT, _calcperArgs.CoolingRate1 / speedChange, distance3, allowedStartPositions, air_rate, _calcperArgs.CoolingStrategy);
			}
			else
			{
				// At most 29 attempts are made. A zero first profile point marks a failed curve.
				// In Continuous cooling trynum stays 1, so the check at the end never returns null there.
				while (trynum < 30)
				{					
					// Without a previous curve the current speed is used without limit.
					float speedChange = speed;
					if (PrevCurveCreateValue != null)
					{
						// Span runs from the previous hold end to the last open head, over the
						// drop from IT to CT.
						float k = _calcperArgs.CoolingRate2 * (last_astrt - PrevCurveCreateValue.Value.HoldEndPosition) / (IT - plant.CT);
						speedChange = System.Math.Min(speed, k*MaxSpeedCoeficient);
						if (speedChange != speed)
						{
							Logger.ShowError($"UNDER COOLING RATE : {_calcperArgs.CoolingRate2:N1} -> {_calcperArgs.CoolingRate2 * speed / speedChange:N1}");
						}
					}
					(curveCreateValue.CoolingStartPositions, curveCreateValue.TempratureProfile, curveCreateValue.EndPosition, curveCreateValue.HoldEndPosition, curveCreateValue.HoldFirstPosition) = Curve_Creat.generate_two_stage_cooling_with_air(FT, IT, plant.CT, _calcperArgs.CoolingRate1 / plant.InitialSpeed, _calcperArgs.CoolingRate2 / speedChange, distance3, allowedStartPositions, air_rate, _calcperArgs.InIsothermalSeconds * plant.InitialSpeed);
					if (curveCreateValue.TempratureProfile[0] != 0)
					{
						break;
					}
					// Only before any curve exists are both rates raised, by 10 percent per failed
					// try from the initial values: try 1 gives 1.1x, try 3 gives 1.3x, and the
					// raised values stay in _calcperArgs.
					if (PrevCurveCreateValue == null)
					{
						_calcperArgs.CoolingRate1 = InitialCalcperArgs.CoolingRate1 * (1 + trynum * 0.1f);
						_calcperArgs.CoolingRate2 = InitialCalcperArgs.CoolingRate2 * (1 + trynum * 0.1f);
					}
					trynum++;
				}
				// Stored even when every attempt failed, which moves later calls into the
				// speed-limited branch.
				PrevCurveCreateValue = curveCreateValue;
			}
			if (trynum == 30)
				return null;
			return curveCreateValue;
		}

		/// <summary>
		/// Predicts a flow per head from features made of the target profile; only the first 16
		/// heads get one, the rest stay 0.
		/// </summary>
		public static float[] MakeInitialFlows(float[] profile, uint grade, float thickness, FlowBounds bounds, short[] headStatus)
		{
			float[,] flowInputs = Make_Temperature(profile, thickness);
			float[] initialFlows = new float[numFlow];
			for (int j = 0; j < numFlow; j++)
			{
				if (j < 16)
				{
					initialFlows[j] = Prediction.FlowsPrediction(flowInputs, headStatus, grade, j, bounds);
				}
			}
			return initialFlows;
		}

		/// <summary>
		/// Predicts the strip profile for a flow set, then corrects it for air cooling and for the
		/// gap between the grade's nominal speed and the real speed.
		/// </summary>
		public static TempratureProfile GetTempraturesFromFlows(float[] desieredTempratureProfile, float thickness, float[] flows, uint grade, float realSpeed, bool changeDesiredProfile, bool usePercentFlows, int bagIndex = 0)
		{
			var calcedFlows = new float[flows.Length];
			for (int i = 0; i < flows.Length; i++)
			{
				// Flows not in percent are halved, matching the doubling applied at the end of
				// CalcFlowsByMillSetup.
				if (usePercentFlows)
				{
					calcedFlows[i] = flows[i];
				}
				else
				{
					calcedFlows[i] = flows[i] / 2f;
				}
			}
			var input_predflow_cal = Getting_Curve_Inputs.Get_Curve_Inputs(thickness, calcedFlows);
			float[] predictedProfile = Prediction.TemperaturesPrediction(input_predflow_cal, grade, bagIndex);

			// Shifts the caller's desired profile in place by the first-point error, so the target
			// starts where the prediction starts.
			if (changeDesiredProfile && desieredTempratureProfile != null)
			{
				float diff = CalculateError.CalcError(desieredTempratureProfile[0], predictedProfile[0]);
				for (int i = 0; i < NoOfFieldSamples; i++)
				{
					desieredTempratureProfile[i] -= diff;
				}
			}

			float[] profile_airrate = Valrolor.Cyvelin.Calculation.Calculate_air_cooling_rate.Calc_air_cooling_rate(predictedProfile);
			float changeSpeed = Prediction.CalcSpeed((float)Models.GradesHelper.GetSpeed(grade.ToString(), thickness), realSpeed);
			GetMiddleSpeedChangeAllPoints(profile_airrate, flows, changeSpeed);

			// Otherwise the prediction is shifted onto the target's first point and the target is
			// left untouched; the optimizer uses this path.
			if (!changeDesiredProfile && desieredTempratureProfile != null)
			{
				float diff = CalculateError.CalcError(desieredTempratureProfile[0], profile_airrate[0]);
				for (int i = 0; i < NoOfFieldSamples; i++)
				{
					profile_airrate[i] += diff;
				}
			}

			return new TempratureProfile()
			{
				Tempratures = profile_airrate,
				ChangeSpeed = changeSpeed,
			};
		}

		/// <summary>
		/// Seeds flows with no history: curve, model prediction, one prediction pass, then
		/// FlowsCorrection; PrevIT must be set, and a failed curve yields all-zero flows with null.
		/// </summary>
		private (float[] flows_pcnt, CurveCreateValue? curveCreateValue) CalcFlowsByMillSetup(MakeFlowsArgs plant)
		{
			FlowCorrectionArgs flowcorrecion_args = new();

			short[] headStatus = new short[numFlow];

			{
				// Only the first 16 heads are copied; the rest stay closed.
				int nh = 16;
				for (int i = 0; i < nh; i++)
				{
					headStatus[i] = _millSetup.HeadStatus[i];
				}
			}

			uint steelgrade = _millSetup.SteelGrade;
			float thick = _millSetup.Thickness;

			float speed = plant.CurrentSpeed;

			Positions position = new();

			var curveCreateValue = CurveCreate(plant, PrevIT.Value);
			if (curveCreateValue == null)
			{
				return (new float[numFlow], null);
			}

			if (_calcperArgs.QuenchingStrategy == QuenchingStrategies.Continuous) 
			{
				// Hold end is one past the rounded cooling start; 12.4 gives 13.
				position.Hold_End_Pos = (int)(System.Math.Round(curveCreateValue.Value.CoolingStartPositions) + 1);
				flowcorrecion_args.FirstC = true;
				flowcorrecion_args.Flag = true;
				flowcorrecion_args.SecC = false;
				flowcorrecion_args.Flag2 = false;

				flowcorrecion_args.FlagC2CFast = (_calcperArgs.CoolingStrategy == CoolingStrategies.Fast);
				flowcorrecion_args.FlagC2CLate = (_calcperArgs.CoolingStrategy == CoolingStrategies.Late);


				flowcorrecion_args.FlagC2Iso = false;
				flowcorrecion_args.Isotermal = false;
				flowcorrecion_args.IsContinues = true;
			} 
			else if (_calcperArgs.QuenchingStrategy == QuenchingStrategies.Isothermal) 
			{
				position.End_Pos = (int)(System.Math.Round(curveCreateValue.Value.EndPosition) + 1);
				position.Hold_End_Pos = (int)System.Math.Round(curveCreateValue.Value.HoldEndPosition);
				position.Hold_First_Pos = (float)System.Math.Round(curveCreateValue.Value.HoldFirstPosition);
				
				// close isothermic cooling strategies;
				for (int j = 0; j < numFlow; j++)
				{
					// Heads strictly between the hold start and end heads are closed so no water
					// is applied in the hold zone.
					if (j > FindLoc(position.Hold_First_Pos) && j < FindLoc(position.Hold_End_Pos))
					{
						headStatus[j] = 0;
					}
				}

				flowcorrecion_args.FirstC = true;
				flowcorrecion_args.Flag = true;
				flowcorrecion_args.SecC = false;
				flowcorrecion_args.Flag2 = false;

				flowcorrecion_args.FlagC2CFast = false;
				flowcorrecion_args.FlagC2CLate = false;
				flowcorrecion_args.FlagC2Iso = true;

				flowcorrecion_args.Isotermal = true;
				flowcorrecion_args.IsContinues = true;
			}

			float[] flows_pcnt = MakeInitialFlows(curveCreateValue.Value.TempratureProfile, steelgrade, thick, _calcperArgs.FlowBounds[0], headStatus);

			// changeDesiredProfile is true, so the curve's profile array is shifted here, and the
			// shifted target is what Correction receives next.
			TempratureProfile profile = GetTempraturesFromFlows(curveCreateValue.Value.TempratureProfile, thick, flows_pcnt, steelgrade, speed, true, true);

			FlowBounds lowerbound = new(_calcperArgs.FlowBounds[0].LowerPercent, _calcperArgs.FlowBounds[0].UpperPercent);
			
			// Corrected flows are doubled and multiplied by head status, so closed heads come out
			// as 0.
			float[] calcflows = FlowsCorrect.Correction(profile.Tempratures, curveCreateValue.Value.TempratureProfile, headStatus, flows_pcnt, thick, profile.ChangeSpeed, steelgrade, flowcorrecion_args, lowerbound, position).Select((x, i) => x * 2 * headStatus[i]).ToArray();

			return (calcflows, curveCreateValue);
		}

		private void InitOptimizer()
		{
			// Only status 1 counts as an active head.
			bool[] isActivatedHeads = _millSetup.HeadStatus.Select(x => x == 1).ToArray();
			// The callback passes non-percent flows, so GetTempraturesFromFlows halves them and
			// shifts the prediction onto the target's first point.
			Optimizer = new FlowOptimizer((flow, targetTemps, bagIndex) => GetTempraturesFromFlows(targetTemps, _millSetup.Thickness, flow, _millSetup.SteelGrade, Speed.Value, false, false, bagIndex).Tempratures, isActivatedHeads, _calcperArgs.CoolingStrategy, _calcperArgs.QuenchingStrategy, _calcperArgs.FlowBounds)
			{
				FlowStep = FlowOptimizationStepSize,
				FlowAdjustStep = FlowOptimizationStepsCount,
			};
		}

		/// <summary>
		/// Among active heads in order, finds the first run of zero flows after the first positive
		/// flow and returns its first and last head indices; active flows 0,5,0,0,3 give (2,3),
		/// 5,0,3 gives null, 5,0,0 give (1,2), and all zeros give null.
		/// </summary>
		private (int, int)? FindZeroGap(float[] flow)
		{
			var headStatus = _millSetup.HeadStatus;
			int headCount = flow.Length;
			var flows = new List<(int, float)>();
			for (int i = 0; i < headCount; i++)
			{
				if (headStatus[i] == 1)
				{
					flows.Add((i, flow[i]));
				}
			}

			int firstNonZero = 0;
			for (; firstNonZero < flows.Count; firstNonZero++)
			{
				if (flows[firstNonZero].Item2 > 0)
				{
					break;
				}
			}
			int firstZero = firstNonZero;
			for (; firstZero < flows.Count; firstZero++)
			{
				if (flows[firstZero].Item2 == 0)
				{
					break;
				}
			}
			int lastZero = firstZero;
			for (; lastZero < flows.Count; lastZero++)
			{
				if (flows[lastZero].Item2 != 0)
				{
					break;
				}
			}
			// Steps back from the first nonzero after the run to the run's last zero.
			lastZero--;

			if (firstZero < lastZero && lastZero >= 0)
			{
				return (flows[firstZero].Item1, flows[lastZero].Item1);
			}

			return null;
		}

		public float[] CalcFlows(MakeFlowsArgs plant, bool reCalcIT = false, double trimmingSumFlows = 0)
		{
			// The adaptation offset is added to the passed object's CT on every call.
			plant.CT += Valrolor.Cyvelin.Calculations.Adaptation.AdaptationData.CTAdaptation;
			CurveCreateValue? curveCreateValue;
			float[] result;
			if (PreviusFlows == null)
			{
				// The first IT is the desired value; CurveCreate runs here and again below, so on
				// the first isothermal call the second curve already has a previous one.
				PrevIT = _calcperArgs.IsothermalTempratureDesired;
				var (firstFlows, firstCurveCreateValue) = CalcFlowsByMillSetup(plant);			
				PreviusFlows = firstFlows;
				// A failed first curve leaves no hold zone to split the valves at.
				if (_calcperArgs.QuenchingStrategy == QuenchingStrategies.Isothermal && firstCurveCreateValue != null)
				{
					curveCreateValue = firstCurveCreateValue;
					var zero = FindZeroGap(PreviusFlows);
					if (zero == null)
					{
						// With no zero run, the split comes from the heads at the rounded hold
						// start (plus one) and hold end; a negative shut-off count falls back to 6
						// and 8.
						Optimizer.CurrentThermalValveIndices = new IsoThermalValveIndices(FindLoc(MathF.Round(curveCreateValue.Value.HoldFirstPosition))+1, FindLoc(MathF.Round(curveCreateValue.Value.HoldEndPosition)));
						if (Optimizer.CurrentThermalValveIndices.ShutoffShowersCount < 0)
						{
							Optimizer.CurrentThermalValveIndices = new IsoThermalValveIndices(6, 8);
						}
					}
					else
					{
						// Zone ends one past the last zero head.
						Optimizer.CurrentThermalValveIndices = new IsoThermalValveIndices(zero.Value.Item1, zero.Value.Item2 + 1);
					}
					ReportInputs.IsothermalFirstZoneLastValve = Optimizer.CurrentThermalValveIndices.FirstZoneLastValve;
					ReportInputs.IsothermalSecondZoneFirstIndex = Optimizer.CurrentThermalValveIndices.SecondZoneFirstIndex;

					float shutOffFlowRate = 0;
					for (int i = 0; i < Optimizer.CurrentThermalValveIndices.FirstZoneLastValve; i++)
					{
						shutOffFlowRate += PreviusFlows[i];
					}

					// IT is offset by the CT adaptation in proportion to the first-zone share of
					// total flow; desired 750, adaptation 10 and share 0.6 give 756.
					PrevIT = _calcperArgs.IsothermalTempratureDesired + Valrolor.Cyvelin.Calculations.Adaptation.AdaptationData.CTAdaptation * (shutOffFlowRate / PreviusFlows.Sum()); //IT2                    
				}
			}
			else if (_calcperArgs.QuenchingStrategy == QuenchingStrategies.Isothermal && reCalcIT == true)
			{
				float shutOffFlowRate = 0;
				for (int i = 0; i < Optimizer.CurrentThermalValveIndices.FirstZoneLastValve; i++)
				{
					shutOffFlowRate += PreviusFlows[i];
				}

				float total_flowrate = PreviusFlows.Sum() + (float)trimmingSumFlows;

				// Here the offset is the CT deviation from desired, with trimming flows added to
				// the total; CT 640, desired 630 and share 0.5 give 755.
				PrevIT = _calcperArgs.IsothermalTempratureDesired + (plant.CT - _calcperArgs.CTDesired) * (shutOffFlowRate / total_flowrate);
			}

			Speed = plant.CurrentSpeed;
			curveCreateValue = CurveCreate(plant, PrevIT.Value);
			if (curveCreateValue == null)
			{
				// Keeps the last flows unchanged when no curve can be built.
				return PreviusFlows;
			}
			result = Optimizer.Optimize(PreviusFlows, curveCreateValue.Value.TempratureProfile);
			// Cloned so later changes to the returned array do not alter the next seed.
			PreviusFlows = (float[])result.Clone();
			return result;
		}
	}
}
