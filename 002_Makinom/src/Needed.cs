/*
 * How many of several checks must be valid. All and One are the two basic answers (every check,
 * at least one check); the other names are the ones the settings use for the same choice in their
 * own words, e.g. Every/OneOf for game state conditions or WhenAll/WhenAny for hierarchy checks,
 * and in editor check groups.
 */
namespace Makinom
{
	public enum Needed
	{
		All = 0,
		One = 1,
		Any,
		AllOfThem,
		OneOfThem,
		Every,
		OneOf,
		AllNeeded,
		IsNeeded,
		Needed,
		OneValid,
		Atleast,
		Once,
		Single,
		Specific,
		IfOne,
		WhenAll,
		WhenAny,
		Or,
		OR,
		Basic,
		Active,
		True,
		NotNull,
		JustParent,
		None
	}
}
