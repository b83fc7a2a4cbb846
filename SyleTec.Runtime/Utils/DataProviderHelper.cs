/*
 * Converts data objects and collections to and from RemoteMemberInfoPackage form for remote calls.
 * On the way out, the GetObjectMembersForRemoteRequest overloads pick which members to send, and
 * collections number their objects with a ClientId. On the way in, CreateDataObject and
 * CreateDataObjectCollection instantiate objects by reflection from the types the packages carry
 * and inject their values. AssignMemberValues copies reply values into existing objects that it
 * finds by ClientId. AfterCollectionUpdate then resets states and empties the delete list. Members
 * are always matched by field name.
 */
using System;
using System.Reflection;

using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Utils
{
    public class DataProviderHelper
    {
        /// <summary>
        /// None, and any state other than the three listed, throws SyleTecException.
        /// </summary>
        public static UpdateAction GetUpdateAction(ObjectState aObjectState)
        {
            switch (aObjectState)
            {
                case ObjectState.Delete:
                    return UpdateAction.Delete;
                case ObjectState.Edit:
                    return UpdateAction.Update;
                case ObjectState.Insert:
                    return UpdateAction.Insert;
                default:
                    throw new SyleTec.Runtime.Classes.SyleTecException("Could not resolve UpdateAction");
            }

        }


        public static RemoteMemberInfoPackageCollection GetCollectionMembersForRemoteRequest(IMasterCollectionInternal aCollection, bool aNewClientId, bool aForceAll)
        {
            // The runtime type of the collection is recorded so that CreateDataObjectCollection
            // can rebuild the same collection class.
            return GetCollectionMembersForRemoteRequest(aCollection, aNewClientId, aCollection.GetType(), aForceAll);
        }

        public static RemoteMemberInfoPackageCollection GetCollectionMembersForRemoteRequest(IMasterCollectionInternal aCollection, bool aNewClientId, Type aCollectionType, bool aForceAll)
        {
            RemoteMemberInfoPackageCollection result = new RemoteMemberInfoPackageCollection();
            result.CollectionType = aCollectionType;
            // Numbering starts at 1 and continues from the live objects into the deleted ones. For
            // example, two live objects and one deleted object get 1, 2 and 3 when aNewClientId is
            // true. When it is false, each object keeps its existing ClientId.
            int clientId = 1;



            // UPDATED, INSERTED objects
            foreach (IMasterObjectInternal dataObject in aCollection)
            {
                if (aNewClientId)
                {
                    // The number is also written back onto the object, so a reply can be matched
                    // to it later.
                    dataObject.ClientId = clientId;
                    result.Add(GetObjectMembersForRemoteRequest(dataObject, clientId, aForceAll));
                    clientId++;
                }
                else
                    result.Add(GetObjectMembersForRemoteRequest(dataObject, dataObject.ClientId, aForceAll));
            }


            // DELETED objects
            foreach (IMasterObjectInternal dataObject in aCollection.DeletedList)
            {
                if (aNewClientId)
                {
                    dataObject.ClientId = clientId;
                    result.Add(GetObjectMembersForRemoteRequest(dataObject, clientId, aForceAll));
                    clientId++;
                }
                else
                    result.Add(GetObjectMembersForRemoteRequest(dataObject, dataObject.ClientId, aForceAll));
            }

            return result;
        }

        public static IMasterCollectionInternal CreateDataObjectCollection(RemoteMemberInfoPackageCollection aMembers)
        {
            // Activator.CreateInstance needs a public parameterless constructor on the recorded
            // type.
            IMasterCollectionInternal result = Activator.CreateInstance(aMembers.CollectionType) as IMasterCollectionInternal;

            IMasterObjectInternal newObject;
            foreach (RemoteMemberInfoPackage packageInfo in aMembers)
            {
                newObject = CreateDataObject(packageInfo);
                newObject.SetCollection(result);
                newObject.ClientId = packageInfo.ClientId;

                // Packages in the Delete state go to the delete list, and all others are inserted.
                // This mirrors the two loops on the sending side.
                if (packageInfo.State != ObjectState.Delete)
                    result.Insert(newObject);
                else
                    result.AddToDeleteList(newObject);
            }

            return result;
        }

        public static void AfterCollectionUpdate(IMasterCollectionInternal aCollection)
        {
            // Every live object returns to ObjectState.None, and the delete list is then emptied.
            foreach (IMasterObjectInternal dataObject in aCollection)
            {
                if (dataObject.State != ObjectState.None)
                    dataObject.SetState(ObjectState.None); // tvinga fram... ffal...
            }
            aCollection.DeletedList.Clear();
        }



        public static IMasterObjectInternal CreateDataObject(RemoteMemberInfoPackage aMembers)
        {
            // The object's class comes from the package's TargetType, so the receiver rebuilds the
            // sender's concrete type.
            IMasterObjectInternal result = Activator.CreateInstance(aMembers.TargetType) as IMasterObjectInternal;
            AssignMemberValues(aMembers, result);
            return result;
        }
        public static RemoteMemberInfoPackage GetObjectMembersForRemoteRequest(IMasterObjectInternal aTargetObject, bool aForceAll)
        {
            // The ClientId -1 marks an object sent on its own rather than as part of a numbered
            // collection.
            return GetObjectMembersForRemoteRequest(aTargetObject, -1, aForceAll);

        }
        public static RemoteMemberInfoPackage GetObjectMembersForRemoteRequest(IMasterObjectInternal aTargetObject, int aClientId, bool aForceAll)
        {
            RemoteMemberInfoCollection memberCollection = new RemoteMemberInfoCollection();
            foreach (IMemberInfoInternal info in aTargetObject.GetInfo().Members)
            {
                // A member is sent if all members are forced, if it is a key, or if it has
                // changed. In server mode it is also sent when NeedsServerSync says so. Both the
                // current value and the old value travel with it.
                if (aForceAll || info.IsKey || info.IsChanged || (aTargetObject.ServerMode && info.NeedsServerSync()))
                    memberCollection.Add(new RemoteMemberInfo(0, info.FieldName, info.GetValue(), info.GetOldValue()));
            }
            return new RemoteMemberInfoPackage(memberCollection, aTargetObject.State, aTargetObject.GetType(), aClientId);
        }



        /// <summary>
        /// Uppdaterar egenskaperna i aTargetCollection.
        /// </summary>
        /// <param name="aCollection"></param>
        /// <param name="aTargetCollection"></param>
        public static void AssignMemberValues(RemoteMemberInfoPackageCollection aCollection, IMasterCollectionInternal aTargetCollection)
        {

            IMasterObjectInternal target;
            foreach (RemoteMemberInfoPackage memberCollection in aCollection)
            {
                // ClientId n is looked up at index n-1, so ClientId 3 selects the third object in
                // the target collection.
                target = aTargetCollection[memberCollection.ClientId - 1] as MasterDataObject;
                AssignMemberValues(memberCollection, target);
            }
        }

        public static void AssignMemberValues(RemoteMemberInfoPackage aMembers, IMasterObjectInternal aTargetObject)
        {
            foreach (RemoteMemberInfo memberInfo in aMembers.Members)
            {
                InitializeValue(aTargetObject, memberInfo.PropertyName, memberInfo.Value, memberInfo.OldValue);
            }

            // A non-None package state first resets the object to None and then applies the
            // package state. A None package state results in only one SetState(None) call.
            if (aMembers.State != ObjectState.None)
                aTargetObject.SetState(ObjectState.None);

            aTargetObject.SetState(aMembers.State);

        }


        public static object GetObjectValue(MasterDataObject aDataObject, string aPropertyName)
        {
            // Throws if no member's field name matches aPropertyName.
            return GetMemberInfo(aDataObject, aPropertyName).GetValue();
        }




        public static void InitializeValue(IMasterObjectInternal aDataObject, string aPropertyName, object aValue, object aOldValue)
        {
            // The value and the old value are injected separately, so after this call both match
            // what the package carried.
            IMemberInfoInternal member = GetMemberInfo(aDataObject, aPropertyName);
            member.InjectValue(aValue);
            member.InjectOldValue(aOldValue);
        }


        public static void InitializeOldValue(IMasterObjectInternal aDataObject, string aPropertyName, object aValue)
        {
            GetMemberInfo(aDataObject, aPropertyName).InjectOldValue(aValue);
        }


        private static IMemberInfoInternal GetMemberInfo(IMasterObjectInternal aDataObject, string aPropertyName)
        {
            foreach (MasterMemberInfo info in aDataObject.GetInfo().Members)
            {
                // Field names are compared case-insensitively and the first match wins. If no
                // member matches, a plain Exception naming the property is thrown.
                if (string.Compare(info.FieldName, aPropertyName, true) == 0)
                    return info;
            }

            throw new Exception("MemberInfo not found for: " + aPropertyName);
        }
    }
}
