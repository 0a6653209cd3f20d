public static class ExtensionInt
{
	#region Methods (Public)
	/// <summary>
	/// For example, 302 gives floor 3. The room part must stay below 100 or it spills into the next
	/// floor's number.
	/// </summary>
	public static int GetFloor (this int locationID)
	{
		// Locations are numbered floor * 100 + n.
		return locationID / 100;
	}
	#endregion
}
