/*
 * Typed 64-bit integer view over a MasterMemberInfo member: both constructors set nativeDataType
 * to long, Value and OldValue convert the base's current and original values with Convert.ToInt64,
 * and the Value setter hands the new number to the base SetValue.
 */
using System;
using System.Data.SqlClient;

using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
    [Serializable]
    public class LongMemberInfo : MasterMemberInfo
    {
        public LongMemberInfo()
        {
            nativeDataType = typeof(long);
        }

        public LongMemberInfo(MasterDataObject aOwner, bool aIsKey, bool aIgnoreUpdate, string aFieldName, bool aIsReadOnly, bool aAutoSyncKey)
            : base(aOwner, aIsKey, aIgnoreUpdate, aFieldName, aIsReadOnly, aAutoSyncKey)
        {
            nativeDataType = typeof(long);
        }

        public long Value
        {
            // A stored value outside the long range makes Convert.ToInt64 throw OverflowException.
            get { return Convert.ToInt64(this.GetConvertableValue()); }
            set { this.SetValue(value); }
        }

        public long OldValue
        {
            get { return Convert.ToInt64(this.GetConvertableOldValue()); }
        }

    }
}
