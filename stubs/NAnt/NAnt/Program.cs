// Stand-in for the NAnt console program (no registry serves NAnt): it hands the command line to
// the build engine of the NAnt.Core stand-in and exits with its result.
namespace NAnt.Console {
	public static class ConsoleStub {
		public static int Main(string[] args) {
			return NAnt.Core.BuildEngine.Run(args, System.Console.Out);
		}
	}
}
