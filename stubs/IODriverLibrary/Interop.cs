// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
namespace ComSystem.IODriver.Library.Interop
{
	public static class ioan
	{
		/// <summary>The levels of the IO window items.</summary>
		public static class eIOANWindowItem
		{
			/// <summary>Level of a PDO mapping item: below the project (0) and the node (1).</summary>
			public const int iIOANWindowItemPdoMapping = 2;
		}
	}
}
