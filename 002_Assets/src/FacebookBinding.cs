public class FacebookBinding
{
}
