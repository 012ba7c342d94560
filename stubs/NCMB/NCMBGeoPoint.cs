// Stand-in for NCMB.NCMBGeoPoint: a latitude/longitude kept in a field and searched by WhereNearGeoPoint.
namespace NCMB
{
	public class NCMBGeoPoint
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}
