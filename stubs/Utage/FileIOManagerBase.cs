// Stand-in for the Utage story engine: Utage.FileIOManagerBase (the engine's own data folders).
using System.IO;
using UnityEngine;

namespace Utage
{
	public static class FileIOManagerBase
	{
		public static string SdkTemporaryCachePath { get { return Path.Combine(Application.temporaryCachePath, "Utage"); } }
		public static string SdkPersistentDataPath { get { return Path.Combine(Application.persistentDataPath, "Utage"); } }
	}
}
