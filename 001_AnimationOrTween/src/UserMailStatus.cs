/// <summary>
/// メールの状態 (mail_status)
/// </summary>
public enum UserMailStatus
{
	open = 1,
}
