using SQLite;

namespace WelteLin
{
    /// <summary>
    /// Connection of the logging database.
    /// </summary>
    public class LoggingDatabaseConnection : SQLiteConnection
    {
        /// <summary>
        /// true stores DateTime as ticks. CreateTable adds missing tables and columns and leaves
        /// existing rows alone.
        /// </summary>
        public LoggingDatabaseConnection(string path) : base(path, true)
        {
            CreateTable<DBLoggingGroup>();
            CreateTable<DBLoggingParameter>();
            CreateTable<DBLoggingConversion>();
            CreateTable<DBProgram>();
            CreateTable<DBLoggingGroupAssignment>();
            CreateTable<DBLoggingSession>();
        }
    }

    public class SessionDataBaseConnection : SQLiteConnection
    {
        public SessionDataBaseConnection(string filename) : base(filename)
        {
            CreateTable<DBSessionDatapoint>();
        }
    }

    /// <summary>
    /// One committed datapoint of a logging session's graph: its values joined by commas.
    /// </summary>
    public class DBSessionDatapoint
    {
        [PrimaryKey, AutoIncrement]
        public int LocalID { get; set; }
        public int Graph { get; set; }
        public long Datapoint { get; set; }
        public string Data { get; set; }
    }
}
