/*
 * Defines the sqlite-net rows that LoggingDatabase stores: groups, parameters, conversions, group
 * assignments, programs and sessions. LoggingGroup bundles one group with its parameter and
 * conversion lists and a MemoryMap packed from those parameters. Parameters, conversions and
 * assignments carry a GroupID that LoggingDatabase filters by, and a parameter's ConversionID
 * matches a conversion's ConversionID. The constructors start Custom at 0, which marks a row for
 * deletion by LoggingDatabase's Clear methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace WelteLin
{
    /// <summary>
    /// Class which only contains a Logging group with its parameters
    /// In that way the group and its parameters will always be synchronized.
    /// </summary>
    [Serializable]
    public class LoggingGroup
    {
        /// <summary>
        /// Parameters and Conversions are the lists passed in, not copies, so changes made through
        /// them are seen by their owner too.
        /// </summary>
        public DBLoggingGroup Group;
        public List<DBLoggingParameter> Parameters;
        public List<DBLoggingConversion> Conversions;

        /// <summary>
        /// The MemoryMap for optimized reads from the ECU
        /// </summary>
        public GroupedParameters MemoryMap;

        public LoggingGroup(DBLoggingGroup grp, List<DBLoggingParameter> param, List<DBLoggingConversion> conv)
        {
            Group = grp;
            Parameters = param;
            Conversions = conv;
            // Packed once here; adding to or removing from Parameters leaves MemoryMap stale until
            // UpdateMemoryMap runs.
            MemoryMap = ParameterCompressor.Pack(Parameters);
        }

        /// <summary>
        /// In case the group and the parameterlist are changed, Re-init the Memorymap for optimized reads.
        /// </summary>
        public void UpdateMemoryMap()
        {
            MemoryMap = ParameterCompressor.Pack(Parameters);
        }
    }

    /// <summary>
    /// Class representing a Logging group
    /// </summary>
    [Serializable]
    public class DBLoggingGroup
    {
        [PrimaryKey, AutoIncrement]
        public int LocalGroupID { get; set; }
        /// <summary>
        /// Nullable, so a group may exist without a server id.
        /// </summary>
        public int? ServerGroupID { get; set; }
        [MaxLength(50)]
        public string Description { get; set; }
        public DateTime Added { get; set; }
        [MaxLength(50)]
        public string Boxcode { get; set; }
        /// <summary>
        /// 0 marks the rows that ClearGroups deletes; GetGroups filters on this value.
        /// </summary>
        public int Custom { get; set; }
        public byte LoggingProtocol { get; set; }
        public byte LoggingType { get; set; }
        public byte SecurityType { get; set; }

        public DBLoggingGroup()
        {
            Custom = 0;
        }
    }

    /// <summary>
    /// Class representing Group assignments
    /// </summary>
    public class DBLoggingGroupAssignment
    {
        [PrimaryKey, AutoIncrement]
        public int LocalID { get; set; }
        /// <summary>
        /// Indexed because GetAssignments and InsertOrUpdateAssignment look rows up by GroupID.
        /// </summary>
        [Indexed]
        public int GroupID { get; set; }
        [MaxLength(200)]
        public string Assignments { get; set; }
        /// <summary>
        /// One auto flag and one min/max pair for each of the two graphs that LogToSession records
        /// as graph 0 and 1.
        /// </summary>
        public bool Graph1Auto { get; set; }
        public bool Graph2Auto { get; set; }
        public float Graph1Min { get; set; }
        public float Graph1Max { get; set; }
        public float Graph2Min { get; set; }
        public float Graph2Max { get; set; }

    }

    /// <summary>
    /// Class for the programs NOT logging group, program definitions
    /// </summary>
    public class DBProgram
    {
        [PrimaryKey, AutoIncrement]
        public int LocalID { get; set; }
        [MaxLength(50)]
        public string VIN { get; set; }
        [MaxLength(50)]
        public string Name { get; set; }
        [MaxLength(200)]
        public string Description { get; set; }
        /// <summary>
        /// GetPrograms sorts a VIN's programs by this value.
        /// </summary>
        public int Position { get; set; }
        public int ProgramType { get; set; }
    }

    /// <summary>
    /// Class representing a Logging Parameter
    /// </summary>
    [Serializable]
    public class DBLoggingParameter
    {
        [PrimaryKey, AutoIncrement]
        public int LocalID { get; set; }
        [Indexed]
        public int GroupID { get; set; }
        [MaxLength(50)]
        public string Name { get; set; }
        [MaxLength(200)]
        public string Description_Orig { get; set; }
        [MaxLength(200)]
        public string Description_Eng { get; set; }
        /// <summary>
        /// LoggingConversion and TimeStampConvert read "SBYTE", "UBYTE", "SWORD" and "UWORD"; any
        /// other value is treated as a 4-byte float.
        /// </summary>
        [MaxLength(12)]
        public string Datatype { get; set; }
        public UInt32 Address { get; set; }
        /// <summary>
        /// True means Motorola (big-endian) byte order in the converters, and false means Intel
        /// order.
        /// </summary>
        public bool Endianness { get; set; }
        public float Lowerlimit { get; set; }
        public float Upperlimit { get; set; }
        public int EventChannelType { get; set; }
        [MaxLength(20)]
        public string ConversionID { get; set; }
        public int Custom { get; set; }
        
        
        public DBLoggingParameter()
        {
            Custom = 0;
        }
    }

    /// <summary>
    /// Class representing a Logging Conversion
    /// </summary>
    [Serializable]
    public class DBLoggingConversion
    {
        [PrimaryKey, AutoIncrement]
        public int LocalID { get; set; }
        [MaxLength(20)]
        public string ConversionID { get; set; }
        [Indexed]
        public int GroupID { get; set; }
        [MaxLength(10)]
        public string Format { get; set; }
        [MaxLength(10)]
        public string Unit { get; set; }
        /// <summary>
        /// LoggingConversion.Convert changes the value only for "RAT_FUNC"; the table types and
        /// unknown types pass it through.
        /// </summary>
        [MaxLength(10)]
        public string Conv_Type { get; set; }
        /// <summary>
        /// The six coefficients A to F of the rational function that LoggingConversion.ConvertRat
        /// inverts.
        /// </summary>
        public float Rat_Coef_A { get; set; }
        public float Rat_Coef_B { get; set; }
        public float Rat_Coef_C { get; set; }
        public float Rat_Coef_D { get; set; }
        public float Rat_Coef_E { get; set; }
        public float Rat_Coef_F { get; set; }
        public int Custom { get; set; }
        
        
        public DBLoggingConversion()
        {
            Custom = 0;
        }

    }

    public class DBLoggingSession
    {
        [PrimaryKey, AutoIncrement]
        public int SessionID { get; set; }
        [MaxLength(64)]
        public string Name { get; set; }
        [MaxLength(64)]
        public string Description { get; set; }
    }
}
