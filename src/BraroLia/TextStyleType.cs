namespace BraroLia
{
	/// <summary>
	/// The integer value indexes TextStylesBase.styles, so the orders must match.
	/// </summary>
	public enum TextStyleType
	{
		Header,
		Normal,
		Button
	}
}
