/*
 * Attribute placed on methods to tag them with a provider id string, which is set once at
 * construction and read back through ProviderId.
 */
using System;

namespace SyleTec.Runtime.Classes
{
  /// <summary>
  ///  Provider Extended Properties
  /// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ProviderAttribute : System.Attribute
	{
		private readonly string id;

		public ProviderAttribute(string aProviderId)
		{
			id = aProviderId;
		}

		public string ProviderId
		{
			get
			{ 
				return id; 
			}
		}
	}
}
