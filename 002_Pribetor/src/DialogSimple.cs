/// <summary>
/// Opening stores the id, sets enabled, adds itself to opened, and returns itself.
/// </summary>
public class DialogSimple : Dialog
{
	public DialogSimple Open(int id)
	{
		this.id = id;
		enabled = true;
		opened.Add(this);
		return this;
	}
}
