// Stand-in for the MAT (MobileAppTracking) SDK (MATSDK.MATBinding, MATEvent): accepts every call and keeps nothing.
namespace MATSDK
{
	public struct MATEvent
	{
		public string name;
		public string contentType;
		public int? quantity;
	}

	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey) { }
		public static void MeasureSession() { }
		public static void MeasureEvent(MATEvent matEvent) { }
	}
}
