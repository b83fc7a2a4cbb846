/*
 * Describes a table column whose setters keep it consistent: a primary key cannot allow nulls, a
 * type with a fixed length from TriangleDBTypeCollection dictates Length, and names may not
 * contain spaces. The collection can start with a non-nullable primary key ID column of unique
 * identifier type.
 */
using System;
using System.Collections.Generic;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Database
{
	public class SqlTableColumn
	{
		private bool primaryKey;
		private Guid id = Guid.NewGuid();
		private string name = "MyColumn1";
		private Guid dbTypeId = DBTypeConstants.NVarcharId;
		private int length = 50;
		private bool allowNull = true;

		#region Constructors
		public SqlTableColumn()
		{
		}

		/// <summary>
		/// Setter order matters: PrimaryKey runs before AllowNull, so for a key column aAllowNull
		/// is ignored and allowNull stays false; an invalid name throws before anything else is
		/// set.
		/// </summary>
		public SqlTableColumn(string aName, Guid aTypeID, bool aPrimaryKey, bool aAllowNull)
		{
			this.Name = aName;
			this.DBTypeId = aTypeID;
			this.PrimaryKey = aPrimaryKey;
			this.AllowNull = aAllowNull;
		}
		#endregion

		#region Public Properties
		public Guid Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public string Name
		{
			get { return this.name; }
			set
			{
				if (NameIsValid(value))
					this.name = value;
				else
					throw new SyleTecException("Name is not valid");
			}
		}

		public Guid DBTypeId
		{
			get { return this.dbTypeId; }
			// A type whose GetDBTypeLength is not -1 overwrites length; -1 keeps the current
			// length, for example the default 50.
			set
			{
				this.dbTypeId = value;
				int typeLength = TriangleDBTypeCollection.GetDBTypeLength(value);
				if (typeLength != -1)
					this.length = typeLength;
			}
		}

		public int Length
		{
			get { return this.length; }
			set
			{
				// Writes are silently ignored for fixed-length types.
				if (CanSetLength())
					this.length = value;
			}
		}

		public bool AllowNull
		{
			get { return this.allowNull; }
			set
			{
				if (CanSetAllowNull())
					this.allowNull = value;
			}
		}

		public bool PrimaryKey
		{
			get { return this.primaryKey; }
			set
			{
				this.primaryKey = value;
				if (value)
					this.allowNull = false;
			}
		}
		#endregion

		#region Private Methods
		private static bool NameIsValid(string aName)
		{
			// Only a space is rejected; tabs and other characters pass, and a null name throws on
			// IndexOf.
			return aName.IndexOf(' ', 0) < 0;
		}

		private bool CanSetAllowNull()
		{
			return !this.primaryKey;
		}

		private bool CanSetLength()
		{
			return TriangleDBTypeCollection.GetDBTypeLength(this.dbTypeId) == -1;
		}
		#endregion
	}

	public class SqlTableColumnCollection : List<SqlTableColumn>
	{
		public SqlTableColumnCollection()
		{
		}

		public SqlTableColumnCollection(bool aAutoCreateIdColumn)
		{
			if (aAutoCreateIdColumn)
				this.Add(new SqlTableColumn("ID", DBTypeConstants.UniqueIdentifierId, true, false));
		}
	}
}
