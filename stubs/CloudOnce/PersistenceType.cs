// Stand-in for the CloudOnce cloud-save library: how a value is merged with the cloud's (the latest save wins).
namespace Pribetor.CloudOnce.Internal
{
	public enum PersistenceType
	{
		Latest
	}
}
