// Stand-in for NCMB.NCMBException: the error a failed request hands to its callback (null on success).
namespace NCMB
{
	public class NCMBException : System.Exception
	{
		public NCMBException(string _message) : base(_message)
		{
		}
	}
}
