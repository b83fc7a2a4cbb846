/*
 * Holds five strings describing one data provider: its name, the short and full class name and the
 * short and full assembly name. DataProviderDescriptionCollection matches only on the short names
 * and the provider name.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Summary description for ProviderDescription.
	/// </summary>
	[Serializable]
	public class ProviderDescription
	{
		private string providerName;
		private string className;
		private string classFullName;
		private string assemblyName;
		private string assemblyFullName;
		
		public ProviderDescription(string aProviderName, 
								   string aClassName, string aClassFullName, 
								   string aAssemblyName, string aAssemblyFullName)
		{
			providerName		= aProviderName;
			className			= aClassName;
			classFullName		= aClassFullName;
			assemblyName		= aAssemblyName;
			assemblyFullName	= aAssemblyFullName;
		}

		/// <summary>
		/// Leaves every field null; the properties must be set before the description can match a
		/// lookup.
		/// </summary>
		public ProviderDescription()
		{
			
		}

		public string ProviderName
		{
			get {return providerName;}
			set {providerName = value;}
		}

		public string ClassName
		{
			get {return className;}
			set {className = value;}
		}

		public string ClassFullName
		{
			get{return classFullName;}
			set{classFullName = value;}
		}

		public string AssemblyFullName
		{
			get {return assemblyFullName;}
			set {assemblyFullName = value;}
		}

		public string AssemblyName
		{
			get {return assemblyName;}
			set {assemblyName = value;}
		}
	}
}
