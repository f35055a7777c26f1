/*
 * Keeps one SQLite connection to APRv101.data under the application path for programs, logging
 * groups, parameters, conversions, assignments and sessions. Each session's datapoints go to a
 * separate file. The Insert methods return the new row's id through last_insert_rowid. The Clear
 * methods delete only rows whose Custom is 0, while the Remove methods delete by id. If opening
 * the database fails, the error is submitted through ValdeNo and _db stays null, so every later
 * call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using SQLite;


namespace WelteLin
{
    /// <summary>
    /// Database class for logging groups, parameters and conversions, with
    /// easy access to each function.
    /// </summary>
    public class LoggingDatabase
    {

        private LoggingDatabaseConnection _db;

        /// <summary>
        /// The session database LogToSession writes to, opened by its first call.
        /// </summary>
        private SessionDataBaseConnection _session;

        public LoggingDatabase()
        {
            try
            {
                _db = new LoggingDatabaseConnection(
                    Path.Combine(StorageHelper.GetApplicationPath(), "APRv101.data"));
            }
            catch (Exception e)
            {
                //SubmitError Troubleshooter
                mobiledev.pelvavan.com.ValdeNo taldano = new mobiledev.pelvavan.com.ValdeNo();
                // Sends the full exception text under the tag "DBload".
                taldano.SubmitError("DBload", e.ToString());
            }
        }

        public void InsertProgram(DBProgram program)
        {
            _db.Insert(program);
        }

        //Get programs from a VIN from within the programs table, ordered by the position
        public List<DBProgram> GetPrograms(string VIN)
        {
            // Position sets the order in which the programs of one VIN are returned.
            return _db.Query<DBProgram>("select * from DBProgram where VIN = ? order by Position", VIN);
        }

        public void ClearPrograms()
        {
            _db.DeleteAll<DBProgram>();
        }


        public int InsertGroup(DBLoggingGroup group)
        {
            _db.Insert(group);
            // last_insert_rowid is per connection, so it returns the autoincrement key that the
            // preceding Insert assigned on _db.
            string sql = "select last_insert_rowid()";

            return _db.ExecuteScalar<int>(sql, "");
        }

        public List<DBLoggingGroup> GetGroups(string boxcode, int cust)
        {
            // cust picks the rows whose Custom column equals it, such as 0 for rows left at the
            // constructor default.
            return _db.Query<DBLoggingGroup>(
                "select * from DBLoggingGroup where Boxcode = ? and Custom = ?", boxcode, cust);
        }

        public void ClearGroups()
        {
            // Rows with Custom other than 0 survive, so Clear followed by fresh inserts keeps the
            // user's own groups.
            _db.Execute("delete from DBLoggingGroup where Custom = ?", 0);
        }

        public void RemoveGroup(int groupid)
        {
            // Deletes only the group row; its parameters need RemoveParametersByGroup, and its
            // conversions and assignments are left in place.
            _db.Execute("delete from DBLoggingGroup where LocalGroupID = ?", groupid);
        }

        public void UpdateGroup(DBLoggingGroup grp)
        {
            _db.Update(grp);
        }


        public int InsertParameter(DBLoggingParameter parameter)
        {
            _db.Insert(parameter);
            string sql = "select last_insert_rowid()";

            return _db.ExecuteScalar<int>(sql, "");
        }

        public List<DBLoggingParameter> GetParameters(int groupid, int cust)
        {
            return _db.Query<DBLoggingParameter>(
                "select * from DBLoggingParameter where GroupID = ? and Custom = ?", groupid, cust);
        }

        public void ClearParameters()
        {
            _db.Execute("delete from DBLoggingParameter where Custom = ?", 0);
        }

        public void RemoveParametersByGroup(int groupid)
        {
            // Deletes the group's parameters whatever their Custom value.
            _db.Execute("delete from DBLoggingParameter where GroupID = ?", groupid);
        }


        public int InsertConversion(DBLoggingConversion conv)
        {
            _db.Insert(conv);
            string sql = "select last_insert_rowid()";
            return _db.ExecuteScalar<int>(sql, "");
        }

        public List<DBLoggingConversion> GetConversions(int groupid, int cust)
        {
            return _db.Query<DBLoggingConversion>(
                "select * from DBLoggingConversion where GroupID = ? and Custom = ?", groupid, cust);
        }

        public List<DBLoggingConversion> GetConversionsByID(string id)
        {
            // Matches the ConversionID across all groups, so several rows can come back.
            return _db.Query<DBLoggingConversion>(
                "select * from DBLoggingConversion where ConversionID = ?", id);
        }

        public void ClearConversions()
        {
            _db.Execute("delete from DBLoggingConversion where Custom = ?", 0);
        }


        /// <summary>
        /// Whether an assignment row exists is decided by GroupID, but sqlite-net's Update finds
        /// the row by its LocalID primary key, so ass.LocalID must match the stored row for an
        /// update to reach it.
        /// </summary>
        public void InsertOrUpdateAssignment(DBLoggingGroupAssignment ass)
        {
            List<DBLoggingGroupAssignment> existing = GetAssignments(ass.GroupID);
            if (existing == null || existing.Count == 0)
                _db.Insert(ass);
            else
                _db.Update(ass);
        }

        public List<DBLoggingGroupAssignment> GetAssignments(int groupid)
        {
            return _db.Query<DBLoggingGroupAssignment>(
                "select * from DBLoggingGroupAssignment where GroupID = ?",groupid);
        }


        public int InsertSession(DBLoggingSession session)
        {
            _db.Insert(session);
            string sql = "select last_insert_rowid()";
            return _db.ExecuteScalar<int>(sql, "");
        }

        public List<DBLoggingSession> GetSessions()
        {
            return _db.Query<DBLoggingSession>("select * from DBLoggingSession");
        }

        /// <summary>
        /// The session's own database file goes with its row.
        /// </summary>
        public void RemoveSession(int sessionid)
        {
            // The row is deleted first; a missing session file is simply skipped.
            _db.Execute("delete from DBLoggingSession where SessionID = ?", sessionid);

            if (File.Exists(SessionDataBasePath(sessionid)))
                File.Delete(SessionDataBasePath(sessionid));
        }

        /// <summary>
        /// Stores one committed datapoint of graph (0 or 1) in the session's own database file.
        /// One LoggingDatabase writes to one session only.
        /// </summary>
        public void LogToSession(DBLoggingSession session, int graph, long datapoint, double[] values)
        {
            // Opened once with this session's id, so later calls keep writing to that file
            // whatever session they pass.
            if (_session == null)
                _session = new SessionDataBaseConnection(SessionDataBasePath(session.SessionID));

            DBSessionDatapoint dp = new DBSessionDatapoint();
            dp.Graph = graph;
            dp.Datapoint = datapoint;
            // Invariant culture keeps the decimal point a period, as in the session's CSV.
            dp.Data = string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
            _session.Insert(dp);
        }

        /// <summary>
        /// The session's database file lies beside its other side files, e.g. "session.7.data".
        /// </summary>
        string SessionDataBasePath(int sessionid)
        {
            return Path.Combine(StorageHelper.GetApplicationPath(), "session." + sessionid.ToString() + ".data");
        }

    }
}
