/*
 * Exposes the current user's game id and keeps a password only in encrypted form, decrypting it on
 * every read.
 */
using UnityEngine;

public class GameConvert  {
	private static string _convertPassword = string.Empty;

	public static string convertId{
		get {
			return UserModel.myUser.gameId;
		}		
	}

	public static string convertPassword{
		set {
			_convertPassword = CustomString.EncryptString(value);
		}
		get {
			return CustomString.DecryptString( _convertPassword );		
		}
	}
}
