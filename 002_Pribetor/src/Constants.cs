public static class Constants
{
	// Id of the dialog shown when the request retries run out.
	public const int OPENED_DIALOG_ID_RETRY_CNT_OVER = 1;
}
