/*
 * Keeps one shared instance holding a layer mask for map items, which stays 0 until some caller
 * assigns it.
 */
namespace GarvaFen {
	public class ALGlobalControl {

		public int mapItemLayerMask;

		private static ALGlobalControl g_instance = new ALGlobalControl();
		public static ALGlobalControl instance
		{
			get
			{
				if(g_instance == null)
				{
					g_instance = new ALGlobalControl();
				}
				return g_instance;
			}
		}

		protected ALGlobalControl() {
			
		}

	}

}
