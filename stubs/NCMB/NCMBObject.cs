// Stand-in for the NCMB SDK: NCMB.NCMBObject (a data-store object, named by the project's INCMBFieldOperation).
namespace NCMB
{
	public class NCMBObject
	{
	}
}
