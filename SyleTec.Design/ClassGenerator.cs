/*
 * Extends the master CodeDOM generator so that each generated class is shaped by its ClassType. A
 * data class reads and writes its values through an info object held in the field info. An info
 * class owns one member object per property and registers each in Members. A data collection class
 * gets typed Insert and Add methods plus an indexer backed by List. The base generator drives the
 * run and calls these overrides for each class, property and constructor; each override casts the
 * definition to ClassDefinition, branches on ClassType and throws SyleTecException for an unknown
 * type.
 */
using System;
using System.CodeDom;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;
using System.Collections.Generic;

namespace SyleTec.Design
{
    public class ClassGenerator : MasterClassGenerator
    {

        public ClassGenerator() : base() { } 

        public ClassGenerator(string aOutputDirectory, string aNameSpace) : base(aOutputDirectory, aNameSpace) {}

        /// <summary>
        /// Takes the declaration the base builds and marks it [Serializable], so every generated
        /// class gets the attribute whatever its ClassType.
        /// </summary>
        protected override CodeTypeDeclaration CreateClass(MasterClassDefinition aClass)
        {
            CodeTypeDeclaration lResult = base.CreateClass(aClass);
            lResult.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(SerializableAttribute))));
         
            return lResult;
        }

        /// <summary>
        /// Only a data collection class whose CollectionItemType is neither null nor empty nor only
        /// whitespace gets members here; for any other class nothing is added.
        /// </summary>
        protected override void CreateMethods(CodeTypeDeclaration aTargetClass, MasterClassDefinition aClass)
        {
            ClassDefinition lMasterCollectionClass = aClass as ClassDefinition;

            if (lMasterCollectionClass.ClassType == ClassType.DataCollectionClass)
            {
                if (!(string.IsNullOrEmpty(lMasterCollectionClass.CollectionItemType) || (string.Compare(lMasterCollectionClass.CollectionItemType.Trim(), "") == 0)))
                {
                    #region Insert
                    CodeMemberMethod lInsertMethod = new CodeMemberMethod();
                    CodeMemberMethod lAddMethod = new CodeMemberMethod();
                    lInsertMethod.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, "Public Methods"));
                    lInsertMethod.ReturnType = new CodeTypeReference(typeof(int));
                    lInsertMethod.Attributes = MemberAttributes.Public | MemberAttributes.Final;
                    lInsertMethod.Name = "Insert";
                    // The parameter is typed by the item type and named with an 'a' prefix, e.g.
                    // item type Customer gives Insert(Customer aCustomer).
                    lInsertMethod.Parameters.Add(new CodeParameterDeclarationExpression(lMasterCollectionClass.CollectionItemType, string.Format("a{0}", lMasterCollectionClass.CollectionItemType)));

                    CodeExpression[] lInsertExpressions = new CodeExpression[1];
                    lInsertExpressions[0] = new CodeVariableReferenceExpression(string.Format("a{0}", lMasterCollectionClass.CollectionItemType));
                    // The body returns the int from Insert called on this through an explicit cast
                    // to IMasterCollectionInternal, so the generated class has to implement that
                    // interface for the call to succeed.
                    lInsertMethod.Statements.Add(new CodeMethodReturnStatement(
                        new CodeMethodInvokeExpression(
                           new CodeCastExpression(typeof(IMasterCollectionInternal), new CodeThisReferenceExpression()), "Insert", lInsertExpressions)));
                    #endregion

                    #region Add

                    lAddMethod.ReturnType = new CodeTypeReference(typeof(int));
                    lAddMethod.Attributes = MemberAttributes.Public | MemberAttributes.Final;
                    lAddMethod.Name = "Add";
                    lAddMethod.Parameters.Add(new CodeParameterDeclarationExpression(lMasterCollectionClass.CollectionItemType, string.Format("a{0}", lMasterCollectionClass.CollectionItemType)));
                    // Add reuses lInsertExpressions, so its body is the same Insert call with the
                    // same argument name; that name matches Add's own parameter because both come
                    // from the same format.
                    lAddMethod.Statements.Add(
                        new CodeMethodReturnStatement(
                           new CodeMethodInvokeExpression(
                              new CodeCastExpression(typeof(IMasterCollectionInternal), new CodeThisReferenceExpression()), "Insert", lInsertExpressions)));

                    lAddMethod.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, ""));

                    // Insert carries the start of the 'Public Methods' region and Add its end, so
                    // they must be added in this order for the region to wrap both.
                    aTargetClass.Members.Add(lInsertMethod);
                    aTargetClass.Members.Add(lAddMethod);

                    #endregion

                }
            }
        }

        /// <summary>
        /// Lets the base build the property, then for collection classes replaces its whole
        /// attribute set with public, new and final, discarding whatever the base chose.
        /// </summary>
        protected override CodeMemberProperty CreateProperty(MasterClassProperty aProperty, bool aIsFirst, bool aIsLast, MasterClassDefinition aClass)
        {
            LogHelper.WriteLog(string.Format("Create property: {0} : {1}", aProperty.Name, aClass.ClassName));
            CodeMemberProperty lMemberProperty = base.CreateProperty(aProperty, aIsFirst, aIsLast, aClass);

            ClassDefinition lCollectionClassDefinition = aClass as ClassDefinition;
            if (lCollectionClassDefinition.ClassType == ClassType.DataCollectionClass)
            {
                lMemberProperty.Attributes = MemberAttributes.Public | MemberAttributes.New | MemberAttributes.Final;
            }
            return lMemberProperty;
        }

        /// <summary>
        /// Only info classes get backing fields from the base; data classes keep values in the info
        /// object and collection classes in List, so both get none here.
        /// </summary>
        protected override void CreatePrivateFields(CodeTypeDeclaration aMyClass, MasterClassPropertyCollection aProperties, MasterClassDefinition aClass)
        {
            LogHelper.WriteLog(string.Format("Create Fields: {0}", aClass.ClassName));

            ClassDefinition lClass = aClass as ClassDefinition;
            switch (lClass.ClassType)
            {
                case ClassType.DataClass:
                    break;
                case ClassType.DataInfoClass:
                    base.CreatePrivateFields(aMyClass, aProperties, aClass);
                    break;
                case ClassType.DataCollectionClass:
                    break;
                default:
                    throw new SyleTecException("No valid ClassType");
            }
        }

        /// <summary>
        /// Builds the setter body by ClassType. For a data class whose generated property name is
        /// Name, it emits ((&lt;info class&gt;)this.info).Name.Value = value. Info classes are not
        /// given setters and throw, and collection classes store into List[aIndex].
        /// </summary>
        protected override CodeObject CreatePropertySetBlock(MasterClassProperty aProperty, MasterClassDefinition aClass)
        {
            LogHelper.WriteLog(string.Format("Create Property Set: {0} : {1}", aProperty.Name, aClass.ClassName));

            ClassDefinition lClass = aClass as ClassDefinition;
            switch (lClass.ClassType)
            {
                case ClassType.DataClass:

                    CodeCastExpression lCastProperty = new CodeCastExpression(MemberInfoHelper.CreateInfoClassName(aClass.ClassName), new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "info"));
                    return new CodeAssignStatement(new CodeFieldReferenceExpression(lCastProperty, CreatePropertyName(aProperty) + ".Value"), new CodePropertySetValueReferenceExpression());
                case ClassType.DataInfoClass:
                    throw new SyleTecException("Info class cannot have a SetBlock");
                case ClassType.DataCollectionClass:
                    return CreateCollectionIndexSetBlock();
                default:
                    throw new SyleTecException("No valid ClassType");
            }
        }

        /// <summary>
        /// Getter for a collection indexer that casts this.List[aIndex] to the property's type
        /// string. The index expression is written into the member name text, so the generated
        /// property needs a parameter called aIndex.
        /// </summary>
        private static CodeMethodReturnStatement CreateCollectionIndexGetBlock(MasterClassProperty aProperty)
        {
            CodeCastExpression lCast = new CodeCastExpression(aProperty.ProperyTypeString, new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "List[aIndex]"));
            return new CodeMethodReturnStatement(lCast);
        }

        /// <summary>
        /// Data classes read ((&lt;info class&gt;)this.info).&lt;name&gt;.Value, except a property
        /// whose generated name is Info, which returns its own field cast to the info class instead
        /// of a Value. Info classes use the base getter and collection classes the List indexer.
        /// </summary>
        protected override CodeMethodReturnStatement CreatePropertyGetBlock(MasterClassProperty aProperty, MasterClassDefinition aClass)
        {
            LogHelper.WriteLog(string.Format("Create property Get: {0} : {1}", aProperty.Name, aClass.ClassName));

            ClassDefinition lClass = aClass as ClassDefinition;
            switch (lClass.ClassType)
            {
                case ClassType.DataClass:
                    if (CreatePropertyName(aProperty) != "Info")
                    {
                        CodeCastExpression lCastGetProperty = new CodeCastExpression(MemberInfoHelper.CreateInfoClassName(aClass.ClassName), new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "info"));
                        return new CodeMethodReturnStatement(new CodeFieldReferenceExpression(lCastGetProperty, CreatePropertyName(aProperty) + ".Value"));
                    }
                    else
                    {
                        CodeCastExpression lCastGetProperty = new CodeCastExpression(MemberInfoHelper.CreateInfoClassName(aClass.ClassName), new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CreateFieldName(aProperty)));
                        return new CodeMethodReturnStatement(lCastGetProperty);
                    }
                case ClassType.DataInfoClass:
                    return base.CreatePropertyGetBlock(aProperty, aClass);
                case ClassType.DataCollectionClass:
                    return CreateCollectionIndexGetBlock(aProperty);
                default:
                    throw new SyleTecException("Unknown exception by CreatePropertyGetBlock");
            }
        }

        /// <summary>
        /// A data class takes the base constructor and appends creation of its info object. A
        /// collection class takes the base constructor and sets TargetType to typeof the item type.
        /// An info class gets a fresh public constructor that receives the owning MasterDataObject
        /// as aOwner.
        /// </summary>
        protected override CodeConstructor CreateConstructor(MasterClassDefinition aClass)
        {
            LogHelper.WriteLog(string.Format("Create Constructor: {0}", aClass.ClassName));
            CodeConstructor lResult;

            ClassDefinition lClass = aClass as ClassDefinition;
            switch (lClass.ClassType)
            {
                case ClassType.DataClass:
                    lResult = base.CreateConstructor(aClass);
                    lResult.Statements.Add(CreateInfoObjectStatement(lClass));
                    break;
                case ClassType.DataInfoClass:
                    lResult = new CodeConstructor();

                    lResult.Parameters.Add(new CodeParameterDeclarationExpression(typeof(MasterDataObject), "aOwner"));

                    lResult.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, "Constructor"));
                    lResult.Attributes = MemberAttributes.Public | MemberAttributes.Final;
                    lResult.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, ""));

                    // The first pass creates every member object and the second adds them to
                    // Members, so every field is assigned before any add runs and Members follows
                    // the order of Properties.
                    foreach (MasterClassProperty lProperty in aClass.Properties)
                        lResult.Statements.Add(CreateInfoObjectMemberStatement(lProperty as ClassProperty));

                    foreach (MasterClassProperty lProperty in aClass.Properties)
                        lResult.Statements.Add(CreateAddInfoToCollectionStatement(lProperty));
                    break;
                case ClassType.DataCollectionClass:

                    lResult = base.CreateConstructor(aClass);
                    lResult.Statements.Add(new CodeAssignStatement(
                       new CodeVariableReferenceExpression("TargetType"), new CodeTypeOfExpression(lClass.CollectionItemType)));

                    return lResult;
                default:
                    throw new SyleTecException("No valid ClassType");
            }

            return lResult;
        }

        /// <summary>
        /// Emits this.Members.Add(&lt;field&gt;) for one property; the result is an expression,
        /// which the statement collection wraps as a statement when it is added.
        /// </summary>
        private CodeMethodInvokeExpression CreateAddInfoToCollectionStatement(MasterClassProperty aProperty)
        {
            CodeFieldReferenceExpression lMember = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "Members");
            CodeExpression[] lExp = new CodeExpression[1];
            lExp[0] = new CodeVariableReferenceExpression(CreateFieldName(aProperty));
            return new CodeMethodInvokeExpression(
               lMember, "Add", lExp);
        }

        /// <summary>
        /// Emits this.&lt;field&gt; = new &lt;PropertyType&gt;(aOwner, IsKey, IgnoreUpdate, name,
        /// TargetIsReadOnly, AutoSyncKey), baking the property's flags in as literals. E.g. a key
        /// property named Id yields new T(aOwner, true, ..., "Id", ...). The six arguments must
        /// match a constructor on PropertyType in this order.
        /// </summary>
        private CodeAssignStatement CreateInfoObjectMemberStatement(ClassProperty aProperty)
        {
            CodeExpression[] lExp = new CodeExpression[6];
            lExp[0] = new CodeVariableReferenceExpression("aOwner");
            lExp[1] = new CodePrimitiveExpression(aProperty.IsKey);
            lExp[2] = new CodePrimitiveExpression(aProperty.IgnoreUpdate);
            lExp[3] = new CodePrimitiveExpression(CreatePropertyName(aProperty));
            lExp[4] = new CodePrimitiveExpression(aProperty.TargetIsReadOnly);
            lExp[5] = new CodePrimitiveExpression(aProperty.AutoSyncKey);

            Type lType = aProperty.PropertyType;

            CodeFieldReferenceExpression lTarget = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CreateFieldName(aProperty));
            CodeObjectCreateExpression lConstructor = new CodeObjectCreateExpression(lType, lExp);
            CodeAssignStatement lAss = new CodeAssignStatement(lTarget, lConstructor);
            return lAss;
        }

        /// <summary>
        /// Passes this as the only argument, so the info class constructor receives the data object
        /// as its aOwner.
        /// </summary>
        private static CodeAssignStatement CreateInfoObjectStatement(ClassDefinition aClass)
        {
            CodeFieldReferenceExpression lTarget = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "info");
            CodeExpression[] lExp = new CodeExpression[1];
            lExp[0] = new CodeThisReferenceExpression();
            CodeObjectCreateExpression lConstructor = new CodeObjectCreateExpression(MemberInfoHelper.CreateInfoClassName(aClass.ClassName), lExp);
            CodeAssignStatement lAss = new CodeAssignStatement(lTarget, lConstructor);
            return lAss;
            //info = new CustomerInfoInfo(this)
        }

        /// <summary>
        /// Setter for a collection indexer, storing value into List[aIndex]; like the getter it
        /// relies on an aIndex parameter.
        /// </summary>
        private static CodeObject CreateCollectionIndexSetBlock()
        {
            CodeFieldReferenceExpression lTarget = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "List[aIndex]");
            return new CodeAssignStatement(lTarget, new CodePropertySetValueReferenceExpression());
        }
    }
}
