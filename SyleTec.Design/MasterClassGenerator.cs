namespace SyleTec.Design
{
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Text.RegularExpressions;
	using System.Security;
	using System.Security.Permissions;
	using System.Reflection;
	using System.CodeDom;
	using System.CodeDom.Compiler;
	using Microsoft.CSharp;
	using SyleTec.Runtime.Classes;

	/// <summary>
	/// MasterClassGenerator is a complete class to generate a complete class based
	/// on the information given to it.
	/// Call t the GenerateClass method when all properties are set
	/// </summary>
	public class MasterClassGenerator
	{
		
		private MasterClassDefinitionCollection classes = new MasterClassDefinitionCollection();
		private string outputDirectory = "";
		private string nameSpace = "";
		private StringCollection imports = new StringCollection();
		
		/// <summary>
		/// Create an new empty MasterClassGenerator
		/// </summary>
		public MasterClassGenerator()
		{
		}

		/// <summary>
		/// Create an new empty MasterClassGenerator
		/// </summary>
		/// <param name="aOutputDirectory">Where to save generated file(s) to</param>
		/// <param name="aNameSpace">Namespace class is part of</param>
		public MasterClassGenerator(string aOutputDirectory, string aNameSpace)
		{
			classes = new MasterClassDefinitionCollection();
			imports = new StringCollection();
			nameSpace = aNameSpace;
			outputDirectory = aOutputDirectory;
		}
		
		/// <summary>
		/// Class definition to generate
		/// </summary>
		public MasterClassDefinitionCollection Classes
		{
			get
			{
				return classes;
			}
		}
		
		/// <summary>
		/// StringCollection containing namespaces to import
		/// </summary>
		public StringCollection Imports
		{
			get
			{
				return imports;
			}
		}
		/// <summary>
		/// Namespace the class is part of
		/// </summary>
		public string NameSpace
		{
			get
			{
				return nameSpace;
			}
			set
			{
				nameSpace = value;
			}
		}
		
		/// <summary>
		/// Readonly: Returns the full qualified path to the class file
		/// </summary>
		public string ClassFileName
		{
			get
			{
				Debug.Assert(classes.Count > 0, "No classes in collection to define a filename");
				// Every class in the collection goes into this one file, which is named after the
				// first class. The assert only runs in debug builds.
				return Path.Combine(outputDirectory, classes[0].ClassName + ".cs");
			}
		}
		
		/// <summary>
		/// Directory to save file(s) to
		/// </summary>
		public string OutputDirectory
		{
			get
			{
				return outputDirectory;
			}
			set
			{
				outputDirectory = value;
			}
		}

		/// <summary>
		/// Validate a class name
		/// </summary>
		/// <param name="aClassName">Name of the class to evaulate</param>
		/// <returns>True if valid</returns>
		public static bool ValidateClassName(string aClassName)
		{
			// The pattern is not anchored, so the match must equal the whole name. "Order2"
			// passes, while "Order_2" matches only "Order" and "2Order" matches "Order", so both
			// fail. An empty name fails, and null makes Regex.Match throw.
			Regex r = new Regex("[A-Za-z][A-Za-z0-9]*"); 
			Match m = r.Match(aClassName);
			return (m != null && m.Success && m.Value==aClassName);
		}
		
		/// <summary>
		/// Generates a class based on current instance values
		/// </summary>
		/// <exception cref="System.SecurityException" >Caller does not have full trust permission.</exception>
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		public void GenerateClass()
		{
			//Create class
			CSharpCodeProvider provider = new CSharpCodeProvider();
			CodeGeneratorOptions options = new CodeGeneratorOptions();
			// The "C" style puts opening braces on their own lines.
			options.BracingStyle = "C";
			// This is only checked in debug builds. Otherwise a missing directory surfaces as an
			// exception from the StreamWriter, which overwrites any existing file.
			Debug.Assert(Directory.Exists(OutputDirectory), "Output directory does not exists");
			using (StreamWriter sw = new StreamWriter(ClassFileName))
			{
				provider.GenerateCodeFromCompileUnit(GenerateUnit(), sw, options);
			}
		}
		
		private CodeCompileUnit GenerateUnit()
		{
			CodeCompileUnit compileUnit = new CodeCompileUnit();
			compileUnit.Namespaces.Add(CreateNameSpace());
			return compileUnit;
		}
		
		private void AddImports(CodeNamespace aMyNamespace)
		{
			foreach (string import in Imports)
				aMyNamespace.Imports.Add(new CodeNamespaceImport(import));
		}
		
		/// <summary>
		///  Creates property line for class
		/// </summary>
		/// <param name="aMyClass">Class to add properties to</param>
		/// <param name="aProperties">MasterClassProperties to add to class as properties</param>
		/// <param name="aClass">MasterClassDefinition class</param>
		private void CreateProperties(CodeTypeDeclaration aMyClass, MasterClassPropertyCollection aProperties, MasterClassDefinition aClass)
		{	
			for (int counter = 0; counter < aProperties.Count; counter++)
			{
				// The first and last flags let CreateProperty open the region on the first
				// property and close it on the last. A single property gets both, and an empty
				// collection gets no region.
				aMyClass.Members.Add(CreateProperty(aProperties[counter], counter==0, counter == aProperties.Count-1, aClass));
			}
		}
		
		/// <summary>
		/// Create namespace and add classbody/typebody
		/// </summary>
		/// <returns>Created CodeNamespace</returns>
		private CodeNamespace CreateNameSpace()
		{	
			CodeNamespace myNamespace = new CodeNamespace(nameSpace);
			AddImports(myNamespace);
			// All classes share one namespace and one import list.
			foreach (MasterClassDefinition t in classes)
				myNamespace.Types.Add(CreateClass(t));
			return myNamespace;
		}
		
		/// <summary>
		/// Override to customise automatic generated class
		/// </summary>
		/// <param name="aClass">Class to be generated</param>
		/// <returns>Generates a CodeTypeDeclaration</returns>
		protected virtual CodeTypeDeclaration CreateClass(MasterClassDefinition aClass)
		{
			CodeTypeDeclaration myClass = new CodeTypeDeclaration(aClass.ClassName);
			myClass.IsClass = true;
			myClass.TypeAttributes = TypeAttributes.Public;
			if (aClass.BaseType != null)
				myClass.BaseTypes.Add(new CodeTypeReference(aClass.BaseType));
			// Whitespace-only comments are skipped along with null and empty ones.
			if (!string.IsNullOrEmpty(aClass.ClassComment) && string.Compare(aClass.ClassComment.Trim(),"") != 0)
				myClass.Comments.Add(new CodeCommentStatement(aClass.ClassComment));
			myClass.Members.Add(CreateConstructor(aClass));
			CreatePrivateFields(myClass, aClass.Properties, aClass);
			CreateProperties(myClass, aClass.Properties, aClass);
			CreateMethods(myClass, aClass);
			return myClass;
		}
		
		/// <summary>
		/// Create the class methods for your class. 
		/// Override this method in your generator class instance.
		/// </summary>
		/// <param name="aTargetClass">Target class to add methods to</param>
		/// <param name="aClass">MasterClassDefinition class</param>
		protected virtual void CreateMethods(CodeTypeDeclaration aTargetClass, MasterClassDefinition aClass)
		{
			
		}
		
		/// <summary>
		/// Method producing properties for each Master Class Property.
		/// Called by CreateClass
		/// </summary>
		/// <param name="aProperty">Property to be added</param>
		/// <param name="aIsFirst">True if this is the first property in collection</param>
		/// <param name="aIsLast">True if this is the last property in collection</param>
		/// <param name="aClass">MasterClassDefinition class</param>
		/// <returns>Returns a member property to MasterClass</returns>
		/// <exception cref="ArgumentNullException" >aProperty is a reference null reference</exception>
		/// <seealso cref="CreateClass"/>
		protected virtual CodeMemberProperty CreateProperty(MasterClassProperty aProperty, bool aIsFirst, bool aIsLast, MasterClassDefinition aClass)
		{
			CodeMemberProperty codeProperty = new CodeMemberProperty();
			
			if (aIsFirst)
				codeProperty.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, "Public Properties"));
			
			if (aIsLast)
				codeProperty.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, ""));
			
			codeProperty.Name = CreatePropertyName(aProperty);
			// Without a Type the ProperyTypeString name is used. CreatePrivateField makes the same
			// choice, so field and property types stay in step.
			if (aProperty.PropertyType==null)
				codeProperty.Type = new CodeTypeReference(aProperty.ProperyTypeString);
			else
				codeProperty.Type = new CodeTypeReference(aProperty.PropertyType);
			codeProperty.HasGet = true;
			codeProperty.HasSet = !aProperty.ReadOnly;
			// Final makes the generated property non-virtual.
			codeProperty.Attributes = MemberAttributes.Final | MemberAttributes.Public;
			//getblock
			codeProperty.GetStatements.Add(CreatePropertyGetBlock(aProperty, aClass));
			//setblock
			if (!aProperty.ReadOnly)
			{
				// An override may return either a statement or an expression, and the collection
				// wraps an expression as a statement. Any other CodeObject is dropped, leaving an
				// empty setter.
				CodeObject setBlock = CreatePropertySetBlock(aProperty, aClass);
				CodeStatement setStatement = setBlock as CodeStatement;
				if (setStatement!=null)
					codeProperty.SetStatements.Add(setStatement);
				CodeExpression setExpression = setBlock as CodeExpression;
				if (setExpression!=null)
					codeProperty.SetStatements.Add(setExpression);
			}
			return codeProperty;
		}
		
		/// <summary>
		/// Creates a class constructor
		/// </summary>
		/// <param name="aClass"></param>
		/// <returns></returns>
		protected virtual CodeConstructor CreateConstructor(MasterClassDefinition aClass)
		{	
			CodeConstructor constructor = new CodeConstructor();
			// The region opens and closes on this one member, so the constructor sits alone inside
			// it.
			constructor.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, "Constructor"));
			constructor.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			constructor.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, ""));
			return constructor;
		}
		
		/// <summary>
		/// Returns the code to use as get in propery in class
		/// </summary>
		/// <param name="aProperty">MasterClassProperty to create get for</param>
		/// <param name="aClass">MasterClassDefinition class</param>
		/// <returns>Generated CodeMethodReturnStatement</returns>
		protected virtual CodeMethodReturnStatement CreatePropertyGetBlock(MasterClassProperty aProperty, MasterClassDefinition aClass)
		{
			// This reads the field named by CreateFieldName. Overriding one of the two without the
			// other breaks the link between property and field.
			return new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CreateFieldName(aProperty)));
		}

		/// <summary>
		/// Create private fields to store local data in instance of MasterClass
		/// </summary>
		/// <param name="aMyClass">Class to add fields to</param>
		/// <param name="aProperties">Collection of MasterClassProperty to generate properties for</param>
		/// <param name="aClass">MasterClassDefinition class</param>
		protected virtual void CreatePrivateFields(CodeTypeDeclaration aMyClass, MasterClassPropertyCollection aProperties, MasterClassDefinition aClass)
		{
			//create fields
			for (int counter = 0; counter < aProperties.Count; counter++)
			{
				aMyClass.Members.Add(CreatePrivateField(aProperties[counter], counter==0, counter==aProperties.Count - 1));
			}
		}
		/// <summary>
		/// Create a private field for class instance to use in calls to properties
		/// </summary>
		/// <param name="aProperty">MasterClassProperty to create field for</param>
		/// <param name="aIsFirst">True if first property in collection</param>
		/// <param name="aIsLast">True if last property in collection</param>
		/// <returns></returns>
		protected CodeMemberField CreatePrivateField(MasterClassProperty aProperty, bool aIsFirst, bool aIsLast)
		{
			CodeMemberField field;
			// Fields are built before properties in CreateClass, so a null entry in the collection
			// is reported here first.
			if (aProperty==null)
				throw new ArgumentNullException("aProperty");
			if (aProperty.PropertyType==null)
				field  = new CodeMemberField(aProperty.ProperyTypeString, CreateFieldName(aProperty));
			else
				field = new CodeMemberField(aProperty.PropertyType, CreateFieldName(aProperty));
			field.Attributes = MemberAttributes.Private | MemberAttributes.Final;
			if (aIsFirst)
				field.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, "Private Fields"));
			if (aIsLast)
				field.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, ""));
			return field;
		}
		
		/// <summary>
		/// Returns the code to use as set in propert in class
		/// </summary>
		protected virtual CodeObject CreatePropertySetBlock(MasterClassProperty aProperty, MasterClassDefinition aClass)
		{
			return new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CreateFieldName(aProperty)), new CodePropertySetValueReferenceExpression());
		}
		
		/// <summary>
		/// Create field name for property (eq. prop name = Left -> ret left)
		/// </summary>
		/// <param name="aProperty">MasterClassProperty to create field name for</param>
		/// <returns>String containing field name</returns>
		protected virtual string CreateFieldName(MasterClassProperty aProperty)
		{
			// Only the first character is lower-cased: "Left" gives "left" and "X" gives "x". A
			// null property or name throws NullReferenceException here, since there is no argument
			// check.
			if (aProperty.Name.Length > 1)
				return aProperty.Name[0].ToString().ToLower() + aProperty.Name.Substring(1);
			return aProperty.Name.ToLower();
		}
		/// <summary>
		/// Create the property name from the MasterClassProperty
		/// </summary>
		/// <param name="aProperty">MasterClassProperty to create property name for</param>
		/// <returns>String with the property name</returns>
		/// <exception cref="ArgumentNullException" >aProperty is null</exception>
		protected static string CreatePropertyName(MasterClassProperty aProperty)
		{
			if (aProperty==null)
				throw new ArgumentNullException("aProperty");
			// With AutoCase only the first character is upper-cased, so "left" gives "Left".
			// Without it the name is used unchanged.
			if (aProperty.AutoCase)
			{
				if (aProperty.Name.Length > 1)
					return aProperty.Name[0].ToString().ToUpper() + aProperty.Name.Substring(1);
				return aProperty.Name.ToUpper();
			}
			else
				return aProperty.Name;
		}
	}
}
