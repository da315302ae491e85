// Stand-in for the anti-cheat library (CodeStage.AntiCheat): ObscuredInt and ObscuredBool hold their value plainly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;

		/// <summary>
		/// Arithmetic and comparisons go through these int conversions, because the library's own
		/// ObscuredInt operators are absent here.
		/// </summary>
		public static implicit operator ObscuredInt (int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int (ObscuredInt v) { return v.value; }
		public override string ToString () { return value.ToString (); }
	}

	public struct ObscuredBool
	{
		bool value;

		public static implicit operator ObscuredBool (bool v) { return new ObscuredBool { value = v }; }
		public static implicit operator bool (ObscuredBool v) { return v.value; }
		public override string ToString () { return value.ToString (); }
	}
}
