/*
 * Regenerates the provider part of a region that MasterFileRewriter handles. After the base class
 * clears or fills a region, old methods tagged with the master provider id are stripped and new
 * ones are inserted. Every scenario that asks for access methods gets a Get method, placed after
 * one shared CreateNew method. Each Get signature is built from the default and scenario SQL
 * parameters. Signatures that would clash get extra object dummy parameters, and the dummy counts
 * are tracked per scenario in order.
 */
using System;
using System.Data;
using EnvDTE80;
using EnvDTE;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Classes;

namespace SyleTec.Design
{
	public sealed class ProviderFileRewriter : MasterFileRewriter
	{
		public ProviderFileRewriter(RewriteInfo aInfo)
			: base(aInfo)
		{

		}

		/// <summary>
		/// On top of the base usings, adds the parent namespace of the data provider or of the
		/// client details; other write types add only the base ones.
		/// </summary>
		protected override void AddUsingTags()
		{
			base.AddUsingTags();
			if (Info.WriteType == RewriteType.DataProvider)
				AddUsing(Info.DataProvider.ParentNamespace);
			else if (Info.WriteType == RewriteType.ClientProvider)
				AddUsing(Info.Details.ParentNameSpace);
		}

		protected override void RemoveContentFromRegion(int aStartIndex, int aEndIndex)
		{
			base.RemoveContentFromRegion(aStartIndex, aEndIndex);
			RemoveProviderEntries(aStartIndex, aEndIndex);
		}

		protected override void AddContentToRegion(int aStartIndex)
		{
			base.AddContentToRegion(aStartIndex);
			AddProviderEntries(aStartIndex);
		}

		/// <summary>
		/// Removes every line from a ProviderAttribute line containing the master provider id up to
		/// the next ProviderAttribute line; lines before the first attribute, and blocks with
		/// another id, are kept.
		/// </summary>
		private void RemoveProviderEntries(int aStartIndex, int aEndIndex)
		{
			string id = Info.MasterProvider.Id.ToString();
			bool isProviderEntry = false;
			// index only counts iterations and i is the current line: a removed line lets the next
			// one shift into i, so i advances only on kept lines and aEndIndex - aStartIndex - 1
			// lines are examined.
			for (int i = aStartIndex + 1, index = i; index < aEndIndex; index++)
			{
				// The flag changes only on attribute lines, so it carries over to the method lines
				// that follow.
				if (Lines[i].IndexOf(typeof(ProviderAttribute).FullName) > -1)
					isProviderEntry = Lines[i].IndexOf(id) > -1;
				if (isProviderEntry)
					Lines.RemoveAt(i);
				else
					i++;
			}
		}

		/// <summary>
		/// A single dummy is named aDummie without a number, and several are numbered from 1; for
		/// example ("Int32 id", 2) gives "Int32 id, Object aDummie1, Object aDummie2".
		/// </summary>
		private string CreateMethodParameterStringIncDummies(string aCurrentParams, int aDummieCount)
		{
			StringBuilder sb = new StringBuilder(aCurrentParams);
			string nr;
			for (int i = 0; i < aDummieCount; i++)
			{
				if (aDummieCount == 1)
					nr = "";
				else
					nr = Convert.ToString(i + 1);
				if (aCurrentParams.Length > 0 || i > 0)
					sb.Append(string.Format(", {0} aDummie{1}", typeof(object).Name, nr));
				else
					sb.Append(string.Format("{0} aDummie{1}", typeof(object).Name, nr));
			}
			return sb.ToString();
		}

		private string CreateMethodParameterString(SqlParamCollection aParams, bool aWithType)
		{
			StringBuilder sb = new StringBuilder("");
			for (int i = 0; i < aParams.Count; i++)
			{
				if (aWithType)
				{
					if (i == 0)
						sb.Append(string.Format("{0} {1}",
							TriangleDBTypeCollection.GetNativeType(aParams[i].SqlDbType).Name,
							aParams[i].ParameterName.Substring(1)));
					else
						sb.Append(string.Format(", {0} {1}",
							TriangleDBTypeCollection.GetNativeType(aParams[i].SqlDbType).Name,
							aParams[i].ParameterName.Substring(1)));
				}
				else
				{
					if (i == 0)
						sb.Append(aParams[i].ParameterName.Substring(1));
					else
						sb.Append(string.Format(", {0}",
							aParams[i].ParameterName.Substring(1)));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Produces the attribute line, the signature and a one-line body; the signature includes
		/// the dummies but the forwarded argument list does not, so dummies only make overloads
		/// distinct.
		/// </summary>
		private StringCollection CreateProviderEntry(Scenario aScenario, IMasterDataProvider aProvider,
			SqlParamCollection aDefaultParameters, string aTargetClass, string aTargetNameSpace, int aDummieCount)
		{
			StringCollection entry = new StringCollection();
			SqlParamCollection scenarioParams = SqlHelper.CombineParameters(aDefaultParameters, aScenario.Parameters);
			string paramString = this.CreateMethodParameterString(scenarioParams, true);
			string commandString = this.CreateMethodParameterString(scenarioParams, false);
			paramString = CreateMethodParameterStringIncDummies(paramString, aDummieCount);

			entry.Add(string.Format("{0}[{1}(\"{2}\")]", Indent, typeof(ProviderAttribute).FullName, aProvider.Id.ToString()));
			// Multiple result sets return the collection class and name the method after it;
			// otherwise the target class itself is used.
			if (aScenario.MultipleResultSet)
			{
				entry.Add(string.Format("{0}public {1}.{2} Get{3}({4})",
					Indent, aTargetNameSpace,
					MemberInfoHelper.CreateCollectionClassName(aTargetClass),
					MemberInfoHelper.CreateCollectionClassName(aTargetClass), paramString));
				entry.Add(string.Format("{0}{{", Indent));
				entry.Add(CreateGetCollectionCommand(commandString, aScenario.Id.ToString(), aTargetNameSpace, aTargetClass));
				entry.Add(string.Format("{0}}}", Indent));
			}
			else
			{
				entry.Add(string.Format("{0}public {1}.{2} Get{3}({4})",
					Indent, aTargetNameSpace, aTargetClass, aTargetClass, paramString));
				entry.Add(string.Format("{0}{{", Indent));
				entry.Add(CreateGetObjectCommand(commandString, aScenario.Id.ToString(), aTargetNameSpace, aTargetClass));
				entry.Add(string.Format("{0}}}", Indent));
			}
			return entry;
		}

		/// <summary>
		/// usedIndex always points at the next insertion point, so generated blocks stay in
		/// scenario order and are separated by blank lines.
		/// </summary>
		private void AddProviderEntries(int aStartIndex, ScenarioCollection aScenarios)
		{
			int usedIndex = aStartIndex;
			StringCollection entry;
			StringCollection createMethod = null;
			SqlParamCollection clientParams = null;
			if (Info.WriteType == RewriteType.ClientProvider)
				clientParams = Info.Details.CreateParameterCollection();
			// Reads the line before aStartIndex, so aStartIndex must be at least 1.
			if (Lines[aStartIndex - 1].Trim() != "")
			{
				Lines.Insert(aStartIndex, "");
				usedIndex++;
			}

			List<int> dummieCounts = new List<int>();
			int parameterCount;

			for (int i = 0; i < aScenarios.Count; i++)
			{
				parameterCount = 0;
				if (aScenarios[i].CreateAccessMethods)
				{

					// CreateNew is written once, before the first Get method; if no scenario
					// creates access methods, only spacing is inserted.
					if (createMethod == null)
					{
						if (Info.WriteType == RewriteType.DataProvider)
							createMethod = CreateCreateMethod(Info.DataProvider.ClassName, Info.DataProvider.ParentNamespace);
						else
							createMethod = CreateCreateMethod(Info.Details.DataClassName, Info.Details.ParentNameSpace);
						Lines.InsertRange(usedIndex, createMethod);
						usedIndex += createMethod.Count;
						Lines.Insert(usedIndex, "");
						usedIndex++;
					}
					parameterCount = GetDummyParamCount(aScenarios, aScenarios[i], dummieCounts);

					if (Info.WriteType == RewriteType.DataProvider)
						entry = CreateProviderEntry(aScenarios[i], Info.DataProvider,
							Info.DataProvider.Parameters, Info.DataProvider.ClassName, Info.DataProvider.ParentNamespace, parameterCount);
					else
						entry = CreateProviderEntry(aScenarios[i], Info.ClientProvider, clientParams, Info.Details.DataClassName,
							Info.Details.ParentNameSpace, parameterCount);
					Lines.InsertRange(usedIndex, entry);
					usedIndex += entry.Count;
					if (i != aScenarios.Count - 1)
					{
						Lines.Insert(usedIndex, "");
						usedIndex++;
					}
				}
				// Skipped scenarios record 0, so list positions match scenario indices as
				// GetDummyParamCount expects.
				dummieCounts.Add(parameterCount);
			}
			dummieCounts.Clear();
			if (Lines[usedIndex].Trim() != "")
				Lines.Insert(usedIndex, "");
		}

		/// <summary>
		/// The data provider variant calls CreateNewObject() on the component named by the master
		/// provider's Site; the client variant passes the target type.
		/// </summary>
		private StringCollection CreateCreateMethod(string aTargetClassName, string aParentNameSpace)
		{
			StringCollection entry = new StringCollection();
			entry.Add(string.Format("{0}[{1}(\"{2}\")]", Indent, typeof(ProviderAttribute).FullName, Info.MasterProvider.Id.ToString()));
			entry.Add(string.Format("{0}public {1}.{2} CreateNew{2}()", Indent, aParentNameSpace, aTargetClassName));
			entry.Add(string.Format("{0}{{", Indent));
			if (Info.WriteType == RewriteType.DataProvider)
				entry.Add(string.Format("{0}{1}return {2}.CreateNewObject() as {3}.{4};", Indent, SingleIndent, 
					((IComponent)Info.MasterProvider).Site.Name, aParentNameSpace, aTargetClassName));
			else
				entry.Add(string.Format("{0}{1}return {2}.CreateNewObject(typeof({3}.{4})) as {3}.{4};", Indent, SingleIndent,
					((IComponent)Info.MasterProvider).Site.Name, aParentNameSpace, aTargetClassName));
			entry.Add(string.Format("{0}}}", Indent));
			return entry;
		}

		/// <summary>
		/// Any other write type inserts nothing.
		/// </summary>
		private void AddProviderEntries(int aStartIndex)
		{
			if (Info.WriteType == RewriteType.DataProvider)
				AddProviderEntries(aStartIndex, Info.DataProvider.Scenarios);
			if (Info.WriteType == RewriteType.ClientProvider)
				AddProviderEntries(aStartIndex, Info.Details.CreateScenarioCollection());
		}

		/// <summary>
		/// Gets the dummy param count, that is it will return the number of dummies this method needs to have.
		/// </summary>
		private int GetDummyParamCount(ScenarioCollection aScenarios, Scenario aScenario, List<int> aDummieCountList)
		{
			// Each earlier scenario generating methods with the same result kind, and hence the
			// same method name, is compared with its own recorded dummies added; on a match one
			// dummy is added and the scan restarts, ending after a pass without a match. Example,
			// taking equal definitions as matching: A(@id), B(@id), C(@id) give 0, 1 and 2, as C
			// first matches A, then with one dummy matches B.
			int difference = 0;
			bool stop = false;
			SqlParamCollection copy;
			SqlParamCollection equalCheckCollection = aScenario.Parameters.CloneCollection();
			while (!stop)
			{
				stop = true;
				for (int i = 0; i < aScenarios.Count; i++)
				{
					// Only scenarios before the current one, found by reference, are compared,
					// since later ones have no recorded count yet.
					if (aScenarios[i] == aScenario)
						break;
					copy = CreateTempSqlParamCollection(aScenarios[i].Parameters, aDummieCountList, i);
					if ((aScenarios[i].CreateAccessMethods && aScenarios[i].MultipleResultSet == aScenario.MultipleResultSet) && copy.DefinitionEqual(equalCheckCollection))
					{
						AddDummieToParameters(equalCheckCollection);
						difference++;
						stop = false;
						break;
					}
				}
			}
			return difference;
		}

		private void AddDummieToParameters(SqlParamCollection aTarget)
		{
			aTarget.Add(new SqlParameter("Dummie", SqlDbType.Variant));
		}

		private void AddDummiesToParameters(SqlParamCollection aTarget, int aDummyCount)
		{
			for (int i = 0; i < aDummyCount; i++)
				AddDummieToParameters(aTarget);
		}

		/// <summary>
		/// Dummies are added to the CloneCollection result, not to aExisting; with no recorded
		/// count for aIndex, none are added.
		/// </summary>
		private SqlParamCollection CreateTempSqlParamCollection(SqlParamCollection aExisting, List<int> aDummieCountList, int aIndex)
		{
			SqlParamCollection temp = aExisting.CloneCollection();
			if (aIndex <= aDummieCountList.Count - 1)
				AddDummiesToParameters(temp, aDummieCountList[aIndex]);
			return temp;
		}

		/// <summary>
		/// Emits "return &lt;site name&gt;.GetObject(new object[] { args }, "scenarioId") as" the
		/// target type; the doubled braces become literal braces.
		/// </summary>
		private string CreateGetObjectCommand(string aParamString, string aScenarioId, string aTargetNamespace, string aTargetClass)
		{
			return string.Format("{0}{1}return {2}.GetObject(new object[] {{ {3} }}, \"{4}\") as {5}.{6};",
				Indent, SingleIndent, ((IComponent)Info.MasterProvider).Site.Name, aParamString, aScenarioId, aTargetNamespace, aTargetClass);
		}

		private string CreateGetCollectionCommand(string aParamString, string aScenarioId, string aTargetNamespace, string aTargetClass)
		{
			return string.Format("{0}{1}return {2}.GetCollection(new object[] {{ {3} }}, \"{4}\") as {5}.{6};",
				Indent, SingleIndent, ((IComponent)Info.MasterProvider).Site.Name, aParamString, aScenarioId, aTargetNamespace,
				MemberInfoHelper.CreateCollectionClassName(aTargetClass));
		}
	}
}
