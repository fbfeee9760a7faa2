/// <summary>
/// List all ad network available
/// </summary>
public class ListAdNetwork
{
	public static readonly string ADMOB = "ADMOB";
	
	public static readonly string FACEBOOK = "FACEBOOK";
	
	public static readonly string UNITY = "UNITY";
	
	public static readonly string VUNGLE = "VUNGLE";	
}
