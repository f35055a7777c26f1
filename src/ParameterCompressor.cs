using System;
using System.Collections.Generic;
using System.Linq;

namespace WelteLin
{
    /// <summary>
    /// Packs logging parameters into memory blocks the dongle reads in one piece.
    /// </summary>
    public static class ParameterCompressor
    {
        /// <summary>
        /// The memory definition packet carries a block's length in one byte.
        /// </summary>
        const int MAX_BLOCK_LENGTH = 255;

        /// <summary>
        /// Parameters are taken in ascending Address order. A block starts at its first
        /// parameter's address and runs to the end of its last, e.g. a UWORD at 0x100 and a UBYTE
        /// at 0x104 give one block of 5 bytes. A parameter that would make the block longer than
        /// MAX_BLOCK_LENGTH starts the next block. The list passed in is not reordered.
        /// </summary>
        public static GroupedParameters Pack(List<DBLoggingParameter> parameters)
        {
            GroupedParameters grouped = new GroupedParameters();
            GroupedMemory block = null;

            foreach (DBLoggingParameter prm in parameters.OrderBy(p => p.Address))
            {
                uint end = prm.Address + TimeStampConvert.GetVarLength(prm);

                if (block == null || end - block.Address > MAX_BLOCK_LENGTH)
                {
                    block = new GroupedMemory();
                    block.Address = prm.Address;
                    grouped.memoryMap.Add(block);
                }

                block.Parameters.Add(prm);
                // Parameters may overlap, so the block ends at the furthest end seen so far.
                block.Length = Math.Max(block.Length, (int)(end - block.Address));
                grouped.paramCount++;
            }

            return grouped;
        }

        /// <summary>
        /// The same packing as Pack.
        /// </summary>
        public static GroupedParameters PackLight(List<DBLoggingParameter> parameters)
        {
            return Pack(parameters);
        }
    }

    /// <summary>
    /// The memory map of a group: its blocks in read order, which is also the order of the
    /// parameters in a Dataset and in the CSV columns.
    /// </summary>
    [Serializable]
    public class GroupedParameters
    {
        public List<GroupedMemory> memoryMap = new List<GroupedMemory>();
        /// <summary>
        /// The number of parameters in all blocks together.
        /// </summary>
        public int paramCount;
    }

    /// <summary>
    /// One block of ECU memory: Length bytes from Address, holding Parameters in Address order.
    /// </summary>
    [Serializable]
    public class GroupedMemory
    {
        public uint Address;
        public int Length;
        public List<DBLoggingParameter> Parameters = new List<DBLoggingParameter>();
    }
}
