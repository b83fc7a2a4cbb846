using System;
using System.Data;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime;

namespace SyleTec.Design {
	public sealed class ClassPropertyHelper {
		#region Constructor(s)
		private ClassPropertyHelper() {
		}
		#endregion Constructor(s)

		#region Public Methods

		#region CreateClassProperty
		/// <summary>
		/// The name comes from the column caption, not from ColumnName.
		/// </summary>
		public static ClassProperty CreateClassProperty(DataColumn aColumn) {
			if (aColumn == null)
				throw new ArgumentNullException("aColumn");

			ClassProperty p = new ClassProperty();
			p.Name = aColumn.Caption;
			p.PropertyType = aColumn.DataType;
			return p;
		}
		#endregion CreateClassProperty

		#region MembersNeedsMerge
		public static bool MembersNeedsMerge(MasterClassPropertyCollection aNew, MasterClassPropertyCollection aOld) {
			if (aNew == null)
				throw new ArgumentNullException("aNew");

			if (aOld == null)
				throw new ArgumentNullException("aOld");

			// Differing counts always need a merge; otherwise a merge is needed only when some
			// name and type pair is missing from the old collection.
			if (aNew.Count != aOld.Count)
				return true;

			// Members are equal if the old contains all new items.
			foreach (ClassProperty p in aNew) {
				if (aOld.IndexOf(p.Name, p.PropertyType) == -1)
					return true;
			}

			return false;
		}
		#endregion MembersNeedsMerge

		#region MergeMembers
		public static void MergeMembers(MasterClassPropertyCollection aNew, MasterClassPropertyCollection aOldAndTarget) {
			if (aNew == null)
				throw new ArgumentNullException("aNew");

			if (aOldAndTarget == null)
				throw new ArgumentNullException("aOldAndTarget");

			// Matching old properties, by name and type, replace their new entries so existing
			// objects are kept; this changes aNew as well. Unmatched old ones are dropped.
			foreach (ClassProperty p in aOldAndTarget) {
				// see if a propery with same name also exists in new collection.
				int idx = aNew.IndexOf(p.Name, p.PropertyType);

				// if yes, then replace with old property. Otherwise ignore.
				if (idx > -1) {
					aNew[idx] = p;
				}
			}

			// clear out old and add new properties.
			aOldAndTarget.Clear();
			// The target ends up in aNew's order.
			foreach (ClassProperty p in aNew) {
				aOldAndTarget.Add(p);
			}
		}
		#endregion MergeMembers

		#endregion Public Methods
	}
}
