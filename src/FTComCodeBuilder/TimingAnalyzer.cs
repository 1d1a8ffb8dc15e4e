/*
 * Picks the cycle in a 64-cycle schedule that a HIL task should be compared against when an ECU
 * frame is transmitted or received, and picks which of two tasks has the smaller offset. The
 * public Get…ToCompare methods read base cycle, cycle repetition and offset for the frame and the
 * task through the BDASAccessors interfaces. They convert each value to uint and pass all six to a
 * private search: GetRXCycle walks forward from the frame's base cycle, and GetTXCycle walks
 * backward. Every value read must be present, because .Value on an empty nullable throws.
 */
using System;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces.BusCfg;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using System.Globalization;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    static class TimingAnalyzer
    {
        /// <summary>
        /// One en-US culture, passed to every Convert.ToUInt32 call in this class.
        /// </summary>
        static IFormatProvider formatProvider = CultureInfo.GetCultureInfo("en-US");
        /// <summary>
        /// Returns the transmit cycle chosen by GetTXCycle. A negative base cycle or repetition
        /// makes Convert.ToUInt32 throw OverflowException.
        /// </summary>
        public static uint GetTXBCToCompare(IObjectBase ECUFrame, IObjectBase HILTask, BDASAccessors accessorObj)
        {
            uint TXBC;

            System.Nullable<int> BCOfFrame = accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(ECUFrame);
            uint frameBC = Convert.ToUInt32(BCOfFrame.Value, TimingAnalyzer.formatProvider);
            System.Nullable<int> CROfFrame = accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(ECUFrame);
            uint frameCR = Convert.ToUInt32(CROfFrame.Value, TimingAnalyzer.formatProvider);
            System.Nullable<uint> OffsetOfFrame = accessorObj.KMatrixFrameIfc.Data.Offset.GetValue(ECUFrame);
            uint frameOffset = Convert.ToUInt32(OffsetOfFrame.Value, TimingAnalyzer.formatProvider);

            System.Nullable<int> BCOfTask = accessorObj.BusCfgCommunicationTaskIfc.Data.BaseCycle.GetValue(HILTask);
            uint taskBC = Convert.ToUInt32(BCOfTask.Value, TimingAnalyzer.formatProvider);
            uint taskCR = Convert.ToUInt32(accessorObj.BusCfgCommunicationTaskIfc.Data.CycleRepetition.GetValue(HILTask).Value, TimingAnalyzer.formatProvider);
            uint taskOffset = Convert.ToUInt32(accessorObj.BusCfgCommunicationTaskIfc.Data.Offset.GetValue(HILTask).Value, TimingAnalyzer.formatProvider);

            TXBC = GetTXCycle(frameOffset, frameBC, frameCR, taskOffset, taskBC, taskCR);
            return TXBC;
        }

        /// <summary>
        /// Reads the same values as GetTXBCToCompare, but the result comes from the forward search
        /// in GetRXCycle.
        /// </summary>
        public static uint GetRXBCToCompare(IObjectBase ECUFrame, IObjectBase HILTask, BDASAccessors accessorObj)
        {
            uint RXBC;

            System.Nullable<int> BCOfFrame = accessorObj.KMatrixFrameIfc.Data.BaseCycle.GetValue(ECUFrame);
            uint frameBC = Convert.ToUInt32(BCOfFrame.Value, TimingAnalyzer.formatProvider);
            System.Nullable<int> CROfFrame = accessorObj.KMatrixFrameIfc.Data.CycleRepetition.GetValue(ECUFrame);
            uint frameCR = Convert.ToUInt32(CROfFrame.Value, TimingAnalyzer.formatProvider);
            System.Nullable<uint> OffsetOfFrame = accessorObj.KMatrixFrameIfc.Data.Offset.GetValue(ECUFrame);
            uint frameOffset = Convert.ToUInt32(OffsetOfFrame.Value, TimingAnalyzer.formatProvider);

            System.Nullable<int> BCOfTask = accessorObj.BusCfgCommunicationTaskIfc.Data.BaseCycle.GetValue(HILTask);
            uint taskBC = Convert.ToUInt32(BCOfTask.Value, TimingAnalyzer.formatProvider);
            uint taskCR = Convert.ToUInt32((accessorObj.BusCfgCommunicationTaskIfc.Data).CycleRepetition.GetValue(HILTask).Value, TimingAnalyzer.formatProvider);
            uint taskOffset = Convert.ToUInt32(((accessorObj.BusCfgCommunicationTaskIfc.Data).Offset.GetValue(HILTask).Value), TimingAnalyzer.formatProvider);

            RXBC = GetRXCycle(frameOffset, frameBC, frameCR, taskOffset, taskBC, taskCR);
            return RXBC;
        }

        /// <summary>
        /// The search runs only when the frame repeats no more often than the task and both base
        /// cycles are below their repetitions; otherwise the task's base cycle is returned
        /// unchanged. Example: frame BC 1, CR 4, offset 10; task BC 0, CR 2, offset 5. Cycle 1 is
        /// not a task cycle. Cycle 2 is a task cycle, the frame offset is not smaller, and (2-1)%4
        /// is 1, so 2 is returned.
        /// </summary>
        private static uint GetRXCycle(uint FrameOffset, uint FrameBC, uint FrameCR, uint TaskOffset, uint TaskBC, uint TaskCR)
        {
            int RXBC = -1;
            uint cycle = FrameBC;
            if (FrameCR >= TaskCR && FrameBC < FrameCR && TaskBC < TaskCR)
            {

                do
                {
                    // A candidate must be a cycle in which the task runs.
                    if (cycle >= TaskBC && (cycle - TaskBC) % TaskCR == 0)
                    {
                        // The cycle is accepted when the frame lies earlier in the cycle than the
                        // task, or when the frame is not sent in that cycle; otherwise only a
                        // frame and task with the same BC and CR accept it.
                        if ((FrameOffset < TaskOffset) || ((cycle - FrameBC) % FrameCR != 0))
                        {
                            RXBC = (int)cycle;
                        }
                        else if ((FrameBC == TaskBC) && (FrameCR == TaskCR))
                        {
                            RXBC = (int)cycle;
                        }
                    }
                    // Wrapping at 64 keeps the counter within 0..63; the loop ends only after a
                    // cycle is accepted.
                    cycle = (cycle + 1) % 64;
                }
                while (RXBC == -1);
            }
            else
            {
                RXBC = (int)TaskBC;
            }

            return (uint)RXBC;

        }
        /// <summary>
        /// Works like GetRXCycle, but steps backward from the frame's base cycle and accepts a task
        /// cycle when the frame offset is larger than the task offset. Example: frame BC 3, CR 4,
        /// offset 8; task BC 1, CR 2, offset 5. Cycle 3 gives (3-1)%2 == 0 and 8 &gt; 5, so 3 is
        /// returned.
        /// </summary>
        private static uint GetTXCycle(uint FrameOffset, uint FrameBC, uint FrameCR, uint TaskOffset, uint TaskBC, uint TaskCR)
        {
            int TXBC = -1;
            uint cycle = FrameBC;
            if (FrameCR >= TaskCR && FrameBC < FrameCR && TaskBC < TaskCR)
            {
                do
                {
                    if (cycle >= TaskBC && (cycle - TaskBC) % TaskCR == 0)
                    {
                        if ((FrameOffset > TaskOffset) || ((cycle - FrameBC) % FrameCR != 0))
                        {
                            TXBC = (int)cycle;
                        }
                        else if ((FrameBC == TaskBC) && (FrameCR == TaskCR))
                        {
                            TXBC = (int)cycle;
                        }
                    }
                    // After cycle 0 the search restarts at FrameBC + FrameCR, capped at 63,
                    // instead of going below zero.
                    if (cycle == 0)
                    {
                        cycle = (FrameBC + FrameCR);
                        if (cycle > 63) cycle = 63;
                    }
                    else
                    {
                        cycle--;
                    }
                }
                while (TXBC == -1);
            }
            else
            {
                TXBC = (int)TaskBC;
            }

            return (uint)TXBC;

        }
        /// <summary>
        /// On equal offsets Task2 is returned, because Task1 is chosen only when its offset is
        /// strictly smaller.
        /// </summary>
        public static IObjectBase GetTaskWithSmallestOffset(IObjectBase Task1, IObjectBase Task2, BDASAccessors accessorObj)
        {
            IObjectBase minTask = null;
            System.Nullable<uint> Task1O = accessorObj.BusCfgCommunicationTaskIfc.Data.Offset.GetValue(Task1);
            uint Task1Offset = Convert.ToUInt32(Task1O.Value, TimingAnalyzer.formatProvider);
            uint Task2Offset = Convert.ToUInt32(accessorObj.BusCfgCommunicationTaskIfc.Data.Offset.GetValue(Task2).Value, TimingAnalyzer.formatProvider);
            if (Task1Offset < Task2Offset)
            {
                minTask = Task1;
            }
            else
            {
                minTask = Task2;
            }

            return minTask;

        }
    }
}
