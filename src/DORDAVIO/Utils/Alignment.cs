namespace DORDAVIO.Utils {
	/// <summary>
	/// Horizontal placement of a drawn string around its transform.
	/// </summary>
	public enum Alignment {
		Left, Center, Right
	}
}
