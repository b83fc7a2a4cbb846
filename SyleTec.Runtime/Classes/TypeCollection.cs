using System;
using System.Collections.Generic;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Classes
{
    /// <summary>
    /// Strongly typed <c>Type</c> collection class.
    /// </summary>
    public class TypeCollection : List<Type>
    {
        /// <summary>
        /// Compares this instances contents with another.
        /// </summary>
        /// <param name="aCompare">The other TypeCollection</param>
        /// <returns>True if the collections are encounter as equal</returns>
        public bool CollectionsAreEqual(TypeCollection aCompare)
        {
            // Order matters: the same types in a different order count as unequal.
            if (this.Count != aCompare.Count) return false;

            for (int i = 0; i < aCompare.Count; i++)
                if (this[i] != aCompare[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Adds all the <c>DBType</c>s in the <c>aParameters aParameters</c> as <c>Type</c> objects to the collection
        /// </summary>
        /// <param name="aParameters">the source collection</param>
        public void FillCollection(SqlParamCollection aParameters)
        {
            this.Clear();
            // Clears first, so the result holds exactly one Type per parameter, in parameter
            // order. CollectionsAreEqual compares that order.
            foreach (System.Data.SqlClient.SqlParameter param in aParameters) Add(TriangleDBTypeCollection.GetNativeType(param.SqlDbType));
        }

    }
}
