/// <summary>
/// Holds the tag string, which can be passed to IsTagOf.
/// </summary>
public class Tag {
	public const string LAND_OBJ = "LandObj";
}
