/*
 * Connects to a DAMS telegram server, subscribes to level 1 to level 2 telegrams, and forwards
 * their contents through Packet.GlobalSocket.Packet, while the Send methods write level 2 to level
 * 1 telegrams back through the same DAMS connection. The receive handlers share instance state:
 * plant status, current piece id and speed, the last active mill stand, and a list of cooling
 * samples. Start rolling or start cooling sets the piece id, cooling samples are recorded once a
 * start cooling has created the list, and stop cooling sends that list and clears the piece id.
 * Every handler is marked Synchronized, so each call locks the instance and handlers run one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valrolor.Cyvelin.DamsConnection.MessageSender.CommunicationSystem;
using Valrolor.Cyvelin.DamsConnection.Models.Messages;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.SendMessage.Log;
using System.IO;
using System.Runtime.CompilerServices;

namespace Valrolor.Cyvelin.SendMessage
{
    public class MessageInterface
    {
        /// <summary>
        /// Created with the object, but Connect must succeed before Subscribe or Write are used on
        /// it.
        /// </summary>
        private readonly DAMSInterface Dams = new DAMSInterface();
        /// <summary>
        /// Resolved against the application base directory; if the file is missing it is created
        /// holding Localhost.
        /// </summary>
        private const string AddressFileName = "address.txt";
        private const string Localhost = "127.0.0.1";


        /// <summary>
        /// Whether the previous mill sample reported metal in the last stand, kept to detect the
        /// moment the metal leaves it.
        /// </summary>
        private bool PrevLastMillStand;
        /// <summary>
        /// Index into the mill sample Speed array; starts at 6 and is recomputed by each accepted
        /// mill setup.
        /// </summary>
        private int LastActiveMillStand = 6;
        /// <summary>
        /// Loop bound in ApplyFlowFilters, so flow arrays shorter than 19 entries throw
        /// IndexOutOfRangeException there.
        /// </summary>
        private const int NoOfFlows = 19;
        /// <summary>
        /// OperativeMode1 value in a cooling sample that marks level 2 cooling as active.
        /// </summary>
        private const short CoolingL2IsActiveOperativeMode = 0;

        /// <summary>
        /// Cleared at start cooling and set by any later sample in active mode, so one such sample
        /// keeps it true until the next start cooling.
        /// </summary>
        private bool IsCoolingLevel2IsActive;
        /// <summary>
        /// Null until the first plant status arrives; mill setups are ignored while it is null.
        /// </summary>
        private S_L1L2_PLANT_STATUS? PlantStatus;
        /// <summary>
        /// Cleared by DisposeFilters; while null, every cooling sample is treated as belonging to
        /// another piece.
        /// </summary>
        private uint? CurrentPieceId;
        /// <summary>
        /// Set by start cooling and mill setup, and substituted for the speed of cooling samples
        /// whose piece id does not match.
        /// </summary>
        private float CurrrentSpeed;
        /// <summary>
        /// Null until the first start cooling, which replaces it with a new list; stop cooling does
        /// not reset it.
        /// </summary>
        List<StopCoolingData> MeasuredFlow;
        public void Connect(string[] args)
        {
            string address = null;
            if (args.Length > 0 && args[0].Contains("."))
                address = args[0];

            else
            {
                try
                {
                    var path = AppDomain.CurrentDomain.BaseDirectory + AddressFileName;

                    if (File.Exists(path))
                        address = File.ReadAllText(path);
                    else
                    {
                        File.WriteAllText(path, Localhost);
                        address = Localhost;
                    }
                }
                catch
                {
                    // Address stays null here, so the connect step is skipped and "Can not found
                    // address" is logged.
                    Logger.Send("Error in reading address file");
                }
            }

            if (!string.IsNullOrEmpty(address))
            {
                try
                {
                    // Subscriptions are made only after a successful connect; on failure error.log
                    // is overwritten and the process exits with code 1.
                    Dams.Connect(address);
                    Logger.Send("Connected to Sever: " + address);
                    SubscribeTelegrams();
                }
                catch (Exception e)
                {
                    Logger.Send(e.Message);
                    Logger.Send("Server IP: " + address);
                    File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "error.log", "Unable to connect to Danieli sever (IP: " + address + ") - " + e.Message);
                    Environment.Exit(1);
                }
            }
            else
                Logger.Send("Can not found address");

        }

        public void Disconnect()
        {
            Dams.Disconnect();
            Logger.Send("Disconnected from Sever");
        }
        #region Subscribe

        void SubscribeTelegrams()
        {
            // Each subscription pairs a telegram name with its handler and the struct type it is
            // read into; the handler receives that struct boxed as result.
            Dams.Subscribe("VALROLOR", "L1L2_COOLING_SAMPLE", CoolingSampleReceived, typeof(S_L1L2CoolingSample));
            Dams.Subscribe("VALROLOR", "L1L2_START_COOLING", StartCoolingReceived, typeof(S_L1L2StartCooling));
            Dams.Subscribe("VALROLOR", "L1L2_STOP_COOLING", StopCoolingReceived, typeof(S_L1L2_Stop_Cooling));
            Dams.Subscribe("VALROLOR", "L2L1_MILL_SETUP", MillSetupReceived, typeof(S_L2L1_Mill_Setup));
            Dams.Subscribe("VALROLOR", "L1L2_MILL_SAMPLE", MillSampleRecieved, typeof(S_L1L2_MillSample));
            Dams.Subscribe("VALROLOR", "L1L2_PIECE_REMOVED", PieceRemovedReceived, typeof(S_L1L2_PIECE_REMOVED));
            Dams.Subscribe("VALROLOR", "L1L2_PLANT_STATUS", PlantStatusRecieved, typeof(S_L1L2_PLANT_STATUS));
            Dams.Subscribe("VALROLOR", "L1L2_START_ROLLING", StartRollingReceived, typeof(S_L1L2_START_ROLLING));
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void PlantStatusRecieved(object result, object header)
        {

            PlantStatus = ((S_L1L2_PLANT_STATUS)result);
            Logger.Send("Plant Status recieved");

        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void MillSampleRecieved(object result, object header)
        {
            var data = ((S_L1L2_MillSample)result);

            bool releasedMetal = false;


            var currentMetal = data.MetalInLastStand;


            // Falling edge: previous sample true and this one false gives releasedMetal true, once
            // per exit of the metal.
            if (currentMetal == false && PrevLastMillStand)
            {

                releasedMetal = true;
                Logger.Send("Release steel from stand recieved");
            }
            PrevLastMillStand = currentMetal;

            var millSample = new MillSample()
            {
                Speed = data.DcPinchrollSpeed > 0 ? data.DcPinchrollSpeed : data.Speed[LastActiveMillStand],
                HeadOffset = data.Offset[6],
                SheetIsReleasedFromLastMillingStand = releasedMetal
            };

            Packet.GlobalSocket.Packet.SendMillSample(millSample);
        }
        /// <summary>
        /// Copies the first 19 entries of each array through LimitFlow; the bottom side gets
        /// upperBound times lowerBoundCoef as its upper bound.
        /// </summary>
        void ApplyFlowFilters(
            short[] topFlow, short[] bottomFlow,
            double lowerBound, double upperBound, float lowerBoundCoef,
            out short[] topFlowOut, out short[] bottomFlowOut)
        {
            topFlowOut = new short[topFlow.Length];
            bottomFlowOut = new short[bottomFlow.Length];

            for (int i = 0; i < NoOfFlows; i++)
            {
                topFlowOut[i] = (short)LimitFlow(topFlow[i], lowerBound, upperBound);
                bottomFlowOut[i] = (short)LimitFlow(bottomFlow[i], lowerBound, upperBound * lowerBoundCoef);
            }
        }

        /// <summary>
        /// Deadband of plus or minus 5 percent around the stored value; e.g. prev 100, input 103
        /// returns 100, input 110 stores and returns 110. With prev 0 only an input of exactly 0 is
        /// held.
        /// </summary>
        double LimitInputs(ref double prevInput, double input)
        {
            var high = prevInput * 1.05;
            var low = prevInput * 0.95;
            if (input >= low && input <= high)
                return prevInput;
            prevInput = input;
            return input;
        }

        /// <summary>
        /// Only raises negative flows to 0; lowerBound and upperBound do not change the result.
        /// </summary>
        double LimitFlow(double flow, double lowerBound, double upperBound)
        {
            if (flow < 0)
            {

                flow = 0;
            }
            return flow;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void CoolingSampleReceived(object result, object header)
        {
            var data = ((S_L1L2CoolingSample)result);

            // uint.Parse throws on a non-numeric id, and the exception leaves the handler before
            // anything is sent.
            var recievedPieceId = uint.Parse(data.PieceId1);
            var temps = data.GetTemperatures();
            var headOffset = data.HeadOffset1;
            var speed = data.Speed1;


            // A null CurrentPieceId makes this comparison false, so the mismatch branch is taken.
            if (CurrentPieceId == recievedPieceId)
            {
                Logger.Send("CoolingSample recieved");
            }
            else
            {
                speed = CurrrentSpeed;
                Logger.Send("Wrong coolingSample recieved");
            }

            if (data.OperativeMode1 == CoolingL2IsActiveOperativeMode)
            {
                IsCoolingLevel2IsActive = true;
            }

            // Temperatures are forwarded even before any start cooling, because the list check
            // comes after.
            Packet.GlobalSocket.Packet.SendTemps_Offset(temps, headOffset, data.TailOffset1,
                            speed);

            if (MeasuredFlow == null)
                return;

            // Each flow value is cast to byte, keeping its low 8 bits, e.g. 300 becomes 44;
            // temps[0], [1] and [2] map to FT, MT and CT.
            MeasuredFlow.Add(new StopCoolingData
            {

                Flows = new MeasureFlows(){
                Top=data.TopHeadFlow.Select(x => (byte)x).ToArray(),
                Bottom=data.BotHeadFlow.Select(x => (byte)x).ToArray(),
                UnixMiliSecond = MeasureFlows.GetUnixMiliSecondNow(),
                FT = temps[0],
                MT = temps[1],
                CT = temps[2],
                Distance = headOffset,
                Speed = speed,
                 TailOffset = data.TailOffset1
                },
           
               
                WaterTemprature = data.LpLineTemperature,
                CTSelectedPyro = (byte)data.SelectedPyro[2]


            });



        }

        void InitFilters()
        {
        }

        void DisposeFilters()
        {

            // Later cooling samples count as mismatched until a new start rolling or start cooling
            // sets the id.
            CurrentPieceId = null;
        }


        [MethodImpl(MethodImplOptions.Synchronized)]
        void StartCoolingReceived(object result, object header)
        {
            var data = ((S_L1L2StartCooling)result);
            CurrentPieceId = uint.Parse(data.PieceId);
            CurrrentSpeed = data.Speed;
            Packet.GlobalSocket.Packet.SendStartCooling(CurrentPieceId.Value,
                CurrrentSpeed);


            Logger.Send("StartCooling recieved");
            // Each start cooling begins a fresh list; samples gathered before it are dropped.
            MeasuredFlow = new List<StopCoolingData>();


            // Reset here so the active flag reflects only samples from this cooling cycle.
            IsCoolingLevel2IsActive = false;
        }


        [MethodImpl(MethodImplOptions.Synchronized)]
        void StartRollingReceived(object result, object header)
        {
            var data = ((S_L1L2_START_ROLLING)result);
            // Sets only the piece id; the speed and the sample list keep their previous values.
            CurrentPieceId = uint.Parse(data.PieceId);
            Packet.GlobalSocket.Packet.SendStartRolling(CurrentPieceId.Value);
            InitFilters();
            Logger.Send("Start rolling recieved");
        }


        [MethodImpl(MethodImplOptions.Synchronized)]
        void StopCoolingReceived(object result, object header)
        {

            // The list is the one started by the latest start cooling and is null if none has
            // arrived.
            Packet.GlobalSocket.Packet.SendStopCooling(MeasuredFlow, IsCoolingLevel2IsActive);
            Logger.Send("StopCooling recieved");
            DisposeFilters();

            // Resets edge detection so the next piece starts with no metal assumed in the last
            // stand.
            PrevLastMillStand = false;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void PieceRemovedReceived(object result, object header)
        {
            var data = ((S_L1L2_PIECE_REMOVED)result);
            // Uses the piece id from the telegram, not CurrentPieceId.
            Packet.GlobalSocket.Packet.SendPieceRemoved(uint.Parse(data.PieceId));
            Logger.Send("PieceRemoved recieved");
            DisposeFilters();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void MillSetupReceived(object result, object header)
        {
            // Setups are handled only after a plant status is known and only for the ADD_NEW_SHEET
            // type.
            if (PlantStatus != null)
                if (((S_L2L1_Mill_Setup)result).SetupType == (int)enSetupType.ADD_NEW_SHEET)
                {
                    var data = ((S_L2L1_Mill_Setup)result);

                    var dummyStand = data.GetDummyStand();
                    var lastPlantActiveStand = PlantStatus.Value.GetLastActiveStandNo();
                    // -1 means no dummy stand; otherwise the stand before it caps the result, e.g.
                    // last active 6 and dummy stand 5 gives 4.
                    if (dummyStand == -1)
                        LastActiveMillStand = lastPlantActiveStand;
                    else
                        LastActiveMillStand = Math.Min(PlantStatus.Value.GetLastActiveStandNo(),
                            data.GetDummyStand() - 1);
                    SendMillSetupBySocket(data, PlantStatus.Value);
                    // Later mismatched cooling samples take this speed.
                    CurrrentSpeed = data.Speed;
                    Logger.Send("MillSetup recieved");
                }
        }

        void SendMillSetupBySocket(S_L2L1_Mill_Setup data, S_L1L2_PLANT_STATUS plantStatus)
        {
            // Steel grade and piece id strings are parsed as uint, and the length and FT values
            // are cast to ushort.
            Packet.GlobalSocket.Packet.SendMillSetup(uint.Parse(data.SteelGrade), data.TargetThickness,
                data.Speed, (ushort)data.FT, (ushort)data.HotHeadLength,
                (ushort)data.HotTailLength, uint.Parse(data.PieceId),
                plantStatus.HeadStatus, plantStatus.SideSweep);
            Logger.Send("MillSetup data Sent to controller");
        }
        #endregion
        #region Send

        public void SendCoolingPreliminary(S_L2L1_Cooling_Preliminary data)
        {
            // Writes the struct as the named telegram over the current DAMS connection.
            Dams.Write(data, "L2L1_COOLING_PRELIMINARY");
            Logger.Send("CoolingPreliminary sent");
        }

        /// <summary>
        /// this function is defined to work as dog to evaluate whether the full link is running correctly.
        /// in the Level2 the counter givens to company, and they craft again the counter to me
        /// </summary>
        /// <param name="counter">it shold give to me again</param>
        public void SendWatchDog(short counter)
        {
            // The counter is sent unchanged in MsgCnt.
            var data = new S_L2L1_COOLING_WATCHDOG()
            {
                MsgCnt = counter
            };
            Dams.Write(data, "L2L1_COOLING_WATCH_DOG");
            Logger.Send("Cooling watch dog sent");
        }

        public void SendCoolingSetup(S_L2L1_Cooling_Setup data)
        {
            Dams.Write(data, "L2L1_COOLING_SETUP");
            Logger.Send("CoolingSetup sent");
        }



        public void SendCoolingNewSetup(S_L2L2_Cooling_New_Setup data)
        {
            // Uses an L2L2 telegram name, unlike the other Send methods.
            Dams.Write(data, "L2L2_COOLING_NEW_SETUP");
            Logger.Send("Cooling new setup sent");
        }

        #endregion


    }
}
