/*
 * Adds two settable values to the name-based base definition: a ClassType that starts as None and
 * a collection item type name that starts empty.
 */
namespace SyleTec.Runtime.Classes
{
	public class ClassDefinition: MasterClassDefinition
	{
		private ClassType classType = ClassType.None; 
		private string collectionItemType = "";

		public ClassDefinition(string aClassName)
			: base(aClassName)
		{}

		#region Public Properties
		public ClassType ClassType
		{
			get { return this.classType; }
			set { this.classType = value; }
		}

		public string CollectionItemType
		{
			get { return this.collectionItemType; }
			set { this.collectionItemType = value; }
		}
		
		#endregion
	}
}
