/// <summary>
/// Exposes a static IsCorrect check that returns false on every call.
/// </summary>
public class SignatureVerify
{
	public SignatureVerify()
	{
	}
	
	public static bool IsCorrect()
	{
		bool result = false;
		return result;
	}
}
