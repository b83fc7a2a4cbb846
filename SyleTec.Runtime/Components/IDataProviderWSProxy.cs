/*
 * Proxy contracts for a web service. The base contract exchanges raw request and reply bytes and
 * tests the connection. The data provider variant adds typed calls that fetch one or many member
 * packages by parameters and scenario, or send them back.
 */
using System;
using System.Data.SqlClient;

using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Components
{
	public interface IMasterWSProxy
	{
		byte[] RemoteAction(byte[] aRemoteRequest);

		bool TestConnection(ref string aErrorMessage);
		string Url { get; set; }
        int Timeout { get; set; }
      
	}

    public interface IDataProviderWSProxy : IMasterWSProxy
	{
		RemoteMemberInfoPackage GetObject(ProviderDescription aProvider, object[] aParameters, Guid aScenarioId);
		RemoteMemberInfoPackageCollection GetObjectCollection(ProviderDescription aProvider, object[] aParameters, Guid aScenarioId);
        RemoteMemberInfoPackage SetObject(ProviderDescription aProvider, RemoteMemberInfoPackage aObjectToUpdate);
        RemoteMemberInfoPackageCollection SetObjectCollection(ProviderDescription aProvider, RemoteMemberInfoPackageCollection aCollection);

	}
}
