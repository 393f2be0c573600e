/*
 * How many of several checks must be valid. All and One are the two basic answers (every check,
 * at least one check); the other names are the ones the settings use for the same choice in their
 * own words, e.g. Every/OneOf for game state conditions or WhenAll/WhenAny for hierarchy checks,
 * and stand for the same values; the last names are only used in editor check groups.
 */
namespace Makinom
{
	public enum Needed
	{
		All = 0,
		One = 1,
		Any = One,
		AllOfThem = All,
		OneOfThem = One,
		Every = All,
		OneOf = One,
		AllNeeded = All,
		IsNeeded = One,
		OneValid = One,
		Atleast = One,
		Once = One,
		Single = One,
		IfOne = One,
		WhenAll = All,
		WhenAny = One,
		Or = One,
		OR = One,
		Needed,
		Specific,
		Basic,
		Active,
		True,
		NotNull,
		JustParent,
		None
	}
}
