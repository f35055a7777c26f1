using System.Collections.Generic;

namespace WelteLin
{
    /// <summary>
    /// Holds the two charts; Reset and the session writers assume exactly two entries.
    /// </summary>
    public class GraphViews
    {
        public DBLoggingSession session;
        private LoggingDatabase ldb;

        public GraphViews()
        {
            Outputs = new List<GraphView>();
        }

        public List<GraphView> Outputs { get; set; }

        public int SessionID {get;set;}

        public void Add(GraphView graph)
        {
            Outputs.Add(graph);
            new OGLChartingGesturesProvider(graph.Output, 600).Master = this;
        }

        public void Layout()
        {
        }

        /// <summary>
        /// Every graph's old writer is removed and its memory cleared before new writers are
        /// attached, so a reset never leaves stale or doubled writers.
        /// </summary>
        public void Reset(int sessionid)
        {
            SessionID = sessionid;

            foreach (GraphView gr in Outputs)
            {
				gr.MemManager.UnregisterSQLWriter ();
                gr.MemManager.ResetMemoryBucket();
            }

            // Only a positive session ID gets database logging; graph 0 logs as series 0 and graph
            // 1 as series 1.
            if (SessionID > 0)
            {
                ldb = new LoggingDatabase();
                Outputs[0].MemManager.RegisterSQLWriter(delegate(long id, double[] p) {
                    ldb.LogToSession(session, 0, id, p);
                });
                Outputs[1].MemManager.RegisterSQLWriter(delegate(long id, double[] p) {
                    ldb.LogToSession(session, 1, id, p);
                });
            }
        }

        public void Start(float vmax)
        {
            foreach (GraphView gr in Outputs)
            {
                gr.Start(vmax);
            }
        }

        public void UpdateAxis()
        {
            foreach (GraphView gr in Outputs)
            {
                gr.UpdateAxis();
            }
        }

        /// <summary>
        /// Shows left..right on every chart; follow says whether they keep moving with new data.
        /// </summary>
        public void ProcessPan(float left, float right, bool follow)
        {
            ProcessPinch(left, right, follow, false);
        }

        /// <summary>
        /// As ProcessPan; with picker set, a shown picker is placed again at its fraction of the
        /// new range.
        /// </summary>
        public void ProcessPinch(float left, float right, bool follow, bool picker)
        {
            foreach (GraphView gr in Outputs)
            {
                gr.Output.XLeft = left;
                gr.Output.XRight = right;
                gr.Output.isFollowing = follow;
                gr.Output.UpdateTimeAxis();
                if (picker && gr.Output.isPickerShown)
                {
                    gr.Output.UpdatePicker();
                }
            }
        }

        /// <summary>
        /// x is the tapped fraction of the plot width; the picker stops the charts following.
        /// </summary>
        public void ProcessTap(float x)
        {
            foreach (GraphView gr in Outputs)
            {
                gr.Output.PutPicker(x);
            }
        }

        /// <summary>
        /// A double tap hides the picker and lets the charts follow new data again.
        /// </summary>
        public void ProcessDoubleTap()
        {
            foreach (GraphView gr in Outputs)
            {
                gr.Output.isPickerShown = false;
                gr.Output.isFollowing = true;
            }
        }
    }
}
