namespace SELSATIX.U3D.Utilities
{
	/// <summary>
	/// Lets a text code be localized as code.Text().
	/// </summary>
	public static class NLocalizeExtensions
	{
		public static string Text(this string _Code)
		{
			return NLocalize.Text(_Code);
		}
	}
}
