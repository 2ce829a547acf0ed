/// <summary>
/// Interface declaring one parameterless method, ChangeForBTest, which implementing classes must
/// provide.
/// </summary>
public interface IBTest
{
	void ChangeForBTest();
}
