using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Contains the properties needed to define a complete master class
	/// </summary>
	public class MasterClassProperty
	{
		#region Private fields
		/// <summary>
		/// Holds the name of the property
		/// </summary>
		private string name = "";
		/// <summary>
		/// Holds the type of the property
		/// </summary>
		private Type propertyType;
		/// <summary>
		/// Holds the string version of the type
		/// </summary>
		private string properyTypeString = "";
		/// <summary>
		/// Is the property readonly
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// Do we need to auto change the case of the property
		/// </summary>
		private bool autoCase = true;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the MasterClassProperty class.
		/// </summary>
		public MasterClassProperty()
		{}
		/// <summary>
		/// Initializes a new instance of the MasterClassProperty class. Allows the caller to set the property type.
		/// </summary>
		/// <param name="aName">The name of the new property</param>
		/// <param name="aType">The type of the property</param>
		/// <param name="aReadOnly">True if the property should be readonly</param>
		public MasterClassProperty(string aName, Type aType, bool aReadOnly) 
		{
			// ProperyTypeString is not set here and stays empty, and AutoCase keeps its default of
			// true.
			name = aName;
			propertyType = aType;
			readOnly = aReadOnly;
		}
		#endregion

		#region Class properties
		/// <summary>
		/// Gets/sets the name of the propery. The name must be unique per MasterObject
		/// </summary>
		public string Name
		{
			// The setter does not check uniqueness, and MasterClassPropertyCollection.IndexOf
			// trims names, so " Id" and "Id" count as the same name there.
			get {return name;}
			set {name = value;}
		}
		/// <summary>
		/// Gets/sets the type of the property. Must be a valid .Net type
		/// </summary>
		public Type PropertyType
		{
			get {return propertyType;}
			set {propertyType = value;}
		}
		/// <summary>
		/// Gets/sets the string equivalent the type
		/// </summary>
		public string ProperyTypeString
		{
			// Neither this setter nor PropertyType updates the other, so the two can disagree.
			get {return properyTypeString;}
			set {properyTypeString = value;}
		}
		/// <summary>
		/// Gets/sets whether the property should be readonly
		/// </summary>
		public bool ReadOnly
		{
			get {return readOnly;}
			set {readOnly = value;}
		}
		/// <summary>
		/// If set to <c>True</c> automatically upper cases the first letter of the referenced property.
		/// </summary>
		public bool AutoCase
		{
			// Both constructors leave this true.
			get {return autoCase;}
			set {autoCase = value;}
		}

		#endregion
	}
}
