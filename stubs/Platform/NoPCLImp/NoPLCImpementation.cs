// Stand-in for the platform's start of its portable core: the core's services are the stand-ins
// themselves, so there is nothing to set up.
namespace NoPCLImp
{
	public static class NoPLCImpementation
	{
		public static void Init(object param)
		{
		}
	}
}
