/*
 * Declares the contracts that data logging code is written against. A device sequence takes device
 * data, receives connection, send, receive and timeout callbacks between StartSequence and
 * EndSequence, and reports its result through onSequenceComplete. A fake data source raises packet
 * and data events until Stop is called. A memory manager takes points per parameter, commits them,
 * and hands them back as draw-call slices.
 */
using System;
using SQLite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Graphics.Drawables.Shapes;

namespace WelteLin
{
        #region DataLogging
        public delegate void SequenceComplete(APRMISequenceResult result);

        public interface APRMISequenceInterface
        {
            event SequenceComplete onSequenceComplete;

            void SetDeviceData(string device);

            void onConnection();
            void onConnectionFailed();
            void onConnected();
            void onConnectionLost();
            void onDataSent(byte[] data);
            void onDataReceived(byte[] data);
            void onDataTimeOut();
            void StartSequence();
            void EndSequence();
        };

        internal interface OGLChartingFakeDataInterface
        {
            event EventHandler PacketGenerated;
            event EventHandler DataGenerated;

            void Stop();
        };

        public enum CellAssigned
        {
            Graph1 = 0,
            Graph2 = 1,
            Graph3 = 2,
            Graph4 = 3,
            /// <summary>
            /// No is 5 rather than 4, so no member has the value 4, and casting 4 to this enum
            /// gives an unnamed value.
            /// </summary>
            No = 5
        }

        public interface OGLChartingMemoryManagerInterface
        {
            void AddValue(int param, System.Drawing.PointF value);
            void CommitData();

            float GetValue(int param, int index);

            int GetTimeIndexByValue(float value, bool greater);

            int GetNumberOfDrawCalls(float minx, float maxx);
            float[] GetData(ref float min, ref float max, int drawcall, int param);
        };

        #endregion
}
