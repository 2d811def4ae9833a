// Stand-in for Stan's Assets' TWResult: the outcome of a Twitter call.
public class TWResult
{
    public bool IsSucceeded { get; private set; }
}
