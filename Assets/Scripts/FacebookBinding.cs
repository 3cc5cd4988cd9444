/// <summary>
/// Empty class with no fields or methods; holds no state.
/// </summary>
public class FacebookBinding
{
}
