namespace DORDAVIO.Utils {
	/// <summary>
	/// Direction of a swipe on the screen.
	/// </summary>
	public enum EDirection {
		Right, Left, Up, Down
	}
}
