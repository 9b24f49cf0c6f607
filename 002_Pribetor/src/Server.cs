using System;

public static class Server
{
	// Called when a reply asks the game to reset (reload).
	public static Action OnReceiveReset;
}
