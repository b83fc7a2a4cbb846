/*
 * Serializable object states with explicit values that leave 1 unused.
 */
using System;

namespace SyleTec.Runtime.Classes
{
	[Serializable]
	public enum ObjectState
	{
		None = 0,
		Edit = 2,
		Insert = 3, 
		Delete = 4
	}


}
