/// <summary>
/// PlayerState List.
/// </summary>
public enum PlayerState : int
{
	/// <summary>
	/// Stand.
	/// </summary>
	Stand,

	/// <summary>
	/// Squat.
	/// </summary>
	Squat,

	/// <summary>
	/// Jumping.
	/// </summary>
	Jumping,

	/// <summary>
	/// Jumped.
	/// </summary>
	Jumped,

	/// <summary>
	/// Landed.
	/// </summary>
	Landed,
}
