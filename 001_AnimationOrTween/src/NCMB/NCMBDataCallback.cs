using System.Collections.Generic;
#if UNITY_EDITOR
using System.Security.Cryptography;
#endif

using UnityEngine;


namespace NCMB
{
#region Callback
	
	public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);
	public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);
	public delegate void NCMBCallback(NCMBException error);
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
	public delegate void NCMBCountCallback(int count,NCMBException error);
#endregion
}
