/*
 * A contract for a pending change to one object field: encode it, merge it with an earlier change,
 * apply it.
 */
namespace NCMB.Internal
{
	internal interface INCMBFieldOperation
	{	
		object Encode ();
		
		INCMBFieldOperation MergeWithPrevious(INCMBFieldOperation previous);
		
		object Apply (object oldValue,
		              NCMBObject obj,
		              string key);
	}
}
