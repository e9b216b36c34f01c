/*
 * Reads and writes enum descriptions and field-type names through DataManager, and each reader
 * constructor consumes values in the same order that its Save writes them. InfoFieldEnum stores a
 * name, then a count, then one name per value. InfoFieldType stores its single name only from
 * format version 1 on.
 */
using System;

namespace GalvaTor
{
    public class InfoFieldEnum
    {
        public string m_sName = string.Empty;
        public InfoFieldEnum_Value[] m_Array_EnumValue;

        public InfoFieldEnum() { }

        public InfoFieldEnum(string name)
        {
            m_sName = name ?? string.Empty;
        }

        /// <summary>
        /// Reads the name, then the count, then that many value names. ver is not consulted, so
        /// every version uses this layout.
        /// </summary>
        public InfoFieldEnum(DataManager datamanager, int ver)
        {
            m_sName = datamanager.readString();
            m_Array_EnumValue = new InfoFieldEnum_Value[datamanager.readInt()];
            for (int i = 0; i < m_Array_EnumValue.Length; i++)
            {
                m_Array_EnumValue[i] = new InfoFieldEnum_Value();
                m_Array_EnumValue[i].sInfoName = datamanager.readString();
            }
        }

        public void Save(DataManager datamanager, int ver)
        {
            datamanager.Write(m_sName);
            datamanager.Write(m_Array_EnumValue.Length);
            for (int i = 0; i < m_Array_EnumValue.Length; i++)
            {
                datamanager.Write(m_Array_EnumValue[i].sInfoName);
            }
        }
    }

    public class InfoFieldEnum_Value : Information<FieldType>
    { 
        public InfoFieldEnum_Value()
        {
            sInfoName = FieldType.Int.ToString();
        }

        public InfoFieldEnum_Value(InfoFieldEnum_Value optionfield)
        {
            sInfoName = optionfield.sInfoName;
        }
    }

    public class InfoFieldType : Information<FieldType>
    {
        public InfoFieldType()
        {
            sInfoName = FieldType.Int.ToString();
        }

        public InfoFieldType(InfoFieldType optionfield)
        {
            sInfoName = optionfield.sInfoName;
        }

        /// <summary>
        /// Below version 1 nothing is read, so the name stays the empty string set by the base
        /// constructor, not the Int name that the parameterless constructor sets.
        /// </summary>
        public InfoFieldType(DataManager datamanager, int ver)
        {
            if (ver >= 1)
            {
                sInfoName = datamanager.readString();
            }
        }

        public void Save(DataManager datamanager, int ver)
        {
            if (ver >= 1)
            {
                datamanager.Write(sInfoName);
            }
        }
    }
}
