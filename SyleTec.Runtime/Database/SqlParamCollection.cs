using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SyleTec.Runtime.Database
{
  /// <summary>
  /// Collection Wrapping SqlParameter's
  /// </summary>
  [Serializable]
  public class SqlParamCollection : List<SqlParameter>
  {
    /// <summary>
    /// Find the position of the SqlParameter by name
    /// </summary>
    /// <param name="aParameterName">Name of the Parameter</param>
    /// <returns>Position of the Parameter or -1</returns>
    public int IndexOf (string aParameterName)
    {
      return this.IndexOf(aParameterName, false);
    }

    /// <summary>
    /// Find the position of the SqlParameter by name w/case
    /// </summary>
    /// <param name="aParameterName">Name of the Parameter</param>
    /// <param name="aCheckCase">Case Sensitive</param>
    /// <returns>Position of the Parameter or -1</returns>
    public int IndexOf (string aParameterName, bool aCheckCase)
    {
      if(aParameterName == null)
        throw new ArgumentNullException("aParameterName");

      for(int i = 0; i < this.Count; ++i)
      {
        SqlParameter param = this[i];
        if(aCheckCase)
        {
          if(param.ParameterName == aParameterName)
            return i;
        }
        else
        {
          // Without case checking, both names are also trimmed and compared ignoring case, so "
          // @Id" matches "@id". The case-sensitive branch compares exactly, with no trimming.
          // Either way the first match wins.
          if(String.Compare(param.ParameterName.Trim(), aParameterName.Trim(), true) == 0)
            return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Quick transfer method
    /// </summary>
    /// <param name="aTarget">Fill</param>
    public void CopyInto(SqlParamCollection aTarget)
    {
      if(aTarget == null)
        throw new ArgumentNullException("aTarget");

      // The target is emptied first, so it ends up holding exactly these parameters. They are the
      // same SqlParameter instances, not copies.
      aTarget.Clear();

      foreach(SqlParameter param in this)
        aTarget.Add(param);
    }

    /// <summary>
    /// Check basic type equality
    /// </summary>
    /// <param name="aCompare">Collection to compare with</param>
    /// <returns>True if count and parameter types match</returns>
    public bool DefinitionEqual(SqlParamCollection aCompare)
    {
      // Count
      if(aCompare.Count != this.Count)
        return false;

      // Only SqlDbType is compared, position by position. The same types in a different order
      // count as unequal, and names and values are ignored.
      for(int i = 0; i < this.Count; i++)
      {
        if(this[i].SqlDbType != aCompare[i].SqlDbType)
          return false;
      }
      
      return true;
    }

    /// <summary>
    /// Clone it to a new collection
    /// </summary>
    /// <returns>A new collection</returns>
    public SqlParamCollection CloneCollection()
    {
      // This is a shallow clone: a new list over the same SqlParameter objects.
      SqlParamCollection newCollection = new SqlParamCollection();
      newCollection.AddRange(this);
      return newCollection;
    }
  }
}
