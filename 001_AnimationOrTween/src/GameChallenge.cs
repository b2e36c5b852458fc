/*
 * Holds per-challenge bonus settings that SetOption parses from a server object. Static properties
 * read them back, each looking up one numeric string key from "10" to "23". Before SetOption is
 * called, every property returns 0. The temp fields are separate static counters that SetOption
 * does not touch.
 */
using UnityEngine;

public class GameChallenge {
	private static JsonObject option = null;

	public static int tempBattleWinBonus = 0;
	public static int tempMultiKillBonus = 0;
	public static int tempClearBonus = 0;
	public static int tempHiDamageScore = 0;
	public static int tempNoContinueBonus = 0;
	public static int tempSTurnBonus = 0;
	public static int tempATurnBonus = 00;
	public static int tempAllAliveBonus = 00;

	/// <summary>
	/// Replaces the whole option set, so a later call drops the earlier values.
	/// </summary>
	public static void SetOption(object param) {
		option = new JsonObject (param);
	}

	public static int battleWinBonus{
		get {
			// Example: after SetOption, battleWinBonus is option.GetInt("10"). The other
			// properties follow the same pattern with their own key.
			return (option == null) ? 0:option.GetInt("10");
		}
	}

	public static int multiKillBonus{
		get {
			return (option == null) ? 0:option.GetInt("11");
		}
	}

	/// <summary>
	/// Keys "12" to "14" are read as floats, and all other keys as ints.
	/// </summary>
	public static float normalDamageBonus{
		get {
			return (option == null) ? 0: option.GetFloat("12");
		}
	}
	
	public static float weakDamageBonus{
				get {
			return (option == null) ? 0: option.GetFloat("13");
		}
	}

	public static float maxDamageBonus{
		get {
			return (option == null) ? 0: option.GetFloat("14");
		}
	}

	public static int clearBonus{
		get {
			return (option == null) ? 0:option.GetInt("15");
		}
	}
	
	public static int allAliveBonus{
		get {
			return (option == null) ? 0:option.GetInt("16");
		}
	}

	public static int noContinueBonus{
		get {
			return (option == null) ? 0:option.GetInt("17");
		}
	}

	public static int clearCountBonus{
		get {
			return (option == null) ? 0:option.GetInt("18");
		}
	}

	public static int sTurnRecode{
		get {
			return (option == null) ? 0:option.GetInt("19");
		}
	}
	
	public static int sTurnBonus{
		get {
			return (option == null) ? 0:option.GetInt("20");
		}
	}

	public static int aTurnRecode{
		get {
			return (option == null) ? 0:option.GetInt("21");
		}
	}

	public static int aTurnBonus{
		get {
			return (option == null) ? 0:option.GetInt("22");
		}
	}

	public static int outDamageBonus{
		get {
			return (option == null) ? 0:option.GetInt("23");
		}
	}

}
