// Stand-in for the NCMB SDK: NCMB.NCMBException (the error handed to the callbacks the project's NCMB files declare).
using System;

namespace NCMB
{
	public class NCMBException : Exception
	{
	}
}
