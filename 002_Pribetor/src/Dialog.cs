using System.Collections.Generic;

/// <summary>
/// Plain dialogs (nothing is drawn): an opened dialog stays in the list until it is closed.
/// </summary>
public class Dialog
{
	protected static readonly List<Dialog> opened = new List<Dialog>();

	public int id;
	public string text;
	public bool enabled;
	public float rotation;

	// The loading dialog starts hidden; the caller enables it when the request takes long.
	public static Dialog OpenLoading()
	{
		return new Dialog();
	}

	public static T GetOpened<T>(int id) where T : Dialog
	{
		return opened.Find(d => d.id == id) as T;
	}

	public static DialogSimple OpenSimpleErrorAssert(string assert)
	{
		return new DialogSimple { text = assert };
	}

	public void Rotate(float angle)
	{
		rotation = angle;
	}

	public void Close()
	{
		enabled = false;
		opened.Remove(this);
	}
}
