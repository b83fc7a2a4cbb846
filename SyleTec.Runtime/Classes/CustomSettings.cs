/*
 * Stores string key/value settings in an XML file as item elements under one root element, with
 * the key and value held as attributes of each item. Reads scan the file with a forward-only
 * XmlReader and stop at the first item whose key matches. Writes load every item into a Hashtable,
 * change one entry and then rewrite the whole file. The file name is the only shared state. Only
 * the file-name constructor creates an empty file when none exists, and the parameterless one
 * leaves the name unset until FileName is assigned.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace SyleTec.Runtime.Classes
{
	public class CustomSettings
	{
		private string fileName;

		#region Constructor
		public CustomSettings(string aFileName)
		{
			this.fileName = aFileName;
			if (!File.Exists(this.fileName))
				CreateEmptySettingsFile();
		}

		public CustomSettings()
		{
		}
		#endregion

		#region Public Properties
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}
		#endregion

		#region Public Methods
		public void SetValue(string aKey, int aValue)
		{
			SetValue(aKey, Convert.ToString(aValue));
		}

		public void SetValue(string aKey, Guid aValue)
		{
			SetValue(aKey, Convert.ToString(aValue));
		}

		/// <summary>
		/// Read-modify-write: an existing key is overwritten and a new one is added, then the file
		/// is recreated from the table, so the order of items follows Hashtable enumeration rather
		/// than the previous file.
		/// </summary>
		public void SetValue(string aKey, string aValue)
		{
			Hashtable hash = GetAllValues();
			if (hash.ContainsKey(aKey))
				hash[aKey] = aValue;
			else
				hash.Add(aKey, aValue);

			XmlWriterSettings ws = new XmlWriterSettings();
			ws.Indent = true;

			XmlWriter XmlWrite = XmlWriter.Create(this.fileName, ws);

			XmlWrite.WriteStartDocument();
			XmlWrite.WriteStartElement(FrameworkConstants.XmlSettingsTag);

			foreach (DictionaryEntry entry in hash)
			{
				XmlWrite.WriteStartElement(FrameworkConstants.XmlItemTag);
				XmlWrite.WriteAttributeString(FrameworkConstants.XmlKeyTag, entry.Key.ToString());
				XmlWrite.WriteAttributeString(FrameworkConstants.XmlValueTag, entry.Value.ToString());
				XmlWrite.WriteEndElement();
			}

			XmlWrite.WriteEndElement();
			XmlWrite.Flush();

			XmlWrite.Close();
		}

		/// <summary>
		/// A missing key or an empty value yields aDefaultValue; a non-numeric stored value makes
		/// Convert.ToInt32 throw.
		/// </summary>
		public int GetInt(string aKey, int aDefaultValue)
		{
			string val = GetString(aKey);
			if (!string.IsNullOrEmpty(val))
				return Convert.ToInt32(val);
			else
				return aDefaultValue;
		}

		public Guid GetGuid(string aKey)
		{
			string val = GetString(aKey);
			if (!string.IsNullOrEmpty(val))
				return new Guid(val);
			else
				return Guid.Empty;
		}
		
		/// <summary>
		/// Returns an empty string when the file is absent or no item has the key; with duplicate
		/// keys the first one in the file wins.
		/// </summary>
		public string GetString(string aKey)
		{
			string val = "";

			if (!File.Exists(this.fileName))
				return val;

			XmlReader XmlRead;
			XmlRead = XmlReader.Create(this.fileName);

			try
			{
				while (XmlRead.Read())
				{
					if (XmlRead.Name == FrameworkConstants.XmlItemTag)
					{
						if (XmlRead[FrameworkConstants.XmlKeyTag] == aKey)
							return Convert.ToString(XmlRead[FrameworkConstants.XmlValueTag]);
					}
				}
			}
			finally
			{
				XmlRead.Close();
			}
			return "";
		}
		#endregion

		#region private methods

		private void CreateEmptySettingsFile()
		{
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.Indent = true;
			XmlWriter XmlWrite = XmlWriter.Create(this.fileName, ws);

			try
			{
				XmlWrite.WriteStartDocument();
				XmlWrite.WriteStartElement(FrameworkConstants.XmlSettingsTag);
				XmlWrite.Flush();
				XmlWrite.WriteEndElement();

			}
			finally
			{
				XmlWrite.Close();
			}
		}

		/// <summary>
		/// Hashtable.Add throws if the file holds the same key twice.
		/// </summary>
		private Hashtable GetAllValues()
		{
			Hashtable hash = new Hashtable();
			if (!File.Exists(this.fileName))
				return hash;

			XmlReader XmlRead;
			XmlRead = XmlReader.Create(this.fileName);

			try
			{
				while (XmlRead.Read())
				{
					if (XmlRead.Name == FrameworkConstants.XmlItemTag)
						hash.Add(XmlRead[FrameworkConstants.XmlKeyTag], XmlRead[FrameworkConstants.XmlValueTag]);
				}
				
				return hash;
			}
			finally
			{
				XmlRead.Close();
			}
		}
		#endregion
	}
}
