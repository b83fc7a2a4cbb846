/*
 * Keeps a list of provider descriptions and answers narrowing queries over it: the distinct
 * assembly names, then the distinct class names within one assembly, then the distinct provider
 * names for one assembly and class, and finally the single description matching all three. Every
 * match uses string.Compare, which is case-sensitive.
 */
using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// Summary description for DataProviderDescriptionCollection.
	/// </summary>
	[Serializable]
	public class DataProviderDescriptionCollection : List<ProviderDescription>
	{
		public StringCollection Assemblies
		{
			get 
			{
				StringCollection result = new StringCollection();

				foreach (ProviderDescription desc in this)
				{
					// Keeps first-seen order and drops repeats; for entries (A,X,P1), (A,X,P2),
					// (A,Y,P1) the result is just [A].
					if (result.IndexOf(desc.AssemblyName) < 0)
						result.Add(desc.AssemblyName);
				}
				return result;
			}
		}

		public StringCollection GetClasses(string aAssemblyName)
		{
			StringCollection result = new StringCollection();

			foreach (ProviderDescription desc in this)
			{
				if (string.Compare(desc.AssemblyName,aAssemblyName) == 0)
				{
					// With the same three entries, GetClasses("A") returns [X, Y].
					if (result.IndexOf(desc.ClassName) < 0)
						result.Add(desc.ClassName);
				}
			}
			return result;
		}

		/// <summary>
		/// Gets all providers that can handle these
		/// </summary>
		public StringCollection GetProviders(string aAssemblyName, string aClassName)
		{
			StringCollection result = new StringCollection();

			foreach (ProviderDescription desc in this)
			{
				if (string.Compare(desc.AssemblyName,aAssemblyName) == 0 &&
					string.Compare(desc.ClassName,aClassName) == 0)
				{
					// With the same entries, GetProviders("A","X") returns [P1, P2].
					if (result.IndexOf(desc.ProviderName) < 0)
						result.Add(desc.ProviderName);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the provider description with that specific classname
		/// </summary>
		public ProviderDescription GetProviderDescription(string aAssemblyName, 
			string aClassName, string aProviderName)
		{
			// Returns the first entry matching all three names, or null when none does; any later
			// duplicate is never reached.
			foreach (ProviderDescription desc in this)
			{
				if (string.Compare(desc.AssemblyName,aAssemblyName) == 0 &&
					string.Compare(desc.ClassName,aClassName) == 0 &&
					string.Compare(desc.ProviderName,aProviderName) == 0)
					return desc;
			}
			return null;

		}

	}
}
