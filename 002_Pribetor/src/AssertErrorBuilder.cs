/// <summary>
/// Builds the text of an error-assert dialog.
/// </summary>
public class AssertErrorBuilder
{
	string text;

	public AssertErrorBuilder SetText(string text)
	{
		this.text = text;
		return this;
	}

	public string Create()
	{
		return text;
	}
}
