using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
  /// <summary>
  /// Describes a MasterClass in a serializable way.
  /// </summary>
	public class MasterClassDefinition
	{
    private Type baseType;
		private string className = "";
		private string classComment = "";
    private MasterClassPropertyCollection properties = new MasterClassPropertyCollection();

		/// <summary>
		/// Only the class name is set here; ClassComment starts empty and BaseType stays null until
		/// assigned.
		/// </summary>
		public MasterClassDefinition(string aClassName)
		{
      this.className = aClassName;
      this.properties = new MasterClassPropertyCollection();
    }

    /// <summary>
    /// Comment of the class
    /// </summary>
    public string ClassComment
    {
      get{ return this.classComment; }
      set{ this.classComment = value; }
    }

    /// <summary>
    /// Name of the class
    /// </summary>
    public string ClassName
    {
      get{ return this.className; }
      set{ this.className = value; }
    }

    /// <summary>
    /// Properties of the class
    /// </summary>
    public MasterClassPropertyCollection Properties
    {
      // No setter, so callers fill the returned collection in place and the definition keeps that
      // same collection instance.
      get{ return this.properties; }
    }

    public Type BaseType
    {
      get {return baseType;}
      set {baseType = value;}
    }
  }

  
  /// <summary>
  /// Collection class for MasterClassDefinition
  /// </summary>
  public class MasterClassDefinitionCollection : List<MasterClassDefinition>
  {
  }
}
