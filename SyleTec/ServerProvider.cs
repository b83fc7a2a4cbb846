/*
 * Serves remote data requests. HandleRequest turns serialized bytes back into a RemoteRequest and
 * dispatches on its action to a private static handler, which returns a serialized reply or null.
 * The data handlers find the target provider by reflection from a ProviderDescription, which
 * carries an assembly full name, a class full name and a field name. The description handlers
 * build those descriptions by scanning assemblies for instance fields declared as DataProvider.
 * The update handlers rebuild objects from the request, switch them to server mode before
 * ApplyUpdates, and send back only what changed.
 */
using System;

using System.Drawing;
using SyleTec.Runtime.Classes;
using SyleTec.Design;
using System.ComponentModel;
using SyleTec.Runtime.Utils;
using System.Reflection;
using System.IO;

namespace SyleTec
{
    [ToolboxItem(true)]
    [System.ComponentModel.Description("ServerProvider is used by a WebService. (drag on to .asmx) RemoteConnection can connect to a ServerProvider.")]
    [Designer(typeof(ServerProviderDesigner))]
    [ToolboxBitmap(typeof(ServerProvider), "ServerProviderIcon.png")]
    public sealed class ServerProvider : MasterDataProvider, IServerProvider
    {
        /// <summary>
        /// The bytes must hold a serialized RemoteRequest, and the cast throws if they hold another
        /// type. TestConnection needs no provider and always answers with a serialized true. Any
        /// action not listed throws SyleTecException.
        /// </summary>
        public static Byte[] HandleRequest(byte[] aRemoteRequest)
        {
            RemoteRequest lRequest = (RemoteRequest) ObjectHelper.ByteArrayToObject(aRemoteRequest);
            switch (lRequest.RequestAction)
            {
                case RemoteRequestAction.GetAllProviderDescriptions:
                    return CreateProviderDescriptionsFromFiles();
                case RemoteRequestAction.GetProviderDetails:
                    return CreateProviderDetails(lRequest.Provider);
                case RemoteRequestAction.TestConnection:
                    return ObjectHelper.ObjectToByteArray(true);
                case RemoteRequestAction.GetDataObject:
                    return GetDataObject(lRequest);
                case RemoteRequestAction.GetDataObjectCollection:
                    return GetDataObjectCollection(lRequest);
                case RemoteRequestAction.SetDataObject:
                    return SetDataObject(lRequest);
                case RemoteRequestAction.SetDataObjectCollection:
                    return SetDataObjectCollection(lRequest);
                default:
                    throw new SyleTecException("Unknown remote action");
            }
        }

        /// <summary>
        /// Marks each object in the collection through the single-object overload.
        /// </summary>
        private static void SetDataInServerMode(IMasterCollectionInternal aCollection)
        {
            foreach (IMasterObjectInternal lObject in aCollection)
                SetDataInServerMode(lObject);
        }

        private static void SetDataInServerMode(IMasterObjectInternal aObject)
        {
            aObject.ServerMode = true;
        }

        /// <summary>
        /// The order matters here: the objects are flagged as server mode before the provider
        /// applies updates. Afterwards only the objects the collection reports as changed are
        /// serialized, without the flags used for reads. If nothing changed, the reply is null
        /// rather than an empty collection.
        /// </summary>
        private static byte[] SetDataObjectCollection(RemoteRequest aRequest)
        {
            IMasterCollectionInternal lCollection = DataProviderHelper.CreateDataObjectCollection(aRequest.CollectionToUpdate);
            SetDataInServerMode(lCollection);
            GetProvider(aRequest.Provider).ApplyUpdates(lCollection);

            IMasterCollectionInternal lResultSet = lCollection.GetChangedObjects();
            if (lResultSet.Count == 0) return null; else return ObjectHelper.ObjectToByteArray(DataProviderHelper.GetCollectionMembersForRemoteRequest(lResultSet, false, false));
        }

        /// <summary>
        /// After ApplyUpdates, the object's members are sent back only when its state is Edit. Any
        /// other state gives a null reply.
        /// </summary>
        private static byte[] SetDataObject(RemoteRequest aRequest)
        {

            IMasterObjectInternal lObject = DataProviderHelper.CreateDataObject(aRequest.ObjectToUpdate);
            SetDataInServerMode(lObject);
            GetProvider(aRequest.Provider).ApplyUpdates(lObject);

            if (lObject.State == ObjectState.Edit) return ObjectHelper.ObjectToByteArray(DataProviderHelper.GetObjectMembersForRemoteRequest(lObject, false)); else return null;
        }

        /// <summary>
        /// ScenarioId is turned into a string because the provider methods take a string id. The
        /// third flag passed here is true, while the update path passes false.
        /// </summary>
        private static byte[] GetDataObjectCollection(RemoteRequest aRequest)
        {
            return ObjectHelper.ObjectToByteArray(DataProviderHelper.GetCollectionMembersForRemoteRequest(GetProvider(aRequest.Provider).GetCollection(aRequest.Parameters, aRequest.ScenarioId.ToString()), false, true));
        }

        /// <summary>
        /// When the provider finds no object, the reply is null instead of serialized members.
        /// </summary>
        private static byte[] GetDataObject(RemoteRequest aRequest)
        {
            IMasterObjectInternal lObject = GetProvider(aRequest.Provider).GetObject(aRequest.Parameters, aRequest.ScenarioId.ToString());
            if (lObject == null) return null; else return ObjectHelper.ObjectToByteArray(DataProviderHelper.GetObjectMembersForRemoteRequest(lObject, true));
        }

        /// <summary>
        /// Loads the assembly by its full name, finds the class, and creates a new instance with
        /// its parameterless constructor on every call. It then reads the named instance field,
        /// public or non-public, from that instance. If the type or the field is not found, the
        /// chained calls throw an exception instead of returning null.
        /// </summary>
        private static DataProvider GetProvider(ProviderDescription aProvider)
        {
            Assembly lLibrary = Assembly.Load(aProvider.AssemblyFullName);
            Type lType = lLibrary.GetType(aProvider.ClassFullName);
            Object lClass = Activator.CreateInstance(lType);
            return (DataProvider)lClass.GetType().GetField(aProvider.ProviderName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(lClass);
        }

        /// <summary>
        /// Builds the details from a freshly resolved provider, so it pays the same reflection and
        /// instantiation cost as a data request.
        /// </summary>
        private static byte[] CreateProviderDetails(ProviderDescription aProvider)
        {
            return ObjectHelper.ObjectToByteArray(new ProviderDetails(GetProvider(aProvider)));
        }
        
        /// <summary>
        /// Any load failure becomes null, so the directory scan can pass over files that are not
        /// loadable assemblies.
        /// </summary>
        private static Assembly TryLoadAssembly(String aFileName)
        {
            try
            {
                return Assembly.LoadFrom(aFileName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Searches the application directory and all its subdirectories for .dll files. In each
        /// type, instance fields, public or not, are listed when their declared type is exactly
        /// DataProvider, so a field typed as a subclass fails the equality test. For example, a
        /// field mProducts of type DataProvider in class Shop.Forms.Main inside Shop.dll gives the
        /// names mProducts, Main and Shop.Forms.Main, the module name Shop, and the assembly full
        /// name.
        /// </summary>
        private static byte[] CreateProviderDescriptionsFromFiles()
        {
            DataProviderDescriptionCollection lResultSet = new DataProviderDescriptionCollection();
            String[] lFiles = Directory.GetFiles(RequestServerInfo.GetRequestServerInfo().ApplicationDir, "*.dll", SearchOption.AllDirectories);
            
            foreach(String lFile in lFiles)
            {
                // Skip SyleTec.dll
                if (String.Compare(typeof(DataProvider).Assembly.ManifestModule.Name, Path.GetFileName(lFile), true) != 0)
                {
                    Assembly lAssembly = TryLoadAssembly(lFile);
                    if (lAssembly != null)
                    {
                        try
                        {
                            Type[] lTypes = lAssembly.GetTypes();
                            foreach (Type lType in lTypes)
                            {
                                FieldInfo[] lFields = lType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                                foreach (FieldInfo lField in lFields)
                                    if (lField.FieldType == typeof(DataProvider))
                                        lResultSet.Add(new ProviderDescription(lField.Name, lType.Name, lType.FullName, Path.GetFileNameWithoutExtension(lAssembly.ManifestModule.Name), lAssembly.FullName));
                            }
                        }
                        catch
                        {
                            // Skip a library whose types or their dependencies can not be loaded
                        }
                    }
                }
            }
            return ObjectHelper.ObjectToByteArray(lResultSet);
        }

        /// <summary>
        /// Finds providers in the calling assembly's referenced assemblies instead of in files. It
        /// skips the assembly that defines DataProvider by a case-sensitive full-name match. Unlike
        /// the file scan, it lets errors from Load or GetTypes propagate to the caller.
        /// </summary>
        private static byte[] CreateProviderDescriptions()
        {
            DataProviderDescriptionCollection lResultSet = new DataProviderDescriptionCollection();
            AssemblyName[] lAssemblies = Assembly.GetCallingAssembly().GetReferencedAssemblies();
            foreach (AssemblyName lAssemblyName in lAssemblies)
            {
                if (String.Compare(typeof(DataProvider).Assembly.FullName, lAssemblyName.FullName) != 0)
                {
                    Assembly lAssembly = Assembly.Load(lAssemblyName);
                    Type[] lTypes = lAssembly.GetTypes();
                    foreach (Type lType in lTypes)
                    {
                        FieldInfo[] lFields = lType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                        foreach (FieldInfo lField in lFields)
                            if (lField.FieldType == typeof(DataProvider))
                                lResultSet.Add(new ProviderDescription(lField.Name, lType.Name, lType.FullName, lAssemblyName.Name, lAssemblyName.FullName));
                    }
                }
            }
            return ObjectHelper.ObjectToByteArray(lResultSet);
        }
    }
}
