/*
 * Loads, saves and turns into C# source a list of field-type records kept in info_field_type. Both
 * binary formats start with a version int and a record count, followed by that many records. Load
 * and Save each open their own DataManager, close it and return true whatever the open returned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalvaTor
{
	public class CtrlCommon
	{
		//-== Variable ==-//
		private List<InfoFieldType> m_InfoFieldType;

		#region Load & Save
		public bool LoadFieldType(string sFileName)
		{
			DataManager data = new DataManager();

			switch (data.Open(OPENMODE.READ_BINARY, sDATA_DIRECTORY + sFileName))
			{
			case OPENMODE.READ_BINARY:
				{
					// The stored version is handed to every record's constructor, and records are
					// appended to whatever info_field_type already holds.
					int iVersion = data.readInt();
					int iMaxCount = data.readInt();
					for (int i = 0; i < iMaxCount; ++i)
					{
						info_field_type.Add(new InfoFieldType(data, iVersion));
					}
				}
				break;

			case OPENMODE.WRITE_BINARY:
				{
					data.Write(FieldTypeVersion);
					data.Write(info_field_type.Count);
					for (int i = 0; i < info_field_type.Count; ++i)
					{
						info_field_type[i].Save(data, FieldTypeVersion);
					}
				}
				break;
			}

			data.Close();
			return true;
		}

		public bool SaveFieldType(string sFileName)
		{
			DataManager data = new DataManager();

			switch (data.Open(OPENMODE.WRITE_BINARY, sDATA_DIRECTORY + sFileName))
			{
			case OPENMODE.WRITE_BINARY:
				{
					data.Write(FieldTypeVersion);
					data.Write(info_field_type.Count);
					for (int i = 0; i < info_field_type.Count; ++i)
					{
						info_field_type[i].Save(data, FieldTypeVersion);
					}
				}
				break;
			}

			data.Close();
			return true;
		}

		private bool CreateEnumCommon()
		{
			// Only runs outside play mode; during play it returns false and writes nothing.
			if (Application.isPlaying == true)
			{
				return false;
			}

			List<string> line = new List<string>();
			line.Add("namespace GalvaTor");
			line.Add("{");
			line.Add("    public class EnumCommon { }");
			line.Add("    public enum FieldType");
			line.Add("    {");
			for (int i = 0; i < info_field_type.Count; ++i)
			{
				// Each record's name becomes an enum member equal to its position, so records A
				// and B give A = 0, B = 1 and Max = 2.
				line.Add("        " + info_field_type[i].sInfoName + " = " + i + ",");
			}
			line.Add("        Max = " + info_field_type.Count);
			line.Add("    }");
			line.Add("}");

			DataManager data = new DataManager();
			switch (data.Open(OPENMODE.WRITE_TEXT, Application.dataPath + "/_BelteMex/Script/Global/EnumCommon.cs"))
			{
			case OPENMODE.WRITE_TEXT:
				{
					// The leading comment holds the number of generated lines, not counting
					// itself; two records give ten lines, so it reads //10.
					data.Write("//" + line.Count);
					for (int i = 0; i < line.Count; ++i)
					{
						data.Write(line[i]);
					}
				}
				break;
			}
			data.Close();

			return true;
		}
		#endregion

		#region Property
		public List<InfoFieldType> info_field_type { get { if (m_InfoFieldType == null) m_InfoFieldType = new List<InfoFieldType>(); return m_InfoFieldType; } set { m_InfoFieldType = value; } }

		private string sDATA_DIRECTORY
		{
			get
			{
				Util.setDir("Data/Common/");
				return "Data/Common/";
			}
		}

		/// <summary>
		/// Saving always writes version 1, and the same value is passed to each record's Save.
		/// </summary>
		private int FieldTypeVersion { get { return 1; } }
		#endregion
	}
}
