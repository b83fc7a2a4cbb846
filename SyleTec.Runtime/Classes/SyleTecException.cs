/*
 * Serializable application exception with the usual constructors; the protected one takes
 * SerializationInfo so the runtime can rebuild the exception after serialization.
 */
using System;
using System.Runtime.Serialization;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class SyleTecException : Exception
	{
		public SyleTecException() 
			: base() 
		{
		}

		public SyleTecException(string aMessage) 
			: base(aMessage) 
		{
		}

		public SyleTecException(string message, Exception innerException) 
			: base(message, innerException) 
		{
		}

		protected SyleTecException(SerializationInfo info, StreamingContext context) 
			: base(info, context) 
		{
		}
	}
}
