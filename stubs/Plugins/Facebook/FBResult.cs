// Stand-in for the Facebook SDK's FBResult: the answer handed to a Facebook callback (here always a failure with its error).
public class FBResult
{
	public string Error { get; private set; }

	public FBResult(string error)
	{
		Error = error;
	}
}
