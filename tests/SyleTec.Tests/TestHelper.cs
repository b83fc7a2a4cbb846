/*
 * Writes a data class source file without opening the product's dialog, by filling a
 * ClassGenerator with a main, a collection and an info class definition. The info class's members
 * come from DataProviderForm's private CreateInfoProperties, reached by reflection.
 */
using System.Reflection;
using SyleTec.Design;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Classes;

namespace SyleTec.Tests
{
    /// <summary>
    /// Builds what the product's dialogs would build, for tests that start behind them.
    /// </summary>
    public static class TestHelper
    {
        /// <summary>
        /// The three classes of a data class as DataProviderForm.GenerateClass defines them (its info members by the form's
        /// own CreateInfoProperties); returns the file written.
        /// </summary>
        public static string GenerateDataClasses(string aDirectory, string aNameSpace, string aClassName, MasterClassPropertyCollection aMembers)
        {
            var gen = new ClassGenerator(aDirectory, aNameSpace);
            gen.Imports.Add("System");
            gen.Imports.Add("System.Text");

            var mainClass = new ClassDefinition(aClassName) { ClassType = ClassType.DataClass, BaseType = typeof(MasterDataObject) };
            // The members must be in mainClass.Properties before CreateInfoProperties reads them
            // below.
            aMembers.CopyInTo(mainClass.Properties);

            var infoClass = new ClassDefinition(MemberInfoHelper.CreateInfoClassName(aClassName)) { ClassType = ClassType.DataInfoClass, BaseType = typeof(MasterInfoClass) };
            // Called before the Info property is added, so Info itself does not become a member of
            // the info class.
            var infoProperties = (MasterClassPropertyCollection)typeof(DataProviderForm).GetMethod("CreateInfoProperties", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { mainClass.Properties });
            infoProperties.CopyInTo(infoClass.Properties);
            mainClass.Properties.Add(new ClassProperty { Name = "Info", ProperyTypeString = infoClass.ClassName, ReadOnly = true });

            var collClass = new ClassDefinition(MemberInfoHelper.CreateCollectionClassName(aClassName))
            {
                ClassType = ClassType.DataCollectionClass,
                BaseType = typeof(MasterDataObjectCollection),
                CollectionItemType = aClassName
            };
            // The indexer is written as a property whose name is the whole indexer signature.
            collClass.Properties.Add(new ClassProperty { Name = "this[int aIndex]", AutoCase = false, ProperyTypeString = aClassName, ReadOnly = false });

            gen.Classes.Add(mainClass);
            gen.Classes.Add(collClass);
            gen.Classes.Add(infoClass);
            // Writes all three classes to one file in aDirectory, whose path ClassFileName then
            // returns.
            gen.GenerateClass();
            return gen.ClassFileName;
        }
    }
}
