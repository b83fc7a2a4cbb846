using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyleTec.Runtime.Utils
{
	/// <summary>
	/// Helper class for different object operations
	/// </summary>
	public class ObjectHelper
	{
		/// <summary>
		/// Private constructor: the class only exposes static members and is never instantiated.
		/// </summary>
		private ObjectHelper()
		{
		}
                
		/// <summary>
		/// Checks whether two objects are equal. This means either:<br/>
		/// - both source and differed are null<br/>
		/// - both objects are DBNull.Value<br/>
		/// - the first is not null and does eqaul the second
		/// </summary>
    /// <param name="aSource">Object One</param>
    /// <param name="aDiffered">Object Two</param>
    /// <returns>True for equal, False for Diffrered</returns>
    public static bool ObjectsAreEqual(object aSource, object aDiffered)
    {
      bool areEqual;
			
      // Worked cases: (null, null) gives true, (DBNull, DBNull) gives true, (null, DBNull) gives
      // false, (DBNull, null) gives false, and (5, 5) gives true. Otherwise the result comes from
      // aSource.Equals, so the first argument's Equals decides.
      if( aSource != DBNull.Value || aDiffered != DBNull.Value )
        if( aSource != null || aDiffered != null )
          areEqual = aSource != null &&
                     aSource != DBNull.Value &&
                     aSource.Equals(aDiffered);
        else
          areEqual = true;
      else
        areEqual = true;
			
      return areEqual;
    }

    /// <summary>
    /// Converts a object to a Binary Array
    /// </summary>
    /// <param name="aObject">Object to be serialized</param>
    /// <returns>The Binary data stream of the object</returns>
		public static byte[] ObjectToByteArray(object aObject)
		{
			MemoryStream stream = new MemoryStream();
			BinaryFormatter formatter = new BinaryFormatter();
			// aObject and everything it references must be serializable, or this throws
			// SerializationException.
			formatter.Serialize(stream, aObject);
			try
			{
				stream.Flush();
				stream.Position = 0;
				// ToArray copies the whole buffer whatever the Position is, so the returned array
				// is still valid after the stream is closed.
				return stream.ToArray();
			}
			finally
			{
				stream.Close();
				stream.Dispose();
			}
		}

    /// <summary>
    /// Converts a binary object back to an object
    /// </summary>
    /// <param name="aBinaryData">Binary data to be deserialized</param>
    /// <returns>The rebuilt object</returns>
    public static object ByteArrayToObject(byte[] aBinaryData)
    {
      // A null input gives null without deserializing.
      if( aBinaryData == null )
        return null;

      MemoryStream memStream = new MemoryStream(aBinaryData);
      try
      {
        memStream.Position = 0;
        BinaryFormatter bf = new BinaryFormatter();
        // The bytes must come from a BinaryFormatter serialization such as ObjectToByteArray. Any
        // exception is passed on to the caller.
        return bf.Deserialize(memStream);
      }
      catch(Exception ex)
      {
        throw ex;
      }
      finally
      {
        memStream.Close();
        memStream.Dispose();
      }
    }

	}
}
