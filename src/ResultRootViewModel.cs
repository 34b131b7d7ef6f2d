/// <summary>
/// View model with no members beyond an empty parameterless constructor.
/// </summary>
public class ResultRootViewModel
{
	public ResultRootViewModel ()
	{
	}
}
