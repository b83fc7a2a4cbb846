/*
 * Serializable carriers for the requests sent to the server. One bundles an object's member
 * collection, state, target type and client id; the other is a list of such bundles with a
 * settable collection type.
 */
using System;
using System.Collections.Generic;


namespace SyleTec.Runtime.Classes
{
  /// <summary>
  /// MemberInfoPackage that is sent to server.
  /// </summary>
  [Serializable]
  public class RemoteMemberInfoPackage
  {
    private RemoteMemberInfoCollection members;
    private ObjectState state;
    private Type targetType;
    private int clientId;

    /// <summary>
    /// Leaves every field at its default: null members and type, and client id 0. The properties
    /// have no setters, so only the other constructor fills them.
    /// </summary>
    public RemoteMemberInfoPackage() { }

    public RemoteMemberInfoPackage(RemoteMemberInfoCollection aMembers, ObjectState aState, Type aTargetType, int aClientId)
    {
      this.members = aMembers;
      this.state = aState;
      this.targetType = aTargetType;
      this.clientId = aClientId;
    }

    public RemoteMemberInfoCollection Members
    {
      get { return members; }
    }

    public ObjectState State
    {
      get { return state; }
    }

    public Type TargetType
    {
      get { return targetType; }
    }
    public int ClientId
    {
      get { return clientId; }
    }
  }

  /// <summary>
  /// Collection of RemoteMemberInfoPackage
  /// </summary>
  [Serializable]
  public class RemoteMemberInfoPackageCollection : List<RemoteMemberInfoPackage>
  {
    /// <summary>
    /// Stays null unless a caller sets CollectionType; the list's contents do not set it.
    /// </summary>
    private Type collectionType;

    public Type CollectionType
    {
      get { return collectionType; }
      set { collectionType = value; }
    }
  }

}
