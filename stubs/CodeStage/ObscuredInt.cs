// Stand-in for Code Stage Anti-Cheat: CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (an int kept masked in memory).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		const int Mask = 0x5A3C96E1;
		readonly int hidden;

		ObscuredInt(int value) { hidden = value ^ Mask; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

		public static implicit operator int(ObscuredInt value) { return value.hidden ^ Mask; }

		public override string ToString() { return ((int)this).ToString(); }
	}
}
