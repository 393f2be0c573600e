/*
 * Twenty-seven single-value float operations, numbered from None at 0 to Direction8 at 26;
 * inserting a member renumbers every later one.
 */
namespace Makinom
{
	public enum FloatMathType
	{
		None = 0,
		Abs,
		Acos,
		Asin,
		Atan,
		Ceil,
		Clamp01,
		ClosestPowerOf2,
		Cos,
		Exp,
		Floor,
		GammaToLinearSpace,
		LinearToGammaSpace,
		Log10,
		Negate,
		NextPowerOf2,
		Round,
		Sign,
		Sin,
		Sqrt,
		Sum,
		Tan,
		MinusOne,
		PlusOne,
		Direction360,
		Direction4,
		Direction8
	}
}
