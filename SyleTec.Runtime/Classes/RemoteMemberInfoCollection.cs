/*
 * A serializable list of RemoteMemberInfo items with no added behaviour.
 */
using System;
using System.Collections.Generic;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public class RemoteMemberInfoCollection: List<RemoteMemberInfo>
	{}
}
