/*
 * Holds a code file as settings: its text, a subscript string, the FileInfo that locates it on
 * disk and a read-only flag, on top of the name and comment of Settings. ReadFile loads the text
 * from the FileInfo's full path and WriteFile saves it back, so CodeFileDiskAttribute must be set
 * before either is called. Equality is by summed hash code of all these members plus the base name
 * and comment.
 */
using System;
using IxvaTro.SystemMappings.Settings.Interfaces;
using System.IO;

namespace IxvaTro.SystemMappings.Settings
{
	[Serializable()]
	public class CodeFileSettings : Settings, ICodeFileSettings
	{
		/// <summary>
		/// Leaves every member null or false; only the base ID is set.
		/// </summary>
		public CodeFileSettings()
		{
		}

		public CodeFileSettings(string aName, string aComment, string aFileContent, string aFileSubscript, FileInfo aCodeFileDiskAttribute, bool isReadOnly)
			: base(aName, aComment)
		{
			FileContent = aFileContent;
			FileSubscript = aFileSubscript;
			CodeFileDiskAttribute = aCodeFileDiskAttribute;
			ReadOnly = isReadOnly;
		}

		public override int GetHashCode()
		{
			int Result = 0;
			if (this.FileContent != null)
				Result = Result + this.FileContent.GetHashCode();
			if (this.FileSubscript != null)
				Result = Result + this.FileSubscript.GetHashCode();
			if (this.CodeFileDiskAttribute != null)
				Result = Result + this.CodeFileDiskAttribute.GetHashCode();
			Result = Result + this.ReadOnly.GetHashCode();

			// The ID Guid is not part of the hash, so two settings with different IDs can still be
			// equal.
			return base.GetHashCode() + Result;
		}

		#region IEquatable<ISettings> Members

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			ICodeFileSettings other = obj as ICodeFileSettings;
			if (other == null)
			{
				return false;
			}
			else
			{
				return Equals(other);
			}
		}
		#endregion
		#region Fields
		private string fileContent;
		#endregion

		#region Properties
		public string FileContent
		{
			get { return fileContent; }
			set { fileContent = value; }
		}
		#endregion

		#region Fields
		private string fileSubscript;
		#endregion

		#region Properties

		public string FileSubscript
		{
			get { return fileSubscript; }
			set { fileSubscript = value; }
		}
		#endregion

		#region Fields
		private FileInfo codeFileDiskAttribute;
		#endregion

		#region Properties
		public FileInfo CodeFileDiskAttribute
		{
			get { return codeFileDiskAttribute; }
			set { codeFileDiskAttribute = value; }
		}
		#endregion

		#region Fields

		private Boolean readOnly = false;
		#endregion

		#region Properties
		public Boolean ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}
		#endregion

		#region Methods
		public void ReadFile()
		{
			// Throws if CodeFileDiskAttribute is null or the file cannot be opened; the
			// StreamReader detects the encoding from a byte order mark and otherwise reads UTF-8.
			FileStream Source = File.OpenRead(this.CodeFileDiskAttribute.FullName);
			TextReader SourceReader = new StreamReader(Source);
			this.FileContent = SourceReader.ReadToEnd();
			Source.Close();
			SourceReader.Close();
		}

		public void WriteFile()
		{
			// File.Create replaces an existing file's contents. A null FileContent writes nothing,
			// leaving an empty file.
			FileStream Destination = File.Create(this.CodeFileDiskAttribute.FullName);
			TextWriter DestinationWriter = new StreamWriter(Destination);
			DestinationWriter.Write(this.FileContent);
			// Flushing before the stream is closed is needed: closing the FileStream alone would
			// drop text still buffered in the writer.
			DestinationWriter.Flush();
			Destination.Close();
			DestinationWriter = null;
		}
		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			// The clone shares the same FileInfo object and gets a new ID from the base
			// constructor.
			return new CodeFileSettings(this.Name, this.Comment, this.FileContent, this.FileSubscript, this.CodeFileDiskAttribute, this.ReadOnly);
		}
		#endregion

		#region IEquatable<ICodeFileSettings> Members

		public bool Equals(ICodeFileSettings other)
		{
			if (other == null)
			{
				return false;
			}
			else
			{
				return (this.GetHashCode() == other.GetHashCode());
			}
		}
		#endregion
	}
}
