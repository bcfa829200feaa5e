// Stand-in for the Facebook SDK's FBResult: what a Facebook callback is handed (here always a failure and its reason).
public class FBResult
{
	public string Error { get; private set; }

	public FBResult(string error)
	{
		Error = error;
	}
}
