using System;
using System.Collections.Generic;

using WelteLin.mobiledev.pelvavan.com;

namespace WelteLin
{
    /// <summary>
    /// Turns the web service's logging records into database rows. The rows it makes are service
    /// rows (Custom 0), which the Clear methods of LoggingDatabase delete on the next refresh.
    /// </summary>
    public static class LoggingDataToDatabase
    {
        /// <summary>
        /// servergroupid is stored as the row's ServerGroupID. LocalGroupID is left for SQLite to
        /// assign on insert.
        /// </summary>
        public static DBLoggingGroup GetLoggingGroup(logging_group grp, string boxcode, int servergroupid)
        {
            DBLoggingGroup dblg = new DBLoggingGroup();

            dblg.Added = DateTime.Now;
            dblg.Boxcode = boxcode;
            dblg.Custom = 0;
            dblg.Description = grp.Description;
            dblg.ServerGroupID = servergroupid;
            dblg.LoggingProtocol = (byte)grp.LoggingProtocol;
            dblg.LoggingType = (byte)grp.LoggingType;
            dblg.SecurityType = (byte)grp.SecurityType;

            return dblg;
        }

        /// <summary>
        /// The service sends one description, which serves as both the original and the English
        /// one.
        /// </summary>
        public static List<DBLoggingParameter> GetLoggingParameters(logging_group grp, int groupid)
        {
            List<DBLoggingParameter> prms = new List<DBLoggingParameter>();

            foreach (logging_parameter p in grp.Parameters)
            {
                DBLoggingParameter prm = new DBLoggingParameter();

                prm.GroupID = groupid;
                prm.Name = p.Name;
                prm.Description_Orig = p.Description;
                prm.Description_Eng = p.Description;
                prm.Datatype = p.DataType;
                prm.Address = p.Address;
                prm.Endianness = p.Endianness;
                prm.Lowerlimit = (float)p.Lowerlimit;
                prm.Upperlimit = (float)p.Upperlimit;
                prm.EventChannelType = p.EventChannelType;
                prm.ConversionID = p.ConversionID;
                prm.Custom = 0;

                prms.Add(prm);
            }

            return prms;
        }

        /// <summary>
        /// Only the rational function coefficients are kept; the lookup table has no column.
        /// </summary>
        public static List<DBLoggingConversion> GetLoggingConversions(logging_group grp, int groupid)
        {
            List<DBLoggingConversion> convs = new List<DBLoggingConversion>();

            foreach (logging_conversion c in grp.Conversions)
            {
                DBLoggingConversion conv = new DBLoggingConversion();

                conv.GroupID = groupid;
                conv.ConversionID = c.ConversionID;
                conv.Format = c.Format;
                conv.Unit = c.Unit;
                conv.Conv_Type = c.Conv_Type;
                conv.Rat_Coef_A = (float)c.Rat_Coef_A;
                conv.Rat_Coef_B = (float)c.Rat_Coef_B;
                conv.Rat_Coef_C = (float)c.Rat_Coef_C;
                conv.Rat_Coef_D = (float)c.Rat_Coef_D;
                conv.Rat_Coef_E = (float)c.Rat_Coef_E;
                conv.Rat_Coef_F = (float)c.Rat_Coef_F;
                conv.Custom = 0;

                convs.Add(conv);
            }

            return convs;
        }

        /// <summary>
        /// A copy of prm for another group. LocalID stays 0, so inserting the copy gives it a new
        /// one.
        /// </summary>
        public static DBLoggingParameter CloneParameter(DBLoggingParameter prm, int groupid, int custom)
        {
            DBLoggingParameter clone = new DBLoggingParameter();

            clone.GroupID = groupid;
            clone.Name = prm.Name;
            clone.Description_Orig = prm.Description_Orig;
            clone.Description_Eng = prm.Description_Eng;
            clone.Datatype = prm.Datatype;
            clone.Address = prm.Address;
            clone.Endianness = prm.Endianness;
            clone.Lowerlimit = prm.Lowerlimit;
            clone.Upperlimit = prm.Upperlimit;
            clone.EventChannelType = prm.EventChannelType;
            clone.ConversionID = prm.ConversionID;
            clone.Custom = custom;

            return clone;
        }
    }
}
