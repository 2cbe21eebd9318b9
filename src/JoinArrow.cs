/// <summary>
/// The guide arrows' colours.
/// </summary>
public class JoinArrow
{
    public enum ColorArrow { GREEN }
}
