/*
 * Reads and writes game data, either whole objects as JSON through Newtonsoft.Json or a sequence
 * of primitive values in a binary or one-value-per-line text format. Open resolves the path
 * differently in play mode and in the editor, opens or creates the file, and records the mode it
 * actually reached. The Write overloads and the read methods then branch on that recorded mode,
 * and Close releases the reader, writer and stream. All stream objects live in shared fields, so
 * one instance handles one open file at a time. Values must be read back in the same order and
 * with the same types they were written.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.IO;


namespace GalvaTor
{
	public class DataManager
	{
		/// <summary>
		/// The mode the caller asked for in the last Open call.
		/// </summary>
		private OPENMODE	m_eOpenModePut				= OPENMODE.NONE;
		/// <summary>
		/// The mode Open actually reached, as opposed to the one requested. It stays NONE after a
		/// failed open, and then every Write and read call skips its switch: writes do nothing,
		/// reads return their default, and Close returns at once.
		/// </summary>
		private OPENMODE	m_eOpenModeReturn			= OPENMODE.NONE;
		
		/// <summary>
		/// Resolved path of the last open, used to open the file and quoted in the exception
		/// messages thrown by Write and the read methods.
		/// </summary>
		private string		m_sSavePath					= null;
		/// <summary>
		/// Underlying stream for the binary reader or writer and for the in-game text reader;
		/// editor text files are opened directly as StreamReader or StreamWriter.
		/// </summary>
		private	Stream		m_Stream					= null;
		private BinaryReader m_BinaryReader				= null;
		private BinaryWriter m_BinaryWriter				= null;
		private StreamReader m_StreamReader				= null;
		private StreamWriter m_StreamWriter				= null;

		//--------------------------------[ property ]--------------------------------
		private OPENMODE eOpenModePut
		{ 
			get{ return this.m_eOpenModePut; } 
			set{ this.m_eOpenModePut = value; } 
		}
		private OPENMODE eOpenModeReturn
		{ 
			get{ return this.m_eOpenModeReturn; } 
			set{ this.m_eOpenModeReturn = value; } 
		}

		private string sSavePath
		{ 
			get{ return this.m_sSavePath; } 
			set{ this.m_sSavePath = value; } 
		}

		/// <summary>
		/// Assigning null closes the current stream before dropping it, which is how Close releases
		/// it; assigning a new stream replaces the old one without closing it. The four reader and
		/// writer properties below follow the same rule.
		/// </summary>
		private Stream stream
		{
			get{ return this.m_Stream; }
			set
			{
				if(value == null && this.m_Stream != null)
				{
					this.m_Stream.Close();
				}
				this.m_Stream = value;
			}
		}
		
		private BinaryReader binaryreader
		{ 
			get{ return this.m_BinaryReader; } 
			set
			{
				if(value == null && this.m_BinaryReader != null)
				{
					this.m_BinaryReader.Close();
				}
				this.m_BinaryReader = value;
			}
		}

		private BinaryWriter binarywriter
		{ 
			get{ return this.m_BinaryWriter; } 
			set
			{
				if(value == null && this.m_BinaryWriter != null)
				{
					this.m_BinaryWriter.Close();
				}
				this.m_BinaryWriter = value;
			}
		}
		
		private StreamReader streamreader
		{ 
			get{ return this.m_StreamReader; } 
			set
			{
				if(value == null && this.m_StreamReader != null)
				{
					this.m_StreamReader.Close();
				}
				this.m_StreamReader = value;
			}
		}

		private StreamWriter streamwriter
		{ 
			get{ return this.m_StreamWriter; } 
			set
			{
				if(value == null && this.m_StreamWriter != null)
				{
					this.m_StreamWriter.Close();
				}
				this.m_StreamWriter = value;
			}
		}


		/// <summary>
		/// Loads a Resources text asset (path given without extension) and deserializes its full
		/// text as T. The reader detects encoding from a byte order mark. Returns default(T) when
		/// the asset is absent or when loading or deserializing throws.
		/// </summary>
		public T LoadJson<T>(string path)
		{
			T data = default(T);
			try
			{
				TextAsset ta = Resources.Load(path) as TextAsset;
				if(ta != null)
				{
					this.stream = new MemoryStream(ta.bytes);
					this.streamreader = new StreamReader(stream, true);

					data = JsonConvert.DeserializeObject<T>(streamreader.ReadToEnd());
				}
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}

			return data;
		}
		/// <summary>
		/// Writes data as JSON to Assets/Resources/&lt;path&gt;.json, the file LoadJson reads with
		/// the same path. Any existing file is deleted and an empty one created first, then
		/// WriteAllText replaces its content. It returns true whenever it finishes; I/O errors
		/// propagate to the caller.
		/// </summary>
		public bool SaveJson<T>(string path, T data)
		{
			string pathfile = Application.dataPath + "/Resources/" + path + ".json";
			FileInfo fileinfo = new FileInfo(pathfile);

			if(fileinfo.Exists)
			{
				fileinfo.Delete();
			}

			this.m_StreamWriter = File.CreateText(pathfile);
			this.m_StreamWriter.Close();
			this.m_StreamWriter = null;
			
			File.WriteAllText(pathfile, JsonConvert.SerializeObject(data));
			return true;
		}

		/// <summary>
		/// Decides by the given mode argument.
		/// </summary>
		public bool Exists(OPENMODE mode, string path)
		{
			// Mirrors the path resolution Open uses. In play mode READ_BINARY reports true without
			// touching the disk because its path names a Resources asset, WRITE_BINARY checks
			// persistentDataPath/<path>.bytes, and the text modes report false. In the editor both
			// binary modes check Assets/Resources/<path>.bytes, and the text modes check the path
			// exactly as given.
			bool	check	= false;
			string	regpath = string.Empty;
			
			if(Application.isPlaying)
			{
				if(mode == OPENMODE.READ_BINARY)
				{
					regpath = path;
					check = true;
				}
				else if(mode == OPENMODE.WRITE_BINARY)
				{
					regpath = string.Format("{0}/{1}.bytes", Application.persistentDataPath, path);
					check = File.Exists(regpath);
				}
			}
			else
			{
				if((mode == OPENMODE.READ_BINARY) || (mode == OPENMODE.WRITE_BINARY))
				{
					// Example: "save/slot1" resolves to Application.dataPath +
					// "/Resources/save/slot1.bytes".
					regpath = Application.dataPath + "/Resources/" + path + ".bytes";
					check = File.Exists(regpath);
				}
				else if((mode == OPENMODE.READ_TEXT) || (mode == OPENMODE.WRITE_TEXT))
				{
					regpath = path;
					check = File.Exists(regpath);
				}
			}

			return check;
		}
		/// <summary>
		/// Opens path in the given mode and returns the mode reached, or NONE on failure. A found
		/// file is read or rewritten. A missing file is created for writing even when a read mode
		/// was asked, so Open(READ_BINARY, "x") on a missing editor file returns WRITE_BINARY. In
		/// play mode a text mode leaves the path empty, the create throws inside its try, and the
		/// result is NONE.
		/// </summary>
		public OPENMODE Open(OPENMODE mode, string path)
		{
			bool	check = false;
			string	regpath = string.Empty;

			// Cleared before anything else so every branch that fails or is skipped leaves NONE
			// behind.
			this.eOpenModeReturn = OPENMODE.NONE;
			this.eOpenModePut = mode;
			
			if(Application.isPlaying)
			{
				if(this.eOpenModePut == OPENMODE.READ_BINARY)
				{
					regpath = path;
					check = true;
				}
				else if(this.eOpenModePut == OPENMODE.WRITE_BINARY)
				{
					// In play mode this uses the same path Exists checks for the same mode.
					regpath = string.Format("{0}/{1}.bytes", Application.persistentDataPath, path);
					check = File.Exists(regpath);
				}
			}
			else
			{
				if((this.eOpenModePut == OPENMODE.READ_BINARY) || (this.eOpenModePut == OPENMODE.WRITE_BINARY))
				{
					regpath = Application.dataPath + "/Resources/" + path + ".bytes";
					check = File.Exists(regpath);
				}
				else if((this.eOpenModePut == OPENMODE.READ_TEXT) || (this.eOpenModePut == OPENMODE.WRITE_TEXT))
				{
					regpath = path;
					check = File.Exists(regpath);
				}
			}

			if(check)
			{
				switch(this.eOpenModePut)
				{
				case OPENMODE.READ_BINARY:
					if(Application.isPlaying == true)
					{
						this.FileReadBinaryInGame(regpath);
					}
					else
					{
						this.FileReadBinaryEditor(regpath);
					}
					break;
				case OPENMODE.WRITE_BINARY:		
					FileWriteBinary(regpath);
					break;
				case OPENMODE.READ_TEXT:
					if(Application.isPlaying == true)
					{
						this.FileReadTextInGame(regpath);
					}
					else
					{
						this.FileReadTextEditor(regpath);
					}
					break;
				case OPENMODE.WRITE_TEXT:		
					FileWriteText(regpath);
					break;
				}	
			}
			else if((this.eOpenModePut == OPENMODE.READ_BINARY) || (this.eOpenModePut == OPENMODE.WRITE_BINARY))
			{
				// Reached when the resolved file does not exist, whichever of the two binary modes
				// was requested.
				this.FileCreateBinary(regpath);
			}
			else if((this.eOpenModePut == OPENMODE.READ_TEXT) || (this.eOpenModePut == OPENMODE.WRITE_TEXT))
			{
				this.FileCreateText(regpath);
			}
				
			return this.eOpenModeReturn;
		}
		/// <summary>
		/// File.Create creates the file or truncates an existing one, then a BinaryWriter is
		/// wrapped around it.
		/// </summary>
		private void FileCreateBinary(string path)
		{
			this.sSavePath = path;

			try
			{
				this.stream = File.Create(sSavePath);
				this.binarywriter = new BinaryWriter(stream);

				this.eOpenModeReturn = OPENMODE.WRITE_BINARY;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}
		/// <summary>
		/// File.Delete does not throw for a missing file; the file is then created empty, so the
		/// previous content is always lost.
		/// </summary>
		private void FileWriteBinary(string path)
		{
			this.sSavePath = path;

			try
			{	
				System.IO.File.Delete(sSavePath);

				this.stream = System.IO.File.Create(sSavePath);
				this.binarywriter = new BinaryWriter(stream);

				this.eOpenModeReturn = OPENMODE.WRITE_BINARY;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}

		/// <summary>
		/// Builds a path next to the platform's data folders. On iOS it drops the last five
		/// characters of dataPath, then the last path segment, and appends Documents, so
		/// ".../App/Game.app/Data" with "a.dat" gives ".../App/Documents/a.dat". On Android and
		/// elsewhere it puts the file in the parent of persistentDataPath or dataPath.
		/// </summary>
		public string pathForDocumentsFile(string filename)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(Path.Combine(path, "Documents"), filename);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				string path = Application.persistentDataPath;
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(path, filename);
			}
			else
			{
				string path = Application.dataPath;
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(path, filename);
			}
		}

		/// <summary>
		/// In play mode the path is a Resources asset name; a missing asset leaves ta null, the
		/// dereference throws inside the try, and the mode stays NONE.
		/// </summary>
		private void FileReadBinaryInGame(string path)
		{
			this.sSavePath = path;
			
			try
			{
				TextAsset ta = Resources.Load(this.sSavePath) as TextAsset;
				this.stream = new MemoryStream(ta.bytes);
				
				m_BinaryReader = new BinaryReader(this.stream);
				
				this.eOpenModeReturn = OPENMODE.READ_BINARY;
			}
			catch(Exception e)
			{
				
				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}
		/// <summary>
		/// Opens the file read-only from disk; any open error leaves the mode at NONE.
		/// </summary>
		private void FileReadBinaryEditor(string path)
		{			
			this.sSavePath = path;

			try
			{	
				this.stream = File.Open(this.sSavePath, FileMode.Open, FileAccess.Read);
				this.binaryreader = new BinaryReader(this.stream);
					
				this.eOpenModeReturn = OPENMODE.READ_BINARY;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}	
		}

		/// <summary>
		/// File.CreateText creates or overwrites a UTF-8 text file.
		/// </summary>
		private void FileCreateText(string path)
		{
			this.sSavePath = path;

			try
			{
				this.streamwriter = File.CreateText(this.sSavePath);
				this.eOpenModeReturn = OPENMODE.WRITE_TEXT;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}
		/// <summary>
		/// Deletes first, then creates a fresh text file, so earlier lines are always discarded.
		/// </summary>
		private void FileWriteText(string path)
		{
			this.sSavePath = path;
			
			try
			{
				File.Delete(this.sSavePath);
				this.streamwriter = File.CreateText(this.sSavePath);
				this.eOpenModeReturn = OPENMODE.WRITE_TEXT;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}

		/// <summary>
		/// Same Resources-based loading as the binary in-game read, but wrapped in a StreamReader
		/// for line-by-line reads.
		/// </summary>
		private void FileReadTextInGame(string path)
		{
			this.sSavePath = path;
			
			try
			{
				TextAsset ta = Resources.Load(this.sSavePath) as TextAsset;
				this.stream = new MemoryStream(ta.bytes);
				
				this.streamreader = new StreamReader(this.stream);
				
				this.eOpenModeReturn = OPENMODE.READ_TEXT;
			}
			catch(Exception e)
			{

				this.eOpenModeReturn = OPENMODE.NONE;
			}
		}
		/// <summary>
		/// File.OpenText opens an existing UTF-8 file for reading.
		/// </summary>
		private void FileReadTextEditor(string path)
		{
			this.sSavePath = path;
			
			try
			{	
				this.streamreader = File.OpenText(this.sSavePath);

				this.eOpenModeReturn = OPENMODE.READ_TEXT;
			}
			catch(Exception e)
			{
				this.eOpenModeReturn = OPENMODE.NONE;
			}	
		}

		/// <summary>
		/// Deletes only Assets/Resources/&lt;fileName&gt;.bytes; a missing file or any deletion
		/// error is silently ignored.
		/// </summary>
		public void Remove(string fileName)
		{
			try
			{
				if(System.IO.File.Exists(Application.dataPath + "/Resources/" + fileName + ".bytes"))
				{		
					System.IO.File.Delete(Application.dataPath + "/Resources/" + fileName + ".bytes");
				}
			}
			catch(Exception e)
			{
				
			}  
		}

		/// <summary>
		/// Skipped entirely when the last Open failed. Otherwise each property is set to null, and
		/// each setter closes the object it held.
		/// </summary>
		public void Close()
		{
			if(this.eOpenModeReturn == OPENMODE.NONE)
			{
				return;
			}

			try
			{
				this.stream				= null;
				this.binaryreader		= null;
				this.binarywriter		= null;
				this.streamreader		= null;
				this.streamwriter		= null;
			}
			catch(Exception e)
			{
				
			}
		}

		/// <summary>
		/// Binary mode writes a length-prefixed string that readString reads back with ReadString;
		/// text mode writes it as its own line. In any other mode nothing is written.
		/// </summary>
		public void Write(string value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				// Any write error is rethrown as a plain Exception naming the requested mode and
				// the path.
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		/// <summary>
		/// Text mode writes the number's string form on its own line, which readFloat parses back
		/// with Convert.ToSingle.
		/// </summary>
		public void Write(float value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(long value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(int value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{				
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(short value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(char value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(bool value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public void Write(byte value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value);
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		/// <summary>
		/// Binary mode writes the raw bytes with no length, so the reader must pass the count to
		/// readBytes1. Text mode writes one Base64 line, with an empty line for null.
		/// </summary>
		public void Write(byte[] value)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.WRITE_BINARY:
					this.binarywriter.Write(value, 0, value.Length);
					break;
				case OPENMODE.WRITE_TEXT:
					this.streamwriter.WriteLine(value == null ? string.Empty : Convert.ToBase64String(value));
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = Write( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}


		/// <summary>
		/// In text mode ReadLine returns null once the end of the file is reached.
		/// </summary>
		public string readString()
		{
			string result = string.Empty;

			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadString();
					break;
				case OPENMODE.READ_TEXT:
					result = streamreader.ReadLine();
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readString( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}

			return result;
		}
		public float readFloat()
		{
			float result = 0.0f;
			
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadSingle();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToSingle(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readFloat( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}

			return result;
		}
		/// <summary>
		/// result is left unchanged when the current mode is not a read mode, as in readShort,
		/// readChar and readByte.
		/// </summary>
		public void readLong(ref Int64 result)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadInt64();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToInt64(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readLong( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		public int readInt()
		{
			int result = 0;
			
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadInt32();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToInt32(streamreader.ReadLine());
					break;
				}
			}
			catch(Exception e)
			{
				// This message also carries the reached mode and the inner exception's message and
				// source, which the other read methods leave out.
				throw new Exception("실패 = readInt( InPut - " + this.eOpenModePut + ", Return - " + this.eOpenModeReturn + " : " + this.sSavePath + " ) - " + e.Message + " : " + e.Source);
			}

			return result;
		}
		public void readShort(ref Int16 result)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadInt16();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToInt16(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readShort( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		/// <summary>
		/// Convert.ToChar requires the line to hold exactly one character, which Write(char)
		/// produces.
		/// </summary>
		public void readChar(ref char result)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadChar();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToChar(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readChar( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		/// <summary>
		/// Text mode parses "True" or "False", the form Write(bool) puts on each line.
		/// </summary>
		public bool readBoolean()
		{
			bool result = false;
			
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadBoolean();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToBoolean(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readBoolean( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
			
			return result;
		}
		public void readByte(ref byte result)
		{
			try
			{
				switch(this.eOpenModeReturn)
				{
				case OPENMODE.READ_BINARY:
					result = binaryreader.ReadByte();
					break;
				case OPENMODE.READ_TEXT:
					result = Convert.ToByte(streamreader.ReadLine());
					break;
				}
			}
			catch
			{
				throw new Exception("실패 = readByte( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
		/// <summary>
		/// Binary mode reads iSize bytes, or fewer if the stream ends first. Text mode ignores
		/// iSize and decodes one Base64 line, so an empty line gives an empty array.
		/// </summary>
		public void readBytes1(ref byte[] result, int iSize)
		{
			try
			{
				switch (this.eOpenModeReturn)
				{
					case OPENMODE.READ_BINARY:
						result = binaryreader.ReadBytes(iSize);
						break;
					case OPENMODE.READ_TEXT:
						result = Convert.FromBase64String(streamreader.ReadLine());
						break;
				}
			}
			catch
			{
				throw new Exception("실패 = readBytes( " + this.eOpenModePut + " : " + this.sSavePath + " )");
			}
		}
	}
}
