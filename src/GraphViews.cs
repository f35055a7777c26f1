using System.Collections.Generic;

namespace WelteLin
{
    /// <summary>
    /// Holds the two charts; Reset and the session writers assume exactly two entries.
    /// </summary>
    public class GraphViews
    {
        private DBLoggingSession session;
        private Database db;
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
				gr.Output.MemManager.UnregisterSQLWriter ();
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
    }
}
