/// <summary>
/// Gacha action variant that overrides margin to a constant 10.
/// </summary>
public class BaseGachaFormAction : BaseGachaAction {

	public override int margin {
		get {
			return 10;
		}
	}

}
